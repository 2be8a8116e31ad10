using ZXing.Common;
using ZXing.Datamatrix.Internal;

namespace PelriNex.Tests
{
    /// <summary>
    /// Reads a DataMatrix font string ('0'/'1' rows joined by "\n") back to its text (and data codewords) with ZXing.Net.
    /// </summary>
    public static class SymbolReader
    {
        public static string Read(string fontString)
        {
            return Decode(fontString).Text;
        }

        public static DecoderResult Decode(string fontString)
        {
            // Every row ends with "\n", so the last piece of the split is empty.
            string[] rows = fontString.Split('\n');
            var matrix = new BitMatrix(rows[0].Length, rows.Length - 1);
            for (int y = 0; y < rows.Length - 1; y++)
                for (int x = 0; x < rows[y].Length; x++)
                    if (rows[y][x] == '1')
                        matrix[x, y] = true;
            return new Decoder().decode(matrix);
        }
    }
}
