using System.Runtime.InteropServices;
using PelriNex.BarcodeFonts2D;

namespace Net.PelriNex{

/// <summary>
/// The COM library's class: COM clients create it and call it through DataMatrixCOMLibraryInterface.
/// </summary>
[ClassInterface(ClassInterfaceType.None), Guid("9728A35B-F449-4846-A4A9-7DBAFFEE3746")]

public class DataMatrixCOMLibrary : DataMatrixCOMLibraryInterface{

		public string Encode_DataMatrix(string csInputMessage, int squareRect, int prefix)
		{
			DataMatrix code = new DataMatrix(csInputMessage, squareRect, prefix);
			return code.Encode();
		}

	}

}
