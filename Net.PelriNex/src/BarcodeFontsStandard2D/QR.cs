/*
 * Defines a private nested holder for one QR symbol's values: RS codeword counts, per-block
 * arrays, total codewords, width and height.
 */
namespace Net.PelriNex.BarcodeFontsStandard2D
{
    public partial class QR
    {
        private class QRSymbolAttributes
        {
            public int RSCodewords;
            public int[] RSDataCodewordsPerBlock;
            public int[] RSTotalCodewordsPerBlock;
            public int[] NumRSBlocks;
            public int TotalCodewords;
            public char MultiPartBlock;
            public int Width;
            public int Height;
        }
    }
}
