using System.Runtime.InteropServices;

namespace CRUFL_PelriNex
{
    /// <summary>
    /// COM event interface of ClassDataMatrix. The class raises no events, so it has no members.
    /// </summary>
    [Guid("893F3E63-3351-46F5-8B1F-0DB49AFC0549"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface DataMatrix_Events
    {
    }

}
