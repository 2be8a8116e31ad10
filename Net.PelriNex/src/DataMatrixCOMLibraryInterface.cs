using System.Runtime.InteropServices;

namespace Net.PelriNex{

/// <summary>
/// The fixed Guid and the dual interface type let COM clients bind by vtable or through IDispatch,
/// so existing clients rely on both staying the same.
/// </summary>
[Guid("64292F1D-2E73-4ADA-B2F1-D811228E40AC")]
	
[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	
public interface DataMatrixCOMLibraryInterface{

        /// <summary>
        /// Encode the DataMatrix 
        /// </summary>
        /// <param name="csInputMessage">String to be encoded</param>
		[DispId(1)]
		string Encode_DataMatrix(string csInputMessage, int squareRect, int prefix);
		     
		}

	
}
