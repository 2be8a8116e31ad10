/*
 * Declares an interface with a fixed GUID and dispatch IDs 1 to 3 that exposes string encoding
 * plus counted, index-based retrieval of string blocks.
 */
using System;
using System.Runtime.InteropServices;

namespace CRUFL_PelriNex
{
    [Guid("9D954183-92EB-4B5B-A4DF-E8DE5CB4117F")]
    public interface DataMatrixInterface
    {
        [DispId(1)]
        String Encode(String csInputMessage, int squareRect, int prefix);

        [DispId(2)]
        int NumBlocks ();

        [DispId(3)]
        String GetBlocks (int blockCounter);

    }

}
