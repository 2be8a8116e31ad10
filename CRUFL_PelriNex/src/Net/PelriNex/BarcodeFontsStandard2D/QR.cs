/*
 * Extends the partial QR class with a private nested type whose public fields hold a symbol's
 * width and height, total and RS codeword counts, a char field, and three integer arrays.
 */
namespace Net.PelriNex.BarcodeFontsStandard2D
{
    /// <summary>
    /// Summary description for QR.
    /// </summary>
    public partial class QR
    {
        private class QRSymbolAttributes
        {
            public int Width;
            public int Height;
            public int TotalCodewords;
            public int RSCodewords;
            public char MultiPartBlock;
            public int[] NumRSBlocks;
            public int[] RSDataCodewordsPerBlock;
            public int[] RSTotalCodewordsPerBlock;
        }
    }
}
