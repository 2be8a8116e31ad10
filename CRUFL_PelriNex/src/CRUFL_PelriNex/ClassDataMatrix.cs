/*
 * Wraps DataMatrix encoding for COM callers. Encode stores the encoded text in m_result, and
 * NumBlocks and GetBlocks then return that text in 255-character pieces. Encode must run first,
 * because until then both methods report nothing.
 */
using System;
using System.Runtime.InteropServices;
using Net.PelriNex.BarcodeFontsStandard2D;
using PelriNex.BarcodeFonts2D;

namespace CRUFL_PelriNex
{
    [ComSourceInterfaces(typeof(DataMatrix_Events)), ClassInterface(ClassInterfaceType.None), Guid("36B663D3-90AB-469F-A413-029F4BE53B44")]

    public class ClassDataMatrix : DataMatrixInterface
    {
        /// <summary>
        /// Holds the result of the last Encode call, which NumBlocks and GetBlocks both read.
        /// </summary>
        string m_result = "";
        public ClassDataMatrix()
        {
        }

        public string Encode(string csInputMessage, Int32 squareRect, Int32 prefix)
        {
            string sResult = "";
            try
            {
                DataMatrix code = new DataMatrix(csInputMessage, squareRect, prefix);//Instance


                sResult = code.Encode();
            }

            catch (Exception)
            {
                // Any encoder failure gives an empty string, so NumBlocks then returns 0.
                sResult = "";
            }
            m_result = sResult;
            return sResult;
        }
        public Int32 NumBlocks()
        {
            if ((m_result == null) || (m_result == ""))
            {
                return 0;
            }
            else
            {
                // Uses integer division plus one, so 300 characters give 300/255 = 1, or 2 blocks.
                return ((m_result.Length / 255) + 1);
            }
        }
        public string GetBlocks(Int32 blockCounter)
        {
            // Block numbers start at 1, and 0 or less returns an empty string.
            blockCounter -= 1;
            string sResult = "";
            if( (blockCounter) < 0)
            {
                return sResult;
            }
            for( int i = 0; i < 255; i++)
            {
                int index = i + (blockCounter *255);
                if( index < m_result.Length )
                {
                    sResult = sResult + m_result[index];
                }
                else
                {
                    // Appending null adds nothing, so the last block holds only the characters
                    // that remain.
                    sResult = sResult + null;
                }
            }

            return sResult;
        }
    }
}
