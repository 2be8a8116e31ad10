using System.Linq;
using CRUFL_PelriNex;
using Net.PelriNex;
using PelriNex.BarcodeFonts2D;
using Xunit;
using ZXing.Common;

namespace PelriNex.Tests
{
    public class JobTests
    {
        [Fact]
        public void EncodeGivesAFontStringThatReadsBack()
        {
            string square = new DataMatrix("Hello World", 0, 0).Encode();
            Assert.Equal(16, square.Split('\n')[0].Length);
            Assert.Equal("Hello World", SymbolReader.Read(square));

            string rectangular = new DataMatrix("ABCDEFGHIJKLMNOPQRSTUVWXYZ", 1, 0).Encode();
            Assert.StartsWith("101010101010101010101010101010101010\n", rectangular);
            Assert.Equal(12 * 37, rectangular.Length);
            Assert.Equal("ABCDEFGHIJKLMNOPQRSTUVWXYZ", SymbolReader.Read(rectangular));

            Assert.Equal("\u001d0104012345123456", SymbolReader.Read(new DataMatrix("0104012345123456", 0, 1).Encode()));
            Assert.Equal("[)>\u001e05\u001dABC123\u001e\u0004", SymbolReader.Read(new DataMatrix("ABC123", 0, 2).Encode()));
            Assert.Equal("12345678", SymbolReader.Read(new DataMatrix().Encode()));

            Assert.Equal("", new DataMatrix(new string('~', 50), 1, 0).Encode());
            Assert.Equal("", new DataMatrix(new string('~', 1600), 0, 0).Encode());
        }

        [Fact]
        public void VerifyDropsOrRefusesCharactersOutside1To255()
        {
            var dataMatrix = new DataMatrix();
            Assert.Equal("AB\u00ffC", dataMatrix.Verify("A\0B\u00ff\u0100C", 0));
            Assert.Equal("000000", dataMatrix.Verify("", 0));
            Assert.Equal(3116, dataMatrix.Verify(new string('1', 4000), 0).Length);

            Assert.Equal("AB\u00ffC", dataMatrix.Verify("AB\u00ffC", 1));
            var exception = Assert.Throws<BarcodeException>(() => dataMatrix.Verify("AB\u0100", 1));
            Assert.Equal((int)BarcodeException.ErrorType.InvalidDataInDataStringStrictMode, exception.GetErrorCode());
        }

        [Fact]
        public void ReportFunctionLibraryGivesTheFontStringInBlocks()
        {
            string message = "https://www.example.com/products/12345?ref=dm";
            var report = new ClassDataMatrix();
            string fontString = report.Encode(message, 0, 0);
            Assert.True(fontString.Length > 255);
            int numBlocks = report.NumBlocks();
            Assert.True(numBlocks > 1);
            string joined = "";
            for (int block = 1; block <= numBlocks; block++)
                joined += report.GetBlocks(block);
            Assert.Equal(fontString, joined);
            Assert.Equal(message, SymbolReader.Read(joined));

            report.Encode(new string('~', 50), 1, 0);
            Assert.Equal(0, report.NumBlocks());
            Assert.Equal("", report.GetBlocks(1));
        }

        [Fact]
        public void ComLibraryEncodesThroughItsInterface()
        {
            DataMatrixCOMLibraryInterface comLibrary = new DataMatrixCOMLibrary();
            string fontString = comLibrary.Encode_DataMatrix("PART NO 12345 REV B", 1, 0);
            Assert.Equal(new DataMatrix("PART NO 12345 REV B", 1, 0).Encode(), fontString);
            Assert.Equal("PART NO 12345 REV B", SymbolReader.Read(fontString));
        }

        [Theory]
        [InlineData("12ABCDEFGH", 0)] // digit pair not encoded again after leaving ASCII
        [InlineData("0EHU3\r Q", 1)] // unlatch written after a pair whose last codeword has the latch's value
        [InlineData(@"C:\Program Files\App", 1)] // last characters that do not fit one group of three values
        [InlineData("&)N)ZTBG_,EG:,NTE", 0)] // no EDIFACT unlatch in the last two codewords
        [InlineData("*>*>*>*>*>*>*>*>a*>*>*> _BKZW%/G:G@\"ZGY6D?", 0)] // a character X12 or EDIFACT cannot hold leaves the run
        public void MessagesReadBackExactly(string message, int squareRect)
        {
            Assert.Equal(message, SymbolReader.Read(new DataMatrix(message, squareRect, 0).Encode()));
        }

        [Fact]
        public void CharactersAbove127GoInBase256()
        {
            // One codeword each in Base 256, two in ASCII: 14 of them fit 18x18, not 22x22.
            string run = "\u00c4\u00d6\u00dc\u00e4\u00f6\u00fc\u00df\u00c4\u00d6\u00dc\u00e4\u00f6\u00fc\u00df";
            string fontString = new DataMatrix(run, 0, 0).Encode();
            Assert.Equal(18, fontString.IndexOf('\n'));
            Assert.Equal(run, SymbolReader.Read(fontString));
            // A run that holds at least its first character, left for other data; and one of more than 249 bytes.
            Assert.Equal("Paulo caf\u00e9 S\u00e3o \u00c4\u00d6\u00dc 12345678", SymbolReader.Read(new DataMatrix("Paulo caf\u00e9 S\u00e3o \u00c4\u00d6\u00dc 12345678", 0, 0).Encode()));
            string longRun = string.Concat(Enumerable.Repeat(run, 20));
            Assert.Equal(longRun, SymbolReader.Read(new DataMatrix(longRun, 0, 0).Encode()));
        }

        [Fact]
        public void ARunLeftBeforeItsFirstPairLeavesNoLatch()
        {
            // Characters 128-255 leave a C40 or Text run. Left at once, the run's latch goes: a latch directly
            // followed by the unlatch 254 makes some readers take 254 as the start of a pair.
            DecoderResult result = SymbolReader.Decode(new DataMatrix("cr\u00e8me Hello", 1, 0).Encode());
            Assert.Equal("cr\u00e8me Hello", result.Text);
            for (int i = 1; i < result.RawBytes.Length; i++)
                Assert.False(result.RawBytes[i] == 254 && (result.RawBytes[i - 1] == 230 || result.RawBytes[i - 1] == 239 || result.RawBytes[i - 1] == 238));
        }
    }
}
