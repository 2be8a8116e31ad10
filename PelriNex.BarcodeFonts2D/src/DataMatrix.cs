/*
 * Builds a Data Matrix ECC 200 symbol from a text message and renders it as lines of '0' and '1'
 * characters, one line per module row. The constructor does all of the encoding. Init() fills the
 * size table, then MinimumSymbolEncoding turns the message into data codewords by switching among
 * ASCII, C40, Text, X12, EDIFACT and Base 256 runs based on look-ahead cost, picks the smallest
 * size that holds them and pads the rest. Init(string, ...) then splits the codewords into
 * interleaved blocks, adds Reed-Solomon check codewords from calcRS, merges everything in
 * UnInterleave and has ecc200 place each bit into the grid xarray. Encode only reads xarray region
 * by region and adds the solid and alternating borders. The steps share state through fields,
 * chiefly m_index for the chosen size, m_lengthExceeded, and the latch positions that the mode
 * encoders and the main loop pass between them.
 */
using System;

namespace PelriNex.BarcodeFonts2D {
    public class DataMatrix : IDisposable {
        /// <summary>
        /// Final codeword string produced by UnInterleave: the data codewords, then the interleaved
        /// check codewords, one char per codeword with values 0-255. module reads codeword c as
        /// m_inputString[c - 1], so codewords are counted from 1 during placement.
        /// </summary>
        private string m_inputString;
        /// <summary>
        /// String that non-strict Verify returns for an empty input; Init() sets it before any
        /// encoding runs.
        /// </summary>
        private string m_clearString;
        /// <summary>
        /// Rendered output, one string per module row. Encode allocates it for the chosen size and
        /// DrawBarPattern appends to its entries, so regions that share a band of rows must be
        /// drawn from left to right.
        /// </summary>
        private string[] m_returnStringArr;
        /// <summary>
        /// Set to 1 by incrementLenCodewords or an encoder when the running codeword count passes
        /// the largest size of the family (1558 for square, 49 for rectangular), and not cleared
        /// again during encoding. Init(string, ...) then skips check codewords and placement, and
        /// Encode returns an empty string.
        /// </summary>
        private int m_lengthExceeded;
        /// <summary>
        /// Set to 0 by Init() and to 1 by Init(string, ...) once the message fits one of the sizes.
        /// </summary>
        private int m_initCalled;
        /// <summary>
        /// Placement grid of MappingRow by MappingCol cells in row-major order; the cell at row r,
        /// column c sits at ncol * r + c. ecc200 clears it to 0, module writes 8 for a set bit and
        /// 9 for a clear bit, and the final corner fill writes 1. DrawBarPattern draws 8 and 1 as
        /// dark and draws 0 and 9 as light.
        /// </summary>
        private int[] xarray;
        /// <summary>
        /// Same layout as xarray, recording which codeword bit each cell received: the codeword
        /// number times ten plus the bit number. For example, bit 5 of codeword 3 is stored as 35,
        /// and the two fixed corner cells hold 1.
        /// </summary>
        private int[] basearray;
        /// <summary>
        /// Table that mult reads at the sum of two gflog entries, after reducing the sum below 255,
        /// so it maps an exponent from 0 to 254 back to a field element. There is one entry per
        /// exponent.
        /// </summary>
        private static short[] gfi = new short[] { 
             1,  2,   4,   8,  16,  32,  64, 128,  45,  90, 
           180,  69, 138,  57, 114, 228, 229, 231, 227, 235, 
           251, 219, 155,  27,  54, 108, 216, 157,  23,  46, 
            92, 184,  93, 186,  89, 178,  73, 146,   9,  18, 
            36,  72, 144,  13,  26,  52, 104, 208, 141,  55, 
           110, 220, 149,   7,  14,  28,  56, 112, 224, 237, 
           247, 195, 171, 123, 246, 193, 175, 115, 230, 225, 
           239, 243, 203, 187,  91, 182,  65, 130,  41,  82, 
           164, 101, 202, 185,  95, 190,  81, 162, 105, 210, 
           137,  63, 126, 252, 213, 135,  35,  70, 140,  53, 
           106, 212, 133,  39,  78, 156,  21,  42,  84, 168, 
           125, 250, 217, 159,  19,  38,  76, 152,  29,  58, 
           116, 232, 253, 215, 131,  43,  86, 172, 117, 234, 
           249, 223, 147,  11,  22,  44,  88, 176,  77, 154, 
            25,  50, 100, 200, 189,  87, 174, 113, 226, 233, 
           255, 211, 139,  59, 118, 236, 245, 199, 163, 107, 
           214, 129,  47,  94, 188,  85, 170, 121, 242, 201, 
           191,  83, 166,  97, 194, 169, 127, 254, 209, 143, 
            51, 102, 204, 181,  71, 142,  49,  98, 196, 165, 
           103, 206, 177,  79, 158,  17,  34,  68, 136,  61, 
           122, 244, 197, 167,  99, 198, 161, 111, 222, 145, 
            15,  30,  60, 120, 240, 205, 183,  67, 134,  33, 
            66, 132,  37,  74, 148,   5,  10,  20,  40,  80, 
           160, 109, 218, 153,  31,  62, 124, 248, 221, 151, 
             3,   6,  12,  24,  48,  96, 192, 173, 119, 238, 
           241, 207, 179,  75, 150
        };
        /// <summary>
        /// Reverse table for mult: indexed by a field element, it gives the exponent that gfi maps
        /// back. mult returns 0 for a zero factor before reading this table, so entry 0 never
        /// affects a product.
        /// </summary>
        private static short[] gflog = new short[] { 
             0,   0,   1, 240,   2, 225, 241,  53,   3,  38, 
           226, 133, 242,  43,  54, 210,   4, 195,  39, 114, 
           227, 106, 134,  28, 243, 140,  44,  23,  55, 118, 
           211, 234,   5, 219, 196,  96,  40, 222, 115, 103, 
           228,  78, 107, 125, 135,   8,  29, 162, 244, 186, 
           141, 180,  45,  99,  24,  49,  56,  13, 119, 153, 
           212, 199, 235,  91,   6,  76, 220, 217, 197,  11, 
            97, 184,  41,  36, 223, 253, 116, 138, 104, 193, 
           229,  86,  79, 171, 108, 165, 126, 145, 136,  34, 
             9,  74,  30,  32, 163,  84, 245, 173, 187, 204, 
           142,  81, 181, 190,  46,  88, 100, 159,  25, 231, 
            50, 207,  57, 147,  14,  67, 120, 128, 154, 248, 
           213, 167, 200,  63, 236, 110,  92, 176,   7, 161, 
            77, 124, 221, 102, 218,  95, 198,  90,  12, 152, 
            98,  48, 185, 179,  42, 209,  37, 132, 224,  52, 
           254, 239, 117, 233, 139,  22, 105,  27, 194, 113, 
           230, 206,  87, 158,  80, 189, 172, 203, 109, 175, 
           166,  62, 127, 247, 146,  66, 137, 192,  35, 252, 
            10, 183,  75, 216,  31,  83,  33,  73, 164, 144, 
            85, 170, 246,  65, 174,  61, 188, 202, 205, 157, 
           143, 169,  82,  72, 182, 215, 191, 251,  47, 178, 
            89, 151, 101,  94, 160, 123,  26, 112, 232,  21, 
            51, 238, 208, 131,  58,  69, 148,  18,  15,  16, 
            68,  17, 121, 149, 129,  19, 155,  59, 249,  70, 
           214, 250, 168,  71, 201, 156,  64,  60, 237, 130, 
           111,  20,  93, 122, 177, 150
        };

        /// <summary>
        /// Coefficient arrays, one for each check-codeword count used by the size table.
        /// setpolynomial copies one into p by count, and calcRS multiplies the feedback by p[0]
        /// through p[count - 1], so each array must hold at least as many entries as the count it
        /// is chosen for.
        /// </summary>
        private static int[] p5 = new int[] {62, 111, 15, 48, 228};
        private static int[] p7 = new int[] {254, 92, 240, 134, 144, 68, 23};
        private static int[] p10 = new int[] {61, 110, 255, 116, 248, 223, 166, 185, 24, 28};
        private static int[] p11 = new int[] {120, 97, 60, 245, 39, 168, 194, 12, 205, 138, 175};
        private static int[] p12 = new int[] {242, 100, 178, 97, 213, 142, 42, 61, 91, 158, 153, 41};
        private static int[] p14 = new int[] {185, 83, 186, 18, 45, 138, 119, 157, 9, 95, 252, 192, 97, 156};
        private static int[] p18 = new int[] {188, 90, 48, 225, 254, 94, 129, 109, 213, 241, 61, 66, 75, 188, 39, 100, 195, 83};
        private static int[] p20 = new int[] {172, 186, 174, 27, 82, 108, 79, 253, 145, 153, 160, 188, 2, 168, 71, 233, 9, 244, 195, 15};
        private static int[] p24 = new int[] {193, 50, 96, 184, 181, 12, 124, 254, 172, 5, 21, 155, 223, 251, 197, 155, 21, 176, 39, 109, 205, 88, 190, 52};
        private static int[] p28 = new int[] {255, 93, 168, 233, 151, 120, 136, 141, 213, 110, 138, 17, 121, 249, 34, 75, 53, 170, 151, 37, 174, 103, 96, 71, 97, 43, 231, 211};
        private static int[] p36 = new int[] {112, 81, 98, 225, 25, 59, 184, 175, 44, 115, 119, 95, 137, 101, 33, 68, 4, 2, 18, 229, 182, 80, 251, 220, 179, 84, 120, 102, 181, 162, 250, 130, 218, 242, 127, 245};
        private static int[] p42 = new int[] {5, 9, 5, 226, 177, 150, 50, 69, 202, 248, 101, 54, 57, 253, 1, 21, 121, 57, 111, 214, 105, 167, 9, 100, 95, 175, 8, 242, 133, 245, 2, 122, 105, 247, 153, 22, 38, 19, 31, 137, 193, 77};
        private static int[] p48 = new int[] {19, 225, 253, 92, 213, 69, 175, 160, 147, 187, 87, 176, 44, 82, 240, 186, 138, 66, 100, 120, 88, 131, 205, 170, 90, 37, 23, 118, 147, 16, 106, 191, 87, 237, 188, 205, 231, 238, 133, 238, 22, 117, 32, 96, 223, 172, 132, 245};
        private static int[] p56 = new int[] {46, 143, 53, 233, 107, 203, 43, 155, 28, 247, 67, 127, 245, 137, 13, 164, 207, 62, 117, 201, 150, 22, 238, 144, 232, 29, 203, 117, 234, 218, 146, 228, 54, 132, 200, 38, 223, 36, 159, 150, 235, 215, 192, 230, 170, 175, 29, 100, 208, 220, 17, 12, 238, 223, 9, 175};
        private static int[] p62 = new int[] {204, 11, 47, 86, 124, 224, 166, 94, 7, 232, 107, 4, 170, 176, 31, 163, 17, 188, 130, 40, 10, 87, 63, 51, 218, 27, 6, 147, 44, 161, 71, 114, 64, 175, 221, 185, 106, 250, 190, 197, 63, 245, 230, 134, 112, 185, 37, 196, 108, 143, 189, 201, 188, 202, 118, 39, 210, 144, 50, 169, 93, 242};
        private static int[] p68 = new int[] {186, 82, 103, 96, 63, 132, 153, 108, 54, 64, 189, 211, 232, 49, 25, 172, 52, 59, 241, 181, 239, 223, 136, 231, 210, 96, 232, 220, 25, 179, 167, 202, 185, 153, 139, 66, 236, 227, 160, 15, 213, 93, 122, 68, 177, 158, 197, 234, 180, 248, 136, 213, 127, 73, 36, 154, 244, 147, 33, 89, 56, 159, 149, 251, 89, 173, 228, 220};

        /// <summary>
        /// Coefficient array chosen by setpolynomial for the block being processed. calcRS calls
        /// setpolynomial before using p, so the value only matters within a single calcRS call.
        /// </summary>
        private int[] p;

        /// <summary>
        /// Position of the chosen size in m_SymbolAttributesArray: 0-23 for square sizes, 24-29 for
        /// rectangular ones. SetupGreaterEqualMatrix and SetupGreaterMatrix rewrite it many times
        /// while the message is compacted. The value left after padding is the one that
        /// getInterleave, UnInterleave, Init and Encode use.
        /// </summary>
        private int m_index;
        /// <summary>
        /// Shape selector. Encode and the two size pickers treat 1 as rectangular (entries 24-29)
        /// and any other value as square (entries 0-23). incrementLenCodewords and the encoders
        /// apply the 1558 limit only for 0 and the 49 limit otherwise.
        /// </summary>
        private int m_squareRect;
        /// <summary>
        /// Chooses one of four fixed codewords (values 1 to 4) that MinimumSymbolEncoding writes
        /// before the data; any other value writes none.
        /// </summary>
        private int m_prefix;
        /// <summary>
        /// Size of the placement grid, copied from MappingRow and MappingCol before ecc200 runs.
        /// module, the corner routines and DrawBarPattern compute cell positions from them.
        /// </summary>
        private int nrow, ncol;
        /// <summary>
        /// Index in the codeword string of the most recent EDIFACT unlatch written, or -1 if none
        /// has been written. MinimumSymbolEncoding removes that codeword when it falls within the
        /// last two data codewords. Because the smallest capacity is 3, the value -1 never meets
        /// that test.
        /// </summary>
        private int m_edfUnlatchAt = -1;
        /// <summary>
        /// Index of the most recent latch codeword for C40, Text, X12 or EDIFACT. The encoders
        /// compare it with currentOutput.Length - 1 to detect that nothing has been encoded since
        /// the latch.
        /// </summary>
        private int m_latchAt = -1;
        /// <summary>
        /// Set by an encoder that closes a run in which nothing followed the latch. After appending
        /// that encoder's output, MinimumSymbolEncoding removes the character at m_latchAt and
        /// clears this flag.
        /// </summary>
        private bool m_latchDropped;

        /// <summary>
        /// One row of the size table. The sizes are related: for entry 9, two regions per side of
        /// DataRow 14 give MappingRow 28, and adding two border modules per region gives SymbolRow
        /// 32.
        /// </summary>
        private class SymbolAttributes
        {
            /// <summary>
            /// Full symbol height and width in modules, including all borders.
            /// </summary>
            public int SymbolRow;
            public int SymbolCol;
            /// <summary>
            /// Size of one data region, excluding its borders; DrawBarPattern draws one region of
            /// this size per call.
            /// </summary>
            public int DataRow;
            public int DataCol;
            /// <summary>
            /// Size of the whole placement grid, which is all data regions joined without borders;
            /// it becomes nrow and ncol.
            /// </summary>
            public int MappingRow;
            public int MappingCol;
            /// <summary>
            /// Total number of data regions: 1, 4, 16 or 36 for square sizes and 1 or 2 for
            /// rectangular ones.
            /// </summary>
            public int DataRegionNumber;
            /// <summary>
            /// Number of data codewords the size holds; the size pickers compare the running
            /// codeword count with this value.
            /// </summary>
            public int DataCodewords;
            /// <summary>
            /// Total number of check codewords. In every entry it equals RSErrorCodewords times
            /// InterleavedBlocks.
            /// </summary>
            public int ErrorCodewords;
            /// <summary>
            /// Data and check codeword counts for a single interleaved block, used by
            /// generateErrorCodeWords and setpolynomial.
            /// </summary>
            public int RSDataCodewords;
            public int RSErrorCodewords;
            /// <summary>
            /// Number of blocks the codewords are split into. getInterleave and UnInterleave
            /// hard-code the stride for each size that has more than one block.
            /// </summary>
            public int InterleavedBlocks;
            /// <summary>
            /// 0 for the square entries and 1 for the rectangular entries.
            /// </summary>
            public int SymbolShape;
        }

        /// <summary>
        /// Table of the 30 sizes, filled by Init(). Entries 0-23 are square and entries 24-29
        /// rectangular, each group in ascending DataCodewords. The size pickers depend on that
        /// order, because they take the first entry that fits.
        /// </summary>
        private SymbolAttributes[] m_SymbolAttributesArray;
        /// <summary>
        /// Order of the multiplicative group; mult subtracts it once from a sum of logs so the sum
        /// stays a valid gfi index.
        /// </summary>
        private int N = 255;
        private int K;

        /// <summary>
        /// Encodes csInputMessage when the object is constructed; squareRect and prefix have the
        /// meanings given on m_squareRect and m_prefix. Init() must run first because it builds the
        /// size table and resets the overflow flag that the encoding step reads and sets. Encode
        /// can then be called to get the rendering.
        /// </summary>
        public DataMatrix(string csInputMessage, int squareRect, int prefix)
        {
            Init();
            Init(csInputMessage, 0, squareRect, prefix);
        }

        /// <summary>
        /// Encodes "12345678" as a square symbol with no prefix. The four digit pairs become four
        /// codewords (142, 164, 186, 208). Entry 0 holds only 3, so entry 1 (12 by 12, 5 data
        /// codewords) is chosen and one pad codeword fills it.
        /// </summary>
        public DataMatrix()
        {
            Init();
            Init("12345678", 0, 0, 0);
        }

        /// <summary>
        /// Renders the symbol that the constructor encoded as rows of '0' and '1' joined with
        /// newlines; this method does no encoding of its own.
        /// </summary>
        public string Encode()
        {
            string returnString = "";
            int displayRegion;
            int i;

            // An overflowing message has no placement grid, so it renders as an empty string.
            if (m_lengthExceeded == 1)
                return returnString;
            // displayRegion becomes the number of regions along one side: a region count of 4, 16
            // or 36 gives 2, 4 or 6. Only the square branch below uses it.
            displayRegion = 1;
            if (m_squareRect == 1)
            {
                displayRegion = ((m_SymbolAttributesArray[m_index].DataRegionNumber == 1) ? 1 : 2);
            }
            else
            {
                int dataRegion = m_SymbolAttributesArray[m_index].DataRegionNumber;
                if (dataRegion == 1)
                    displayRegion = 1;
                else if (dataRegion == 4)
                    displayRegion = 2;
                else if (dataRegion == 16)
                    displayRegion = 4;
                else if (dataRegion == 36)
                    displayRegion = 6;
            }
            // Rectangular sizes have a single band of regions side by side. There are DataRow + 2
            // output rows, for the top and bottom borders, and each region appends its columns to
            // those rows.
            if (m_squareRect == 1)
            {
                int numRows = m_SymbolAttributesArray[m_index].DataRow + 2;
                m_returnStringArr = new string[numRows];
                for (i = 0; i < m_returnStringArr.Length; i++)
                    m_returnStringArr[i] = "";
                // Regions must be drawn in ascending order, because each call appends its columns
                // to the right of the previous region. For entry 25 (8 by 32), two regions of 14
                // columns plus borders give 16 columns each and 32 in all.
                for (i = 0; i < m_SymbolAttributesArray[m_index].DataRegionNumber; i++)
                    DrawBarPattern(0, i);
            }
            else
            {
                // Square sizes stack one band of rows for each region along the side. For entry 9,
                // (14 + 2) * (4 / 2) gives 32 rows, which matches SymbolRow.
                int dataRow = m_SymbolAttributesArray[m_index].DataRow;
                int dataRegion = m_SymbolAttributesArray[m_index].DataRegionNumber;
                int numRows = (dataRow + 2) * (dataRegion / displayRegion);
                m_returnStringArr = new string[numRows];
                for (i = 0; i < m_returnStringArr.Length; i++)
                    m_returnStringArr[i] = "";
                // drCol runs inside drRow so that each band's rows are filled from left to right
                // before the next band begins.
                for (int drRow = 0; drRow < m_SymbolAttributesArray[m_index].DataRegionNumber / displayRegion; drRow++)
                {
                    for (int drCol = 0; drCol < m_SymbolAttributesArray[m_index].DataRegionNumber / displayRegion; drCol++)
                        DrawBarPattern(drRow, drCol);
                }
            }
            // Every row, including the last, is followed by "\n".
            for (i = 0; i < m_returnStringArr.Length; i++)
            {
                returnString = returnString + m_returnStringArr[i] + "\n";
            }
            return returnString;
        }

        /// <summary>
        /// Cleans an input string; the constructors do not call it. When strict is 1, any character
        /// outside 1-255 throws BarcodeException and a valid input is returned unchanged.
        /// Otherwise, characters outside that range are dropped and the result is cut to at most
        /// 3116 characters.
        /// </summary>
        public string Verify(string input, int strict)
        {
            string returnString;
            int j;
            if (strict == 1)
            {
                for (j = 0; j < input.Length; j++)
                {
                    if (input[j] > 255 || input[j] < 1)
                        throw new BarcodeException(BarcodeException.ErrorType.InvalidDataInDataStringStrictMode);
                }
                return input;
            }
            // An empty input in non-strict mode returns m_clearString instead of an empty string.
            if (input.Length <= 0)
                return m_clearString;
            returnString = "";
            // Characters are kept in order; for example, "A\0B" becomes "AB" because the zero
            // character is outside 1-255.
            for (int subIndex = 0; subIndex < input.Length; subIndex++)
            {
                if (input[subIndex] <= 255 && input[subIndex] >= 1)
                    returnString = returnString.Insert(returnString.Length, input.Substring(subIndex, 1));
            }
            if (returnString.Length > 3116)
                returnString = returnString.Remove(3116, returnString.Length - 3116);
            return returnString;
        }

        /// <summary>
        /// Writes one bit of codeword chr (bit 1 is the most significant) into grid cell (row,
        /// col), and folds coordinates that fall outside the grid back in. On an 8 by 8 grid,
        /// module(2, -2) moves the column to 6 and adds 4 - (12 % 8) = 0 to the row, landing at (2,
        /// 6). A negative row folds the same way with the roles of rows and columns swapped.
        /// </summary>
        private void module(int row, int col, int chr, int bit)
        {
            if (row < 0)
            {
                row += nrow;
                col += 4 - ((nrow + 4) % 8);
            }
            if (col < 0)
            {
                col += ncol;
                row += 4 - ((ncol + 4) % 8);
            }
            // 128 >> (bit - 1) selects bit 1 as the value 128 and bit 8 as the value 1, so bits
            // are placed from most to least significant.
            if ((m_inputString[chr - 1] & (128 >> (bit - 1))) != 0)
            {
                xarray[ncol * row + col] = 8;
            }
            else
            {
                xarray[ncol * row + col] = 9;
            }
            basearray[ncol * row + col] = chr * 10 + bit;
        }

        /// <summary>
        /// Places the eight bits of codeword chr in the usual shape whose lower-right cell is (row,
        /// col): bits 1-2 on row - 2, bits 3-5 on row - 1 and bits 6-8 on row. Cells that fall
        /// above or left of the grid wrap through module.
        /// </summary>
        private void utah(int row, int col, int chr)
        {
            module(row - 2, col - 2, chr, 1);
            module(row - 2, col - 1, chr, 2);
            module(row - 1, col - 2, chr, 3);
            module(row - 1, col - 1, chr, 4);
            module(row - 1, col, chr, 5);
            module(row, col - 2, chr, 6);
            module(row, col - 1, chr, 7);
            module(row, col, chr, 8);
        }

        /// <summary>
        /// Special corner shape that ecc200 uses when the sweep reaches row nrow at column 0: three
        /// cells on the bottom row and five along the top of the right edge.
        /// </summary>
        private void corner1(int chr)
        {
            module(nrow - 1, 0, chr, 1);
            module(nrow - 1, 1, chr, 2);
            module(nrow - 1, 2, chr, 3);
            module(0, ncol - 2, chr, 4);
            module(0, ncol - 1, chr, 5);
            module(1, ncol - 1, chr, 6);
            module(2, ncol - 1, chr, 7);
            module(3, ncol - 1, chr, 8);
        }

        /// <summary>
        /// Corner shape used when the sweep is at row nrow - 2, column 0 and ncol is not a multiple
        /// of 4: three cells down the left edge, four along the top row and one below it on the
        /// right.
        /// </summary>
        private void corner2(int chr)
        {
            module(nrow - 3, 0, chr, 1);
            module(nrow - 2, 0, chr, 2);
            module(nrow - 1, 0, chr, 3);
            module(0, ncol - 4, chr, 4);
            module(0, ncol - 3, chr, 5);
            module(0, ncol - 2, chr, 6);
            module(0, ncol - 1, chr, 7);
            module(1, ncol - 1, chr, 8);
        }

        /// <summary>
        /// Corner shape used at row nrow - 2, column 0 when ncol % 8 is 4. It cannot fire together
        /// with corner2, because such an ncol is a multiple of 4.
        /// </summary>
        private void corner3(int chr)
        {
            module(nrow - 3, 0, chr, 1);
            module(nrow - 2, 0, chr, 2);
            module(nrow - 1, 0, chr, 3);
            module(0, ncol - 2, chr, 4);
            module(0, ncol - 1, chr, 5);
            module(1, ncol - 1, chr, 6);
            module(2, ncol - 1, chr, 7);
            module(3, ncol - 1, chr, 8);
        }

        /// <summary>
        /// Corner shape used when the sweep is at row nrow + 4, column 2 and ncol is a multiple of
        /// 8: the two bottom corners plus a 2 by 3 block at the top right.
        /// </summary>
        private void corner4(int chr)
        {
            module(nrow - 1, 0, chr, 1);
            module(nrow - 1, ncol - 1, chr, 2);
            module(0, ncol - 3, chr, 3);
            module(0, ncol - 2, chr, 4);
            module(0, ncol - 1, chr, 5);
            module(1, ncol - 3, chr, 6);
            module(1, ncol - 2, chr, 7);
            module(1, ncol - 1, chr, 8);
        }

        /// <summary>
        /// Fills xarray and basearray by walking diagonals from row 4, column 0. Each pass checks
        /// the four corner cases, sweeps up and to the right placing a utah shape at every empty
        /// in-range cell, steps over, sweeps back down and to the left, and steps again. Codewords
        /// are numbered from 1 in placement order. Needs nrow, ncol, both arrays and m_inputString
        /// to be set first.
        /// </summary>
        private void ecc200()
        {
            int chr = 1;
            int row = 4;
            int col = 0;
            // Both grids are cleared because the sweeps use a value of 0 to mean a cell is still
            // free.
            for (int i = 0; i < nrow; i++)
            {
                for (int j = 0; j < ncol; j++)
                {
                    xarray[ncol * i + j] = 0;
                    basearray[ncol * i + j] = 0;
                }
            }
            do
            {
                // The corner tests run at the start of every pass, before the diagonal sweeps, so
                // a corner codeword takes its number ahead of the sweep that follows.
                if (row == nrow && col == 0)
                {
                    corner1(chr);
                    chr++;
                }
                if (row == nrow - 2 && col == 0 && (ncol % 4) != 0)
                {
                    corner2(chr);
                    chr++;
                }
                if (row == nrow - 2 && col == 0 && (ncol % 8) == 4)
                {
                    corner3(chr);
                    chr++;
                }
                if (row == nrow + 4 && col == 2 && (ncol % 8) == 0)
                {
                    corner4(chr);
                    chr++;
                }
                // Upward sweep: row decreases and col increases by 2 per step. Rows at or beyond
                // nrow and negative columns are skipped rather than wrapped, and a cell already
                // filled by a corner is not overwritten.
                do
                {
                    if (row < nrow && col >= 0 && xarray[ncol * row + col] == 0)
                    {
                        utah(row, col, chr);
                        chr++;
                    }
                    row -= 2;
                    col += 2;
                } while (row >= 0 && col < ncol);
                // Moves to the start of the next diagonal: one row down and three columns right of
                // where the upward sweep left the grid.
                row++;
                col += 3;
                // Downward sweep, the mirror of the upward one; it stops once row reaches nrow or
                // col goes negative.
                do
                {
                    if (row >= 0 && col < ncol && xarray[ncol * row + col] == 0)
                    {
                        utah(row, col, chr);
                        chr++;
                    }
                    row += 2;
                    col -= 2;
                } while (row < nrow && col >= 0);
                // Moves to the start of the next upward diagonal; the outer loop ends only when
                // both row and col have passed the grid.
                row += 3;
                col++;
            } while (row < nrow || col < ncol);
            // When the last cell is still empty after all codewords are placed, the bottom-right 2
            // by 2 block gets its fixed pattern: cells (nrow - 1, ncol - 1) and (nrow - 2, ncol -
            // 2) are marked 1 and therefore drawn dark.
            if (xarray[ncol * nrow - 1] == 0)
            {
                xarray[ncol * (nrow - 1) - 2] = 1;
                xarray[ncol * nrow - 1] = 1;
                basearray[(nrow - 1) * ncol - 2] = 1;
                basearray[ncol * nrow - 1] = 1;
            }
        }

        /// <summary>
        /// Runs the whole encoding for one message: compaction and size choice, check codewords per
        /// block, merging, and bit placement. dumpWords calls along the way do not change anything.
        /// When the message overflows, it stops after compaction and leaves xarray unset.
        /// </summary>
        private void Init(string csInputMessage, double dRatio, int squareRect, int prefix)
        {
            m_squareRect = squareRect;
            m_prefix = prefix;

            // MinimumSymbolEncoding also sets m_index and may set m_lengthExceeded, so both are
            // read only after this call.
            string minimalString = MinimumSymbolEncoding(csInputMessage);
            dumpWords(minimalString);
            if (m_lengthExceeded != 1)
            {
                m_initCalled = 1;
                string rsString = "";
                // Each block is a slice of the data codewords taken by getInterleave, and the
                // block's check codewords are appended to rsString in block order. UnInterleave
                // depends on that order.
                for (int block = 0; block < m_SymbolAttributesArray[m_index].InterleavedBlocks; block++)
                {
                    string interleaved = getInterleave(minimalString, block, m_index);
                    var sa = m_SymbolAttributesArray[m_index];
                    // Only the 144 by 144 size has blocks of unequal length: blocks 8 and 9 carry
                    // one data codeword fewer (155 instead of 156). For example, 8 * 156 + 2 * 155
                    // = 1558, which is its DataCodewords.
                    int trim = (sa.SymbolRow == 144 && sa.SymbolCol == 144 && block > 7) ? 1 : 0;
                    string error = generateErrorCodeWords(interleaved, m_index, trim);
                    rsString += error;
                }
                dumpWords(rsString);
                // Produces the full codeword string that ecc200 will place: the data unchanged,
                // then the check codewords woven across blocks.
                string output = UnInterleave(minimalString, rsString, m_index);
                dumpWords(output);
                nrow = m_SymbolAttributesArray[m_index].MappingRow;
                ncol = m_SymbolAttributesArray[m_index].MappingCol;
                m_inputString = output;
                // Every entry in the size table has even mapping dimensions of at least 6, so
                // placement runs for every size that can be chosen.
                if (nrow >= 6 && (nrow & 1) == 0)
                {
                    if (ncol >= 6 && (ncol & 1) == 0)
                    {
                        xarray = new int[ncol * nrow];
                        basearray = new int[ncol * nrow];
                        ecc200();
                    }
                }
            }
        }

        /// <summary>
        /// Resets the per-object flags and fills the size table. Both constructors call it before
        /// encoding, because every later step indexes m_SymbolAttributesArray.
        /// </summary>
        private void Init()
        {
            m_initCalled = 0;
            m_clearString = "000000";
            N = 255;
            m_lengthExceeded = 0;
            // Thirty entries: square sizes from 10 by 10 to 144 by 144 at indexes 0-23, then
            // rectangular sizes at 24-29. The capacities of entries 23 and 29 (1558 and 49) are
            // the limits that incrementLenCodewords enforces.
            m_SymbolAttributesArray = new SymbolAttributes[30];
            m_SymbolAttributesArray[0] = new SymbolAttributes();
            m_SymbolAttributesArray[0].SymbolRow = 10;
            m_SymbolAttributesArray[0].SymbolCol = 10;
            m_SymbolAttributesArray[0].DataRow = 8;
            m_SymbolAttributesArray[0].DataCol = 8;
            m_SymbolAttributesArray[0].MappingRow = 8;
            m_SymbolAttributesArray[0].MappingCol = 8;
            m_SymbolAttributesArray[0].DataRegionNumber = 1;
            m_SymbolAttributesArray[0].DataCodewords = 3;
            m_SymbolAttributesArray[0].ErrorCodewords = 5;
            m_SymbolAttributesArray[0].RSDataCodewords = 3;
            m_SymbolAttributesArray[0].RSErrorCodewords = 5;
            m_SymbolAttributesArray[0].InterleavedBlocks = 1;
            m_SymbolAttributesArray[0].SymbolShape = 0;
            m_SymbolAttributesArray[1] = new SymbolAttributes();
            m_SymbolAttributesArray[1].SymbolRow = 12;
            m_SymbolAttributesArray[1].SymbolCol = 12;
            m_SymbolAttributesArray[1].DataRow = 10;
            m_SymbolAttributesArray[1].DataCol = 10;
            m_SymbolAttributesArray[1].MappingRow = 10;
            m_SymbolAttributesArray[1].MappingCol = 10;
            m_SymbolAttributesArray[1].DataRegionNumber = 1;
            m_SymbolAttributesArray[1].DataCodewords = 5;
            m_SymbolAttributesArray[1].ErrorCodewords = 7;
            m_SymbolAttributesArray[1].RSDataCodewords = 5;
            m_SymbolAttributesArray[1].RSErrorCodewords = 7;
            m_SymbolAttributesArray[1].InterleavedBlocks = 1;
            m_SymbolAttributesArray[1].SymbolShape = 0;
            m_SymbolAttributesArray[2] = new SymbolAttributes();
            m_SymbolAttributesArray[2].SymbolRow = 14;
            m_SymbolAttributesArray[2].SymbolCol = 14;
            m_SymbolAttributesArray[2].DataRow = 12;
            m_SymbolAttributesArray[2].DataCol = 12;
            m_SymbolAttributesArray[2].MappingRow = 12;
            m_SymbolAttributesArray[2].MappingCol = 12;
            m_SymbolAttributesArray[2].DataRegionNumber = 1;
            m_SymbolAttributesArray[2].DataCodewords = 8;
            m_SymbolAttributesArray[2].ErrorCodewords = 10;
            m_SymbolAttributesArray[2].RSDataCodewords = 8;
            m_SymbolAttributesArray[2].RSErrorCodewords = 10;
            m_SymbolAttributesArray[2].InterleavedBlocks = 1;
            m_SymbolAttributesArray[2].SymbolShape = 0;
            m_SymbolAttributesArray[3] = new SymbolAttributes();
            m_SymbolAttributesArray[3].SymbolRow = 16;
            m_SymbolAttributesArray[3].SymbolCol = 16;
            m_SymbolAttributesArray[3].DataRow = 14;
            m_SymbolAttributesArray[3].DataCol = 14;
            m_SymbolAttributesArray[3].MappingRow = 14;
            m_SymbolAttributesArray[3].MappingCol = 14;
            m_SymbolAttributesArray[3].DataRegionNumber = 1;
            m_SymbolAttributesArray[3].DataCodewords = 12;
            m_SymbolAttributesArray[3].ErrorCodewords = 12;
            m_SymbolAttributesArray[3].RSDataCodewords = 12;
            m_SymbolAttributesArray[3].RSErrorCodewords = 12;
            m_SymbolAttributesArray[3].InterleavedBlocks = 1;
            m_SymbolAttributesArray[3].SymbolShape = 0;
            m_SymbolAttributesArray[4] = new SymbolAttributes();
            m_SymbolAttributesArray[4].SymbolRow = 18;
            m_SymbolAttributesArray[4].SymbolCol = 18;
            m_SymbolAttributesArray[4].DataRow = 16;
            m_SymbolAttributesArray[4].DataCol = 16;
            m_SymbolAttributesArray[4].MappingRow = 16;
            m_SymbolAttributesArray[4].MappingCol = 16;
            m_SymbolAttributesArray[4].DataRegionNumber = 1;
            m_SymbolAttributesArray[4].DataCodewords = 18;
            m_SymbolAttributesArray[4].ErrorCodewords = 14;
            m_SymbolAttributesArray[4].RSDataCodewords = 18;
            m_SymbolAttributesArray[4].RSErrorCodewords = 14;
            m_SymbolAttributesArray[4].InterleavedBlocks = 1;
            m_SymbolAttributesArray[4].SymbolShape = 0;
            m_SymbolAttributesArray[5] = new SymbolAttributes();
            m_SymbolAttributesArray[5].SymbolRow = 20;
            m_SymbolAttributesArray[5].SymbolCol = 20;
            m_SymbolAttributesArray[5].DataRow = 18;
            m_SymbolAttributesArray[5].DataCol = 18;
            m_SymbolAttributesArray[5].MappingRow = 18;
            m_SymbolAttributesArray[5].MappingCol = 18;
            m_SymbolAttributesArray[5].DataRegionNumber = 1;
            m_SymbolAttributesArray[5].DataCodewords = 22;
            m_SymbolAttributesArray[5].ErrorCodewords = 18;
            m_SymbolAttributesArray[5].RSDataCodewords = 22;
            m_SymbolAttributesArray[5].RSErrorCodewords = 18;
            m_SymbolAttributesArray[5].InterleavedBlocks = 1;
            m_SymbolAttributesArray[5].SymbolShape = 0;
            m_SymbolAttributesArray[6] = new SymbolAttributes();
            m_SymbolAttributesArray[6].SymbolRow = 22;
            m_SymbolAttributesArray[6].SymbolCol = 22;
            m_SymbolAttributesArray[6].DataRow = 20;
            m_SymbolAttributesArray[6].DataCol = 20;
            m_SymbolAttributesArray[6].MappingRow = 20;
            m_SymbolAttributesArray[6].MappingCol = 20;
            m_SymbolAttributesArray[6].DataRegionNumber = 1;
            m_SymbolAttributesArray[6].DataCodewords = 30;
            m_SymbolAttributesArray[6].ErrorCodewords = 20;
            m_SymbolAttributesArray[6].RSDataCodewords = 30;
            m_SymbolAttributesArray[6].RSErrorCodewords = 20;
            m_SymbolAttributesArray[6].InterleavedBlocks = 1;
            m_SymbolAttributesArray[6].SymbolShape = 0;
            m_SymbolAttributesArray[7] = new SymbolAttributes();
            m_SymbolAttributesArray[7].SymbolRow = 24;
            m_SymbolAttributesArray[7].SymbolCol = 24;
            m_SymbolAttributesArray[7].DataRow = 22;
            m_SymbolAttributesArray[7].DataCol = 22;
            m_SymbolAttributesArray[7].MappingRow = 22;
            m_SymbolAttributesArray[7].MappingCol = 22;
            m_SymbolAttributesArray[7].DataRegionNumber = 1;
            m_SymbolAttributesArray[7].DataCodewords = 36;
            m_SymbolAttributesArray[7].ErrorCodewords = 24;
            m_SymbolAttributesArray[7].RSDataCodewords = 36;
            m_SymbolAttributesArray[7].RSErrorCodewords = 24;
            m_SymbolAttributesArray[7].InterleavedBlocks = 1;
            m_SymbolAttributesArray[7].SymbolShape = 0;
            m_SymbolAttributesArray[8] = new SymbolAttributes();
            m_SymbolAttributesArray[8].SymbolRow = 26;
            m_SymbolAttributesArray[8].SymbolCol = 26;
            m_SymbolAttributesArray[8].DataRow = 24;
            m_SymbolAttributesArray[8].DataCol = 24;
            m_SymbolAttributesArray[8].MappingRow = 24;
            m_SymbolAttributesArray[8].MappingCol = 24;
            m_SymbolAttributesArray[8].DataRegionNumber = 1;
            m_SymbolAttributesArray[8].DataCodewords = 44;
            m_SymbolAttributesArray[8].ErrorCodewords = 28;
            m_SymbolAttributesArray[8].RSDataCodewords = 44;
            m_SymbolAttributesArray[8].RSErrorCodewords = 28;
            m_SymbolAttributesArray[8].InterleavedBlocks = 1;
            m_SymbolAttributesArray[8].SymbolShape = 0;
            // First size with more than one data region: four regions of 14 by 14 share a 28 by 28
            // placement grid inside a 32 by 32 symbol.
            m_SymbolAttributesArray[9] = new SymbolAttributes();
            m_SymbolAttributesArray[9].SymbolRow = 32;
            m_SymbolAttributesArray[9].SymbolCol = 32;
            m_SymbolAttributesArray[9].DataRow = 14;
            m_SymbolAttributesArray[9].DataCol = 14;
            m_SymbolAttributesArray[9].MappingRow = 28;
            m_SymbolAttributesArray[9].MappingCol = 28;
            m_SymbolAttributesArray[9].DataRegionNumber = 4;
            m_SymbolAttributesArray[9].DataCodewords = 62;
            m_SymbolAttributesArray[9].ErrorCodewords = 36;
            m_SymbolAttributesArray[9].RSDataCodewords = 62;
            m_SymbolAttributesArray[9].RSErrorCodewords = 36;
            m_SymbolAttributesArray[9].InterleavedBlocks = 1;
            m_SymbolAttributesArray[9].SymbolShape = 0;
            m_SymbolAttributesArray[10] = new SymbolAttributes();
            m_SymbolAttributesArray[10].SymbolRow = 36;
            m_SymbolAttributesArray[10].SymbolCol = 36;
            m_SymbolAttributesArray[10].DataRow = 16;
            m_SymbolAttributesArray[10].DataCol = 16;
            m_SymbolAttributesArray[10].MappingRow = 32;
            m_SymbolAttributesArray[10].MappingCol = 32;
            m_SymbolAttributesArray[10].DataRegionNumber = 4;
            m_SymbolAttributesArray[10].DataCodewords = 86;
            m_SymbolAttributesArray[10].ErrorCodewords = 42;
            m_SymbolAttributesArray[10].RSDataCodewords = 86;
            m_SymbolAttributesArray[10].RSErrorCodewords = 42;
            m_SymbolAttributesArray[10].InterleavedBlocks = 1;
            m_SymbolAttributesArray[10].SymbolShape = 0;
            m_SymbolAttributesArray[11] = new SymbolAttributes();
            m_SymbolAttributesArray[11].SymbolRow = 40;
            m_SymbolAttributesArray[11].SymbolCol = 40;
            m_SymbolAttributesArray[11].DataRow = 18;
            m_SymbolAttributesArray[11].DataCol = 18;
            m_SymbolAttributesArray[11].MappingRow = 36;
            m_SymbolAttributesArray[11].MappingCol = 36;
            m_SymbolAttributesArray[11].DataRegionNumber = 4;
            m_SymbolAttributesArray[11].DataCodewords = 114;
            m_SymbolAttributesArray[11].ErrorCodewords = 48;
            m_SymbolAttributesArray[11].RSDataCodewords = 114;
            m_SymbolAttributesArray[11].RSErrorCodewords = 48;
            m_SymbolAttributesArray[11].InterleavedBlocks = 1;
            m_SymbolAttributesArray[11].SymbolShape = 0;
            m_SymbolAttributesArray[12] = new SymbolAttributes();
            m_SymbolAttributesArray[12].SymbolRow = 44;
            m_SymbolAttributesArray[12].SymbolCol = 44;
            m_SymbolAttributesArray[12].DataRow = 20;
            m_SymbolAttributesArray[12].DataCol = 20;
            m_SymbolAttributesArray[12].MappingRow = 40;
            m_SymbolAttributesArray[12].MappingCol = 40;
            m_SymbolAttributesArray[12].DataRegionNumber = 4;
            m_SymbolAttributesArray[12].DataCodewords = 144;
            m_SymbolAttributesArray[12].ErrorCodewords = 56;
            m_SymbolAttributesArray[12].RSDataCodewords = 144;
            m_SymbolAttributesArray[12].RSErrorCodewords = 56;
            m_SymbolAttributesArray[12].InterleavedBlocks = 1;
            m_SymbolAttributesArray[12].SymbolShape = 0;
            m_SymbolAttributesArray[13] = new SymbolAttributes();
            m_SymbolAttributesArray[13].SymbolRow = 48;
            m_SymbolAttributesArray[13].SymbolCol = 48;
            m_SymbolAttributesArray[13].DataRow = 22;
            m_SymbolAttributesArray[13].DataCol = 22;
            m_SymbolAttributesArray[13].MappingRow = 44;
            m_SymbolAttributesArray[13].MappingCol = 44;
            m_SymbolAttributesArray[13].DataRegionNumber = 4;
            m_SymbolAttributesArray[13].DataCodewords = 174;
            m_SymbolAttributesArray[13].ErrorCodewords = 68;
            m_SymbolAttributesArray[13].RSDataCodewords = 174;
            m_SymbolAttributesArray[13].RSErrorCodewords = 68;
            m_SymbolAttributesArray[13].InterleavedBlocks = 1;
            m_SymbolAttributesArray[13].SymbolShape = 0;
            m_SymbolAttributesArray[14] = new SymbolAttributes();
            m_SymbolAttributesArray[14].SymbolRow = 52;
            m_SymbolAttributesArray[14].SymbolCol = 52;
            m_SymbolAttributesArray[14].DataRow = 24;
            m_SymbolAttributesArray[14].DataCol = 24;
            m_SymbolAttributesArray[14].MappingRow = 48;
            m_SymbolAttributesArray[14].MappingCol = 48;
            m_SymbolAttributesArray[14].DataRegionNumber = 4;
            m_SymbolAttributesArray[14].DataCodewords = 204;
            m_SymbolAttributesArray[14].ErrorCodewords = 84;
            // First size with interleaving: 204 data codewords split into two blocks of 102, each
            // with 42 check codewords.
            m_SymbolAttributesArray[14].RSDataCodewords = 102;
            m_SymbolAttributesArray[14].RSErrorCodewords = 42;
            m_SymbolAttributesArray[14].InterleavedBlocks = 2;
            m_SymbolAttributesArray[14].SymbolShape = 0;
            m_SymbolAttributesArray[15] = new SymbolAttributes();
            m_SymbolAttributesArray[15].SymbolRow = 64;
            m_SymbolAttributesArray[15].SymbolCol = 64;
            m_SymbolAttributesArray[15].DataRow = 14;
            m_SymbolAttributesArray[15].DataCol = 14;
            m_SymbolAttributesArray[15].MappingRow = 56;
            m_SymbolAttributesArray[15].MappingCol = 56;
            m_SymbolAttributesArray[15].DataRegionNumber = 16;
            m_SymbolAttributesArray[15].DataCodewords = 280;
            m_SymbolAttributesArray[15].ErrorCodewords = 112;
            m_SymbolAttributesArray[15].RSDataCodewords = 140;
            m_SymbolAttributesArray[15].RSErrorCodewords = 56;
            m_SymbolAttributesArray[15].InterleavedBlocks = 2;
            m_SymbolAttributesArray[15].SymbolShape = 0;
            m_SymbolAttributesArray[16] = new SymbolAttributes();
            m_SymbolAttributesArray[16].SymbolRow = 72;
            m_SymbolAttributesArray[16].SymbolCol = 72;
            m_SymbolAttributesArray[16].DataRow = 16;
            m_SymbolAttributesArray[16].DataCol = 16;
            m_SymbolAttributesArray[16].MappingRow = 64;
            m_SymbolAttributesArray[16].MappingCol = 64;
            m_SymbolAttributesArray[16].DataRegionNumber = 16;
            m_SymbolAttributesArray[16].DataCodewords = 368;
            m_SymbolAttributesArray[16].ErrorCodewords = 144;
            m_SymbolAttributesArray[16].RSDataCodewords = 92;
            m_SymbolAttributesArray[16].RSErrorCodewords = 36;
            m_SymbolAttributesArray[16].InterleavedBlocks = 4;
            m_SymbolAttributesArray[16].SymbolShape = 0;
            m_SymbolAttributesArray[17] = new SymbolAttributes();
            m_SymbolAttributesArray[17].SymbolRow = 80;
            m_SymbolAttributesArray[17].SymbolCol = 80;
            m_SymbolAttributesArray[17].DataRow = 18;
            m_SymbolAttributesArray[17].DataCol = 18;
            m_SymbolAttributesArray[17].MappingRow = 72;
            m_SymbolAttributesArray[17].MappingCol = 72;
            m_SymbolAttributesArray[17].DataRegionNumber = 16;
            m_SymbolAttributesArray[17].DataCodewords = 456;
            m_SymbolAttributesArray[17].ErrorCodewords = 192;
            m_SymbolAttributesArray[17].RSDataCodewords = 114;
            m_SymbolAttributesArray[17].RSErrorCodewords = 48;
            m_SymbolAttributesArray[17].InterleavedBlocks = 4;
            m_SymbolAttributesArray[17].SymbolShape = 0;
            m_SymbolAttributesArray[18] = new SymbolAttributes();
            m_SymbolAttributesArray[18].SymbolRow = 88;
            m_SymbolAttributesArray[18].SymbolCol = 88;
            m_SymbolAttributesArray[18].DataRow = 20;
            m_SymbolAttributesArray[18].DataCol = 20;
            m_SymbolAttributesArray[18].MappingRow = 80;
            m_SymbolAttributesArray[18].MappingCol = 80;
            m_SymbolAttributesArray[18].DataRegionNumber = 16;
            m_SymbolAttributesArray[18].DataCodewords = 576;
            m_SymbolAttributesArray[18].ErrorCodewords = 224;
            m_SymbolAttributesArray[18].RSDataCodewords = 144;
            m_SymbolAttributesArray[18].RSErrorCodewords = 56;
            m_SymbolAttributesArray[18].InterleavedBlocks = 4;
            m_SymbolAttributesArray[18].SymbolShape = 0;
            m_SymbolAttributesArray[19] = new SymbolAttributes();
            m_SymbolAttributesArray[19].SymbolRow = 96;
            m_SymbolAttributesArray[19].SymbolCol = 96;
            m_SymbolAttributesArray[19].DataRow = 22;
            m_SymbolAttributesArray[19].DataCol = 22;
            m_SymbolAttributesArray[19].MappingRow = 88;
            m_SymbolAttributesArray[19].MappingCol = 88;
            m_SymbolAttributesArray[19].DataRegionNumber = 16;
            m_SymbolAttributesArray[19].DataCodewords = 696;
            m_SymbolAttributesArray[19].ErrorCodewords = 272;
            m_SymbolAttributesArray[19].RSDataCodewords = 174;
            m_SymbolAttributesArray[19].RSErrorCodewords = 68;
            m_SymbolAttributesArray[19].InterleavedBlocks = 4;
            m_SymbolAttributesArray[19].SymbolShape = 0;
            m_SymbolAttributesArray[20] = new SymbolAttributes();
            m_SymbolAttributesArray[20].SymbolRow = 104;
            m_SymbolAttributesArray[20].SymbolCol = 104;
            m_SymbolAttributesArray[20].DataRow = 24;
            m_SymbolAttributesArray[20].DataCol = 24;
            m_SymbolAttributesArray[20].MappingRow = 96;
            m_SymbolAttributesArray[20].MappingCol = 96;
            m_SymbolAttributesArray[20].DataRegionNumber = 16;
            m_SymbolAttributesArray[20].DataCodewords = 816;
            m_SymbolAttributesArray[20].ErrorCodewords = 336;
            m_SymbolAttributesArray[20].RSDataCodewords = 136;
            m_SymbolAttributesArray[20].RSErrorCodewords = 56;
            m_SymbolAttributesArray[20].InterleavedBlocks = 6;
            m_SymbolAttributesArray[20].SymbolShape = 0;
            m_SymbolAttributesArray[21] = new SymbolAttributes();
            m_SymbolAttributesArray[21].SymbolRow = 120;
            m_SymbolAttributesArray[21].SymbolCol = 120;
            m_SymbolAttributesArray[21].DataRow = 18;
            m_SymbolAttributesArray[21].DataCol = 18;
            m_SymbolAttributesArray[21].MappingRow = 108;
            m_SymbolAttributesArray[21].MappingCol = 108;
            m_SymbolAttributesArray[21].DataRegionNumber = 36;
            m_SymbolAttributesArray[21].DataCodewords = 1050;
            m_SymbolAttributesArray[21].ErrorCodewords = 408;
            m_SymbolAttributesArray[21].RSDataCodewords = 175;
            m_SymbolAttributesArray[21].RSErrorCodewords = 68;
            m_SymbolAttributesArray[21].InterleavedBlocks = 6;
            m_SymbolAttributesArray[21].SymbolShape = 0;
            m_SymbolAttributesArray[22] = new SymbolAttributes();
            m_SymbolAttributesArray[22].SymbolRow = 132;
            m_SymbolAttributesArray[22].SymbolCol = 132;
            m_SymbolAttributesArray[22].DataRow = 20;
            m_SymbolAttributesArray[22].DataCol = 20;
            m_SymbolAttributesArray[22].MappingRow = 120;
            m_SymbolAttributesArray[22].MappingCol = 120;
            m_SymbolAttributesArray[22].DataRegionNumber = 36;
            m_SymbolAttributesArray[22].DataCodewords = 1304;
            m_SymbolAttributesArray[22].ErrorCodewords = 496;
            m_SymbolAttributesArray[22].RSDataCodewords = 163;
            m_SymbolAttributesArray[22].RSErrorCodewords = 62;
            m_SymbolAttributesArray[22].InterleavedBlocks = 8;
            m_SymbolAttributesArray[22].SymbolShape = 0;
            m_SymbolAttributesArray[23] = new SymbolAttributes();
            m_SymbolAttributesArray[23].SymbolRow = 144;
            m_SymbolAttributesArray[23].SymbolCol = 144;
            m_SymbolAttributesArray[23].DataRow = 22;
            m_SymbolAttributesArray[23].DataCol = 22;
            m_SymbolAttributesArray[23].MappingRow = 132;
            m_SymbolAttributesArray[23].MappingCol = 132;
            m_SymbolAttributesArray[23].DataRegionNumber = 36;
            m_SymbolAttributesArray[23].DataCodewords = 1558;
            m_SymbolAttributesArray[23].ErrorCodewords = 620;
            m_SymbolAttributesArray[23].RSDataCodewords = 156;
            m_SymbolAttributesArray[23].RSErrorCodewords = 62;
            m_SymbolAttributesArray[23].InterleavedBlocks = 10;
            m_SymbolAttributesArray[23].SymbolShape = 0;
            // Rectangular sizes begin here. Where DataRegionNumber is 2, the two regions sit side
            // by side, so MappingCol is twice DataCol.
            m_SymbolAttributesArray[24] = new SymbolAttributes();
            m_SymbolAttributesArray[24].SymbolRow = 8;
            m_SymbolAttributesArray[24].SymbolCol = 18;
            m_SymbolAttributesArray[24].DataRow = 6;
            m_SymbolAttributesArray[24].DataCol = 16;
            m_SymbolAttributesArray[24].MappingRow = 6;
            m_SymbolAttributesArray[24].MappingCol = 16;
            m_SymbolAttributesArray[24].DataRegionNumber = 1;
            m_SymbolAttributesArray[24].DataCodewords = 5;
            m_SymbolAttributesArray[24].ErrorCodewords = 7;
            m_SymbolAttributesArray[24].RSDataCodewords = 5;
            m_SymbolAttributesArray[24].RSErrorCodewords = 7;
            m_SymbolAttributesArray[24].InterleavedBlocks = 1;
            m_SymbolAttributesArray[24].SymbolShape = 1;
            m_SymbolAttributesArray[25] = new SymbolAttributes();
            m_SymbolAttributesArray[25].SymbolRow = 8;
            m_SymbolAttributesArray[25].SymbolCol = 32;
            m_SymbolAttributesArray[25].DataRow = 6;
            m_SymbolAttributesArray[25].DataCol = 14;
            m_SymbolAttributesArray[25].MappingRow = 6;
            m_SymbolAttributesArray[25].MappingCol = 28;
            m_SymbolAttributesArray[25].DataRegionNumber = 2;
            m_SymbolAttributesArray[25].DataCodewords = 10;
            m_SymbolAttributesArray[25].ErrorCodewords = 11;
            m_SymbolAttributesArray[25].RSDataCodewords = 10;
            m_SymbolAttributesArray[25].RSErrorCodewords = 11;
            m_SymbolAttributesArray[25].InterleavedBlocks = 1;
            m_SymbolAttributesArray[25].SymbolShape = 1;
            m_SymbolAttributesArray[26] = new SymbolAttributes();
            m_SymbolAttributesArray[26].SymbolRow = 12;
            m_SymbolAttributesArray[26].SymbolCol = 26;
            m_SymbolAttributesArray[26].DataRow = 10;
            m_SymbolAttributesArray[26].DataCol = 24;
            m_SymbolAttributesArray[26].MappingRow = 10;
            m_SymbolAttributesArray[26].MappingCol = 24;
            m_SymbolAttributesArray[26].DataRegionNumber = 1;
            m_SymbolAttributesArray[26].DataCodewords = 16;
            m_SymbolAttributesArray[26].ErrorCodewords = 14;
            m_SymbolAttributesArray[26].RSDataCodewords = 16;
            m_SymbolAttributesArray[26].RSErrorCodewords = 14;
            m_SymbolAttributesArray[26].InterleavedBlocks = 1;
            m_SymbolAttributesArray[26].SymbolShape = 1;
            m_SymbolAttributesArray[27] = new SymbolAttributes();
            m_SymbolAttributesArray[27].SymbolRow = 12;
            m_SymbolAttributesArray[27].SymbolCol = 36;
            m_SymbolAttributesArray[27].DataRow = 10;
            m_SymbolAttributesArray[27].DataCol = 16;
            m_SymbolAttributesArray[27].MappingRow = 10;
            m_SymbolAttributesArray[27].MappingCol = 32;
            m_SymbolAttributesArray[27].DataRegionNumber = 2;
            m_SymbolAttributesArray[27].DataCodewords = 22;
            m_SymbolAttributesArray[27].ErrorCodewords = 18;
            m_SymbolAttributesArray[27].RSDataCodewords = 22;
            m_SymbolAttributesArray[27].RSErrorCodewords = 18;
            m_SymbolAttributesArray[27].InterleavedBlocks = 1;
            m_SymbolAttributesArray[27].SymbolShape = 1;
            m_SymbolAttributesArray[28] = new SymbolAttributes();
            m_SymbolAttributesArray[28].SymbolRow = 16;
            m_SymbolAttributesArray[28].SymbolCol = 36;
            m_SymbolAttributesArray[28].DataRow = 14;
            m_SymbolAttributesArray[28].DataCol = 16;
            m_SymbolAttributesArray[28].MappingRow = 14;
            m_SymbolAttributesArray[28].MappingCol = 32;
            m_SymbolAttributesArray[28].DataRegionNumber = 2;
            m_SymbolAttributesArray[28].DataCodewords = 32;
            m_SymbolAttributesArray[28].ErrorCodewords = 24;
            m_SymbolAttributesArray[28].RSDataCodewords = 32;
            m_SymbolAttributesArray[28].RSErrorCodewords = 24;
            m_SymbolAttributesArray[28].InterleavedBlocks = 1;
            m_SymbolAttributesArray[28].SymbolShape = 1;
            m_SymbolAttributesArray[29] = new SymbolAttributes();
            m_SymbolAttributesArray[29].SymbolRow = 16;
            m_SymbolAttributesArray[29].SymbolCol = 48;
            m_SymbolAttributesArray[29].DataRow = 14;
            m_SymbolAttributesArray[29].DataCol = 22;
            m_SymbolAttributesArray[29].MappingRow = 14;
            m_SymbolAttributesArray[29].MappingCol = 44;
            m_SymbolAttributesArray[29].DataRegionNumber = 2;
            m_SymbolAttributesArray[29].DataCodewords = 49;
            m_SymbolAttributesArray[29].ErrorCodewords = 28;
            m_SymbolAttributesArray[29].RSDataCodewords = 49;
            m_SymbolAttributesArray[29].RSErrorCodewords = 28;
            m_SymbolAttributesArray[29].InterleavedBlocks = 1;
            m_SymbolAttributesArray[29].SymbolShape = 1;
        }

        /// <summary>
        /// Appends one data region, with its border, to m_returnStringArr. Region (drX, drY) covers
        /// grid rows from DataRow * drX and columns from DataCol * drY. Output row drX * 2 + x
        /// holds grid row x - 1, because each earlier band adds two border rows. For example, with
        /// DataRow 14, band 0 uses rows 0-15 and band 1 uses rows 16-31.
        /// </summary>
        private void DrawBarPattern(int drX, int drY)
        {
            SymbolAttributes symbolAttributes = m_SymbolAttributesArray[m_index];
            int dataRow = symbolAttributes.DataRow;
            int dataCol = symbolAttributes.DataCol;

            int startXCoordinate = dataRow * drX;
            int startYCoordinate = dataCol * drY;
            int endXCoordinate = (drX + 1) * dataRow;
            int endYCoordinate = (drY + 1) * dataCol;

            for (int x = startXCoordinate; x < endXCoordinate; x++)
            {
                // Before the region's first data row, writes its top border: a leading '1', then
                // '0' and '1' alternating by column parity, then a closing '0'.
                if (x == startXCoordinate)
                {
                    for (int y = startYCoordinate; y < endYCoordinate; y++)
                    {
                        if (y == startYCoordinate)
                            m_returnStringArr[drX * 2 + x] += "1";
                        if (y % 2 == 0)
                            m_returnStringArr[drX * 2 + x] += "0";
                        else
                            m_returnStringArr[drX * 2 + x] += "1";
                        if (y == endYCoordinate - 1)
                            m_returnStringArr[drX * 2 + x] += "0";
                    }
                }
                // Each data row is a leading '1', the region's cells from xarray, and a right-edge
                // module that is '1' on even grid rows and '0' on odd ones.
                for (int y = startYCoordinate; y < endYCoordinate; y++)
                {
                    if (y == startYCoordinate)
                        m_returnStringArr[drX * 2 + x + 1] += "1";
                    int val = xarray[ncol * x + y];
                    if (val != 9 && val != 0)
                        m_returnStringArr[drX * 2 + x + 1] += "1";
                    else
                        m_returnStringArr[drX * 2 + x + 1] += "0";
                    if (y == endYCoordinate - 1)
                    {
                        if (x % 2 == 0)
                            m_returnStringArr[drX * 2 + x + 1] += "1";
                        else
                            m_returnStringArr[drX * 2 + x + 1] += "0";
                    }
                }
                // After the last data row, writes the bottom border: DataCol + 2 characters, all
                // '1'.
                if (x == endXCoordinate - 1)
                {
                    for (int y = startYCoordinate; y < endYCoordinate; y++)
                    {
                        if (y == startYCoordinate)
                            m_returnStringArr[drX * 2 + x + 2] += "1";
                        m_returnStringArr[drX * 2 + x + 2] += "1";
                        if (y == endYCoordinate - 1)
                            m_returnStringArr[drX * 2 + x + 2] += "1";
                    }
                }
            }
        }

        /// <summary>
        /// Reports the overflow flag as 1 or 0.
        /// </summary>
        private int LengthExceeded()
        {
            return (m_lengthExceeded == 1) ? 1 : 0;
        }

        /// <summary>
        /// Has an empty body, so every call to it leaves the codeword strings as they were.
        /// </summary>
        private void dumpWords(string input)
        {
        }

        /// <summary>
        /// Returns the data codewords of one interleaved block. Block b of a size with B blocks
        /// takes indexes b, b + B, b + 2B and so on, and the hard-coded upper bounds give each
        /// block RSDataCodewords entries. Sizes with a single block get the whole string back. The
        /// input must already hold the full padded DataCodewords, or Substring throws.
        /// </summary>
        private string getInterleave(string dataInput, int block, int index)
        {
            string temp = "";
            SymbolAttributes symbolAttribute = m_SymbolAttributesArray[index];
            int symbolRow = symbolAttribute.SymbolRow;

            // For example, on 52 by 52, block 0 takes the even indexes 0 to 202 and block 1 the
            // odd indexes 1 to 203, 102 codewords each.
            if (symbolRow == 52 && symbolAttribute.SymbolCol == 52)
            {
                if (block == 0)
                {
                    for (int i = 0; i <= 202; i += 2)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 1)
                {
                    for (int i = 1; i <= 203; i += 2)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
            }
            else if (symbolRow == 64 && symbolAttribute.SymbolCol == 64)
            {
                if (block == 0)
                {
                    for (int i = 0; i <= 278; i += 2)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 1)
                {
                    for (int i = 1; i <= 279; i += 2)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
            }
            else if (symbolRow == 72 && symbolAttribute.SymbolCol == 72)
            {
                if (block == 0)
                {
                    for (int i = 0; i <= 364; i += 4)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 1)
                {
                    for (int i = 1; i <= 365; i += 4)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 2)
                {
                    for (int i = 2; i <= 366; i += 4)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 3)
                {
                    for (int i = 3; i <= 367; i += 4)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
            }
            else if (symbolRow == 80 && symbolAttribute.SymbolCol == 80)
            {
                if (block == 0)
                {
                    for (int i = 0; i <= 452; i += 4)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 1)
                {
                    for (int i = 1; i <= 453; i += 4)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 2)
                {
                    for (int i = 2; i <= 454; i += 4)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 3)
                {
                    for (int i = 3; i <= 455; i += 4)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
            }
            else if (symbolRow == 88 && symbolAttribute.SymbolCol == 88)
            {
                if (block == 0)
                {
                    for (int i = 0; i <= 572; i += 4)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 1)
                {
                    for (int i = 1; i <= 573; i += 4)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 2)
                {
                    for (int i = 2; i <= 574; i += 4)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 3)
                {
                    for (int i = 3; i <= 575; i += 4)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
            }
            else if (symbolRow == 96 && symbolAttribute.SymbolCol == 96)
            {
                if (block == 0)
                {
                    for (int i = 0; i <= 692; i += 4)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 1)
                {
                    for (int i = 1; i <= 693; i += 4)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 2)
                {
                    for (int i = 2; i <= 694; i += 4)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 3)
                {
                    for (int i = 3; i <= 695; i += 4)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
            }
            else if (symbolRow == 104 && symbolAttribute.SymbolCol == 104)
            {
                if (block == 0)
                {
                    for (int i = 0; i <= 810; i += 6)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 1)
                {
                    for (int i = 1; i <= 811; i += 6)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 2)
                {
                    for (int i = 2; i <= 812; i += 6)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 3)
                {
                    for (int i = 3; i <= 813; i += 6)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 4)
                {
                    for (int i = 4; i <= 814; i += 6)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 5)
                {
                    for (int i = 5; i <= 815; i += 6)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
            }
            else if (symbolRow == 120 && symbolAttribute.SymbolCol == 120)
            {
                if (block == 0)
                {
                    for (int i = 0; i <= 1044; i += 6)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 1)
                {
                    for (int i = 1; i <= 1045; i += 6)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 2)
                {
                    for (int i = 2; i <= 1046; i += 6)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 3)
                {
                    for (int i = 3; i <= 1047; i += 6)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 4)
                {
                    for (int i = 4; i <= 1048; i += 6)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 5)
                {
                    for (int i = 5; i <= 1049; i += 6)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
            }
            else if (symbolRow == 132 && symbolAttribute.SymbolCol == 132)
            {
                if (block == 0)
                {
                    for (int i = 0; i <= 1296; i += 8)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 1)
                {
                    for (int i = 1; i <= 1297; i += 8)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 2)
                {
                    for (int i = 2; i <= 1298; i += 8)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 3)
                {
                    for (int i = 3; i <= 1299; i += 8)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 4)
                {
                    for (int i = 4; i <= 1300; i += 8)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 5)
                {
                    for (int i = 5; i <= 1301; i += 8)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 6)
                {
                    for (int i = 6; i <= 1302; i += 8)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 7)
                {
                    for (int i = 7; i <= 1303; i += 8)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
            }
            else if (symbolRow == 144 && symbolAttribute.SymbolCol == 144)
            {
                if (block == 0)
                {
                    for (int i = 0; i <= 1550; i += 10)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 1)
                {
                    for (int i = 1; i <= 1551; i += 10)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 2)
                {
                    for (int i = 2; i <= 1552; i += 10)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 3)
                {
                    for (int i = 3; i <= 1553; i += 10)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 4)
                {
                    for (int i = 4; i <= 1554; i += 10)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 5)
                {
                    for (int i = 5; i <= 1555; i += 10)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 6)
                {
                    for (int i = 6; i <= 1556; i += 10)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 7)
                {
                    for (int i = 7; i <= 1557; i += 10)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 8)
                {
                    // Blocks 8 and 9 of the largest size stop one step earlier than the others,
                    // giving 155 codewords to match the trim passed to generateErrorCodeWords.
                    for (int i = 8; i <= 1548; i += 10)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
                else if (block == 9)
                {
                    for (int i = 9; i <= 1549; i += 10)
                        temp = temp.Insert(temp.Length, dataInput.Substring(i, 1));
                }
            }
            else
            {
                // Sizes with a single block use every data codeword as that block.
                temp = dataInput;
            }
            return temp;
        }

        /// <summary>
        /// Computes the check codewords for one block and returns them as a string of chars. A
        /// block longer than RSDataCodewords gives an empty string. When trim is 1, the block is
        /// treated as 155 data codewords, otherwise as RSDataCodewords. Missing positions stay zero
        /// because data starts zeroed.
        /// </summary>
        private string generateErrorCodeWords(string input, int index, int trim)
        {
            string returnString = "";
            int[] data = new int[255];
            int numCodeWords = input.Length;
            int totalAllowedCodeWords = m_SymbolAttributesArray[index].RSDataCodewords;
            if (numCodeWords > totalAllowedCodeWords)
                return "";
            int numDataCodeWords = (trim == 1) ? 155 : totalAllowedCodeWords;
            // Each char's code is used as the codeword value 0-255. Positions past the input keep
            // their initial zero.
            for (int i = 0; i < numCodeWords; i++)
                data[i] = input[i];
            // After calcRS, the check codewords sit directly after the data, at indexes
            // numDataCodeWords to numDataCodeWords + RSErrorCodewords - 1.
            calcRS(data, numDataCodeWords, m_SymbolAttributesArray[index].RSErrorCodewords);
            // start marks the end of the check codewords. The loop copies exactly RSErrorCodewords
            // values, which is never zero for a size in the table.
            int start = m_SymbolAttributesArray[index].RSErrorCodewords + numDataCodeWords;
            int loop = numDataCodeWords;
            if (numDataCodeWords < start)
            {
                do
                {
                    returnString = returnString.Insert(returnString.Length, Convert.ToString((char)data[loop]));
                    loop++;
                } while (loop < start);
            }
            return returnString;
        }

        /// <summary>
        /// Long division of the data by the chosen coefficient array over GF(256), written as a
        /// shift register stored right after the data in the same array. For each data codeword,
        /// the feedback is that codeword XOR the first register cell. Every cell shifts down by one
        /// and adds the feedback times its coefficient. The last cell is fed from the feedback
        /// alone.
        /// </summary>
        private void calcRS(int[] data, int numDataCodeWords, int numErrorCodeWords)
        {
            setpolynomial(numErrorCodeWords);
            // Clears the register area so that leftover values from the input cannot enter the
            // remainder.
            for (int k = numDataCodeWords; k < numErrorCodeWords + numDataCodeWords; k++)
                data[k] = 0;
            for (int l = 0; l < numDataCodeWords; l++)
            {
                // data[numDataCodeWords] is the front of the register. XOR is addition in this
                // field, which gfadd also expresses.
                int feedback = data[l] ^ data[numDataCodeWords];
                for (int j1 = 0; j1 < numErrorCodeWords; j1++)
                    data[numDataCodeWords + j1] = mult(feedback, p[j1]) ^ data[numDataCodeWords + j1 + 1];
                // The cell just past the register is never written and stays zero, so the last
                // cell takes only feedback times the last coefficient.
                data[numErrorCodeWords + numDataCodeWords - 1] = mult(feedback, p[numErrorCodeWords - 1]);
            }
        }

        /// <summary>
        /// Chooses p by check-codeword count. The size table uses 5, 7, 10, 11, 12, 14, 18, 20, 24,
        /// 28, 36, 42, 48, 56, 62 and 68; every count except 68 has its own branch, and 68 falls
        /// through to the default set on the first line.
        /// </summary>
        private void setpolynomial(int i)
        {
            p = p68;
            if (i == 5) p = p5;
            else if (i == 7) p = p7;
            else if (i == 10) p = p10;
            else if (i == 11) p = p11;
            else if (i == 12) p = p12;
            else if (i == 14) p = p14;
            else if (i == 18) p = p18;
            else if (i == 20) p = p20;
            else if (i == 24) p = p24;
            else if (i == 28) p = p28;
            else if (i == 36) p = p36;
            else if (i == 42) p = p42;
            else if (i == 48) p = p48;
            else if (i == 56) p = p56;
            else if (i == 62) p = p62;
        }

        /// <summary>
        /// Addition in GF(256) is bitwise XOR, so a value added to itself gives 0.
        /// </summary>
        private int gfadd(int i, int j)
        {
            return i ^ j;
        }

        /// <summary>
        /// Reduces i modulo 255 by folding: subtract 255, then add the high byte to the low byte,
        /// and repeat while the result is 255 or more. For example, 300 becomes 45 after one fold.
        /// The value 100 becomes -155, whose low byte 101 plus high part -1 gives 100. The value
        /// 510 ends at 0.
        /// </summary>
        private int mod(int i)
        {
            i -= 255;
            i = (i & 255) + (i >> 8);
            if (i >= 255)
            {
                do
                {
                    i -= 255;
                    i = (i & 255) + (i >> 8);
                }
                while (i >= 255);
            }
            return i;
        }

        /// <summary>
        /// Multiplies two field elements by adding their logs and reading gfi at the sum. Zero has
        /// no log, so a zero factor returns 0 before any lookup.
        /// </summary>
        private int mult(int i, int j)
        {
            if (i == 0 || j == 0) return 0;
            int l = gflog[i] + gflog[j];
            // A single subtraction is enough because each log is below 255. For example, logs of
            // 200 and 100 sum to 300, which becomes index 45.
            if (l >= N) l -= N;
            return gfi[l];
        }

        /// <summary>
        /// Compacts the message into data codewords, one char per codeword, and leaves m_index on
        /// the smallest size that holds them. currentMode selects the run: 0 ASCII, 1 C40, 2 Text,
        /// 3 X12, 4 EDIFACT, 5 Base 256. The triplet and EDIFACT modes buffer characters in input1
        /// and hand them to their encoder at group boundaries or at the end. A returned value of 2
        /// tells the main loop to drop back to ASCII. lencodewords tracks the codeword count and
        /// drives the size and padding.
        /// </summary>
        private string MinimumSymbolEncoding(string input)
        {
            int counter = 0;
            string input1 = "";
            int currentMode = 0;
            int c40Switches = 0;
            int numC40ScannedOver = 0;
            int numTextScannedOver = 0;
            int numX12ScannedOver = 0;
            int numEDFScannedOver = 0;
            string outputString;
            int numCharactersScanned = 0;
            int lencodewords = 0;
            int textSwitches = 0;
            int x12Switches = 0;
            int edfSwitches = 0;
            int justSwitched;
            int symbolsLeft;
            int end;
            // Index of the Base 256 length placeholder in outputString, filled in by SetupLength
            // when the run ends.
            int lengthPointer = 0;
            // Input position at which a run was abandoned. Case 0 does not start a new run at that
            // position, so the character that ended the run is written in ASCII instead of
            // reopening the run immediately.
            int leftRunAt = -1;
            outputString = "";
            justSwitched = 0;

            // Cases 1 to 4 each write one fixed codeword before any data, and each counts toward
            // lencodewords like any other codeword.
            switch (m_prefix)
            {
                case 1:
                    outputString = outputString.Insert(outputString.Length, Convert.ToString('è'));
                    incrementLenCodewords(ref lencodewords, 1);
                    break;

                case 2:
                    outputString = outputString.Insert(outputString.Length, Convert.ToString('ì'));
                    incrementLenCodewords(ref lencodewords, 1);
                    break;

                case 3:
                    outputString = outputString.Insert(outputString.Length, Convert.ToString('í'));
                    incrementLenCodewords(ref lencodewords, 1);
                    break;

                case 4:
                    outputString = outputString.Insert(outputString.Length, Convert.ToString('ê'));
                    incrementLenCodewords(ref lencodewords, 1);
                    break;

                default:
                    break;
            }

            // Modes that decide to switch step counter back by one, so that the same character is
            // read again in the new mode on the next iteration.
            for (; counter < input.Length; counter++)
            {
                switch (currentMode)
                {
                    // ASCII mode: a pair of digits becomes one codeword, otherwise the look-ahead
                    // may start another run, otherwise the character is written directly.
                    case 0:
                        // Both characters must be digits 48-57. For example, "07" becomes 7 + 130
                        // = 137, and counter skips past the second digit.
                        if (counter < input.Length - 1 && input[counter] <= 57 && input[counter] >= 48 && input[counter + 1] <= 57 && input[counter + 1] >= 48)
                        {
                            input1 = "";
                            input1 = input1.Insert(input1.Length, input.Substring(counter, 1));
                            input1 = input1.Insert(input1.Length, input.Substring(counter + 1, 1));
                            outputString = outputString.Insert(outputString.Length, EncodeAsciiNumber(input1));
                            counter++;
                            incrementLenCodewords(ref lencodewords, 1);
                        }
                        else
                        {
                            // The look-ahead begins at the current character and, as a side
                            // effect, sets numCharactersScanned, which the new run later uses as
                            // its flush length.
                            int minEncodingMode = GetMinimumEncodingMode(counter, input, 0, ref numCharactersScanned);
                            // A new run needs a non-ASCII verdict at a position other than the one
                            // where the last run was abandoned. justSwitched makes the new mode
                            // write its latch first.
                            if (0 != minEncodingMode && counter != leftRunAt)
                            {
                                currentMode = minEncodingMode;
                                input1 = "";
                                counter--;
                                justSwitched = 1;
                            }
                            else if (input[counter] > 127)
                            {
                                // A character above 127 takes two codewords: a fixed prefix, then
                                // its value minus 127. For example, 200 becomes the prefix
                                // followed by 73.
                                outputString = outputString.Insert(outputString.Length, Convert.ToString('ë'));
                                outputString = outputString.Insert(outputString.Length, Convert.ToString((char)(input[counter] - 128 + 1)));
                                incrementLenCodewords(ref lencodewords, 2);
                            }
                            else
                            {
                                // Other characters are written as their value plus one; for
                                // example, 'A' (65) becomes 66.
                                outputString = outputString.Insert(outputString.Length, Convert.ToString((char)(input[counter] + 1)));
                                incrementLenCodewords(ref lencodewords, 1);
                            }
                        }
                        break;

                    // C40 run. After the latch, characters gather in input1 until their C40 values
                    // fill a triplet. The look-ahead runs again only at triplet boundaries, which
                    // c40Switches marks.
                    case 1:
                        // m_latchAt records where the latch goes, so that an encoder closing an
                        // empty run can have it removed. The character is then processed in this
                        // same iteration.
                        if (justSwitched == 1)
                        {
                            m_latchAt = outputString.Length;
                            outputString = outputString.Insert(outputString.Length, Convert.ToString('æ'));
                            incrementLenCodewords(ref lencodewords, 1);
                            justSwitched = 0;
                        }
                        else if (c40Switches == 1)
                        {
                            // At a triplet boundary, a different verdict closes the run with the
                            // unlatch codeword and re-reads the character in the new mode.
                            int minEncodingMode = GetMinimumEncodingMode(counter, input, 1, ref numCharactersScanned);
                            if (1 != minEncodingMode)
                            {
                                currentMode = minEncodingMode;
                                outputString = outputString.Insert(outputString.Length, Convert.ToString('þ'));
                                incrementLenCodewords(ref lencodewords, 1);
                                justSwitched = 1;
                                counter--;
                                break;
                            }
                        }
                        // C40 cannot hold characters above 127. The buffered part is closed as
                        // ASCII, the run is marked as abandoned here, and the character is read
                        // again in ASCII mode.
                        if (input[counter] > 127)
                        {
                            outputString = InsertString(outputString, encodeC40(input1, 2, ref lencodewords, outputString, ref currentMode));
                            numC40ScannedOver = 0;
                            input1 = "";
                            leftRunAt = counter--;
                            break;
                        }
                        // Basic-set characters take one C40 value; everything else takes two, a
                        // shift and a value. The count decides when a triplet is full.
                        if (GetC40BasicSet(input[counter]) != -1)
                        {
                            numC40ScannedOver++;
                            input1 = input1.Insert(input1.Length, input.Substring(counter, 1));
                        }
                        else
                        {
                            numC40ScannedOver += 2;
                            input1 = input1.Insert(input1.Length, input.Substring(counter, 1));
                        }
                        // A complete triplet in the middle of the input is emitted as packed
                        // codewords. When it is also the last character, mode 3 adds the unlatch
                        // and resizes.
                        if (numC40ScannedOver % 3 == 0 && numC40ScannedOver != 0)
                        {
                            if (counter + 1 != input.Length)
                            {
                                outputString = InsertString(outputString, encodeC40(input1, 0, ref lencodewords, outputString, ref currentMode));
                                numC40ScannedOver = 0;
                                c40Switches = 1;
                                input1 = "";
                            }
                            else
                            {
                                outputString = InsertString(outputString, encodeC40(input1, 3, ref lencodewords, outputString, ref currentMode));
                                numC40ScannedOver = 0;
                                c40Switches = 1;
                                input1 = "";
                            }
                        }
                        else if (counter + 1 == input.Length)
                        {
                            // Input ends partway through a triplet: mode 1 fits the leftover into
                            // the remaining space or writes it out in ASCII.
                            outputString = InsertString(outputString, encodeC40(input1, 1, ref lencodewords, outputString, ref currentMode));
                            numC40ScannedOver = 0;
                            c40Switches = 1;
                            input1 = "";
                        }
                        else if (input1.Length >= numCharactersScanned)
                        {
                            // The run has buffered as many characters as the look-ahead covered
                            // without closing a triplet. The buffer is written in ASCII and
                            // encodeC40 sets currentMode back to 0.
                            outputString = InsertString(outputString, encodeC40(input1, 2, ref lencodewords, outputString, ref currentMode));
                            numC40ScannedOver = 0;
                            c40Switches = 1;
                            input1 = "";
                        }
                        else
                        {
                            // Mid-triplet: the next character must not re-run the look-ahead.
                            c40Switches = 0;
                        }
                        break;

                    // Text run, following the same steps as C40. The difference is the character
                    // sets: the Text basic set has lowercase letters where C40 has uppercase.
                    case 2:
                        if (justSwitched == 1)
                        {
                            m_latchAt = outputString.Length;
                            outputString = outputString.Insert(outputString.Length, Convert.ToString('ï'));
                            incrementLenCodewords(ref lencodewords, 1);
                            justSwitched = 0;
                        }
                        else if (textSwitches == 1)
                        {
                            int minEncodingMode = GetMinimumEncodingMode(counter, input, 2, ref numCharactersScanned);
                            if (2 != minEncodingMode)
                            {
                                currentMode = minEncodingMode;
                                outputString = outputString.Insert(outputString.Length, Convert.ToString('þ'));
                                incrementLenCodewords(ref lencodewords, 1);
                                justSwitched = 1;
                                counter--;
                                break;
                            }
                        }
                        if (input[counter] > 127)
                        {
                            outputString = InsertString(outputString, encodeText(input1, 2, ref lencodewords, outputString, ref currentMode));
                            numTextScannedOver = 0;
                            input1 = "";
                            leftRunAt = counter--;
                            break;
                        }
                        if (GetTextBasicSet(input[counter]) != -1)
                        {
                            numTextScannedOver++;
                            input1 = input1.Insert(input1.Length, input.Substring(counter, 1));
                        }
                        else
                        {
                            numTextScannedOver += 2;
                            input1 = input1.Insert(input1.Length, input.Substring(counter, 1));
                        }
                        if (numTextScannedOver % 3 == 0 && numTextScannedOver != 0)
                        {
                            if (counter + 1 != input.Length)
                            {
                                outputString = InsertString(outputString, encodeText(input1, 0, ref lencodewords, outputString, ref currentMode));
                                numTextScannedOver = 0;
                                textSwitches = 1;
                                input1 = "";
                            }
                            else
                            {
                                outputString = InsertString(outputString, encodeText(input1, 3, ref lencodewords, outputString, ref currentMode));
                                numTextScannedOver = 0;
                                textSwitches = 1;
                                input1 = "";
                            }
                        }
                        else if (counter + 1 == input.Length)
                        {
                            outputString = InsertString(outputString, encodeText(input1, 1, ref lencodewords, outputString, ref currentMode));
                            numTextScannedOver = 0;
                            textSwitches = 1;
                            input1 = "";
                        }
                        else if (input1.Length >= numCharactersScanned)
                        {
                            outputString = InsertString(outputString, encodeText(input1, 2, ref lencodewords, outputString, ref currentMode));
                            numTextScannedOver = 0;
                            textSwitches = 1;
                            input1 = "";
                        }
                        else
                        {
                            textSwitches = 0;
                        }
                        break;

                    // X12 run. Every allowed character takes exactly one value, so there is no
                    // shift counting. A character outside the X12 set ends the run at once.
                    case 3:
                        if (justSwitched == 1)
                        {
                            m_latchAt = outputString.Length;
                            outputString = outputString.Insert(outputString.Length, Convert.ToString('î'));
                            incrementLenCodewords(ref lencodewords, 1);
                            justSwitched = 0;
                        }
                        else if (x12Switches == 1)
                        {
                            int minEncodingMode = GetMinimumEncodingMode(counter, input, 3, ref numCharactersScanned);
                            if (3 != minEncodingMode)
                            {
                                currentMode = minEncodingMode;
                                outputString = outputString.Insert(outputString.Length, Convert.ToString('þ'));
                                incrementLenCodewords(ref lencodewords, 1);
                                justSwitched = 1;
                                counter--;
                                break;
                            }
                        }
                        if (GetX12Value(input[counter]) != -1)
                        {
                            numX12ScannedOver++;
                            input1 = input1.Insert(input1.Length, input.Substring(counter, 1));
                        }
                        else
                        {
                            // The buffer is written in ASCII and the run is marked as abandoned
                            // here, so the rejected character is next read in ASCII mode.
                            outputString = InsertString(outputString, encodeX12(input1, 2, ref lencodewords, outputString, ref currentMode));
                            numX12ScannedOver = 0;
                            input1 = "";
                            leftRunAt = counter--;
                            break;
                        }
                        // An X12 triplet is complete after every third buffered character.
                        if (numX12ScannedOver % 3 == 0 && numX12ScannedOver != 0)
                        {
                            if (counter + 1 != input.Length)
                            {
                                outputString = InsertString(outputString, encodeX12(input1, 0, ref lencodewords, outputString, ref currentMode));
                                numX12ScannedOver = 0;
                                x12Switches = 1;
                                input1 = "";
                            }
                            else
                            {
                                outputString = InsertString(outputString, encodeX12(input1, 3, ref lencodewords, outputString, ref currentMode));
                                numX12ScannedOver = 0;
                                x12Switches = 1;
                                input1 = "";
                            }
                        }
                        else if (counter + 1 == input.Length)
                        {
                            outputString = InsertString(outputString, encodeX12(input1, 1, ref lencodewords, outputString, ref currentMode));
                            numX12ScannedOver = 0;
                            x12Switches = 1;
                            input1 = "";
                        }
                        else if (input1.Length >= numCharactersScanned)
                        {
                            outputString = InsertString(outputString, encodeX12(input1, 2, ref lencodewords, outputString, ref currentMode));
                            numX12ScannedOver = 0;
                            x12Switches = 1;
                            input1 = "";
                        }
                        else
                        {
                            x12Switches = 0;
                        }
                        break;

                    // EDIFACT run. Four characters pack into three codewords; the look-ahead runs
                    // again only after a full group of four.
                    case 4:
                        if (justSwitched == 1)
                        {
                            m_latchAt = outputString.Length;
                            outputString = outputString.Insert(outputString.Length, Convert.ToString('ð'));
                            incrementLenCodewords(ref lencodewords, 1);
                            justSwitched = 0;
                        }
                        else if (edfSwitches == 1)
                        {
                            int minEncodingMode = GetMinimumEncodingMode(counter, input, 4, ref numCharactersScanned);
                            if (4 != minEncodingMode)
                            {
                                currentMode = minEncodingMode;
                                // Leaving EDIFACT writes its own unlatch character and records its
                                // position in m_edfUnlatchAt, so the final size check can remove
                                // it.
                                m_edfUnlatchAt = outputString.Length;
                                outputString = outputString.Insert(outputString.Length, Convert.ToString('|'));
                                incrementLenCodewords(ref lencodewords, 1);
                                justSwitched = 1;
                                counter--;
                                break;
                            }
                        }
                        // Only characters with a six-bit form (32-94) can stay in the run; any
                        // other character closes it as ASCII.
                        if (GetEDFValue(input[counter]) != -1)
                        {
                            numEDFScannedOver++;
                            input1 = input1.Insert(input1.Length, input.Substring(counter, 1));
                        }
                        else
                        {
                            outputString = InsertString(outputString, encodeEDF(input1, 2, ref lencodewords, outputString, ref currentMode));
                            numEDFScannedOver = 0;
                            input1 = "";
                            leftRunAt = counter--;
                            break;
                        }
                        // A group of four is packed at once; when the group ends the input, mode 3
                        // also appends the unlatch.
                        if (numEDFScannedOver % 4 == 0 && numEDFScannedOver != 0)
                        {
                            if (counter + 1 != input.Length)
                            {
                                outputString = InsertString(outputString, encodeEDF(input1, 0, ref lencodewords, outputString, ref currentMode));
                                numEDFScannedOver = 0;
                                edfSwitches = 1;
                                input1 = "";
                            }
                            else
                            {
                                outputString = InsertString(outputString, encodeEDF(input1, 3, ref lencodewords, outputString, ref currentMode));
                                numEDFScannedOver = 0;
                                edfSwitches = 1;
                                input1 = "";
                            }
                        }
                        else if (counter + 1 == input.Length)
                        {
                            outputString = InsertString(outputString, encodeEDF(input1, 1, ref lencodewords, outputString, ref currentMode));
                            numEDFScannedOver = 0;
                            edfSwitches = 1;
                            input1 = "";
                        }
                        else if (input1.Length >= numCharactersScanned)
                        {
                            outputString = InsertString(outputString, encodeEDF(input1, 2, ref lencodewords, outputString, ref currentMode));
                            numEDFScannedOver = 0;
                            edfSwitches = 1;
                            input1 = "";
                        }
                        else
                        {
                            edfSwitches = 0;
                        }
                        break;

                    // Base 256 run. It opens with a latch and a one-character length placeholder.
                    // Each byte is randomized for its position, and SetupLength fills in the
                    // length when the run ends or the input runs out.
                    case 5:
                        if (justSwitched == 1)
                        {
                            outputString = outputString.Insert(outputString.Length, Convert.ToString('ç'));
                            // lengthPointer indexes the placeholder itself. The latch and
                            // placeholder count as two codewords, and a second length codeword may
                            // be added later.
                            lengthPointer = outputString.Length;
                            outputString = outputString.Insert(outputString.Length, Convert.ToString('\0'));
                            incrementLenCodewords(ref lencodewords, 2);
                            justSwitched = 0;
                        }
                        // The look-ahead runs for every byte, because Base 256 has no grouping.
                        int b256EncodingMode = GetMinimumEncodingMode(counter, input, 5, ref numCharactersScanned);
                        // The run cannot end before it holds at least one byte. At least one
                        // character must follow the placeholder, so SetupLength always sees a
                        // positive length.
                        if (5 != b256EncodingMode && outputString.Length - 1 != lengthPointer)
                        {
                            currentMode = b256EncodingMode;
                            SetupLength(lengthPointer, ref outputString, ref lencodewords);
                            justSwitched = 1;
                            counter--;
                        }
                        else if (counter + 1 == input.Length)
                        {
                            // position is the byte's 1-based place in outputString. For example,
                            // the first byte after a placeholder at index 4 is randomized for
                            // position 6.
                            outputString = InsertString(outputString, encodeB256(input.Substring(counter, 1), outputString.Length + 1));
                            incrementLenCodewords(ref lencodewords, 1);
                            SetupLength(lengthPointer, ref outputString, ref lencodewords);
                        }
                        else
                        {
                            outputString = InsertString(outputString, encodeB256(input.Substring(counter, 1), outputString.Length + 1));
                            incrementLenCodewords(ref lencodewords, 1);
                        }
                        break;

                    default:
                        break;
                }
                // An encoder asked for the latch to be removed. Removing it only after appending
                // the encoder's output keeps m_latchAt pointing at the latch.
                if (m_latchDropped)
                {
                    outputString = outputString.Remove(m_latchAt, 1);
                    m_latchDropped = false;
                }
            }

            dumpWords(outputString);

            // Picks the first size whose capacity is at least lencodewords, or the largest size if
            // none is.
            SetupGreaterEqualMatrix(lencodewords);
            // With two or fewer codewords left after EDIFACT, a reader is back in ASCII: no unlatch there.
            if (m_edfUnlatchAt >= m_SymbolAttributesArray[m_index].DataCodewords - 2)
            {
                outputString = outputString.Remove(m_edfUnlatchAt, 1);
                lencodewords--;
                SetupGreaterEqualMatrix(lencodewords);
            }
            // A negative result means the message overflowed; then no padding is added.
            symbolsLeft = GetSymbolCharactersLeft(lencodewords);
            if (symbolsLeft > 0)
            {
                incrementLenCodewords(ref lencodewords, symbolsLeft);
                end = outputString.Length;
                // The first pad codeword stays 129 as written. Each later pad at index i is
                // rewritten by StateRandomize253 for its 1-based position i + 1. For example, with
                // five codewords and capacity 8, indexes 6 and 7 become 161 and 56.
                outputString = pad(symbolsLeft, outputString);
                if (symbolsLeft > 1)
                {
                    int i = end + 1;
                    int l = outputString.Length - i;
                    if (0 < l)
                    {
                        do
                        {
                            outputString = outputString.Substring(0, i) + (char)StateRandomize253(129, i + 1) + outputString.Substring(i + 1);
                            i++;
                            l--;
                        } while (0 < l);
                    }
                }
            }
            return outputString;
        }

        /// <summary>
        /// Adds to the running codeword count and sets the overflow flag once the count passes 1558
        /// (m_squareRect 0) or 49 (any other value), the capacities of the largest square and
        /// rectangular sizes.
        /// </summary>
        private void incrementLenCodewords(ref int lencodewords, int incrementValue)
        {
            lencodewords += incrementValue;
            if (m_squareRect == 0)
            {
                if (lencodewords > 1558)
                    m_lengthExceeded = 1;
            }
            else
            {
                if (lencodewords > 49)
                    m_lengthExceeded = 1;
            }
        }

        /// <summary>
        /// Appends length copies of the pad character 129. A zero or negative length returns the
        /// input unchanged.
        /// </summary>
        private string pad(int length, string input)
        {
            if (length > 0)
            {
                int j = length;
                do
                {
                    input = input.Insert(input.Length, Convert.ToString('\u0081'));
                    j--;
                }
                while (j > 0);
            }
            return input;
        }

        /// <summary>
        /// Appends addString to inputString one character at a time; the result equals plain
        /// concatenation.
        /// </summary>
        private string InsertString(string inputString, string addString)
        {
            for (int i = 0; i < addString.Length; i++)
            {
                inputString = inputString.Insert(inputString.Length, addString.Substring(i, 1));
            }
            return inputString;
        }

        /// <summary>
        /// Randomizes a Base 256 value for its 1-based position: adds position * 149 % 255 + 1 and
        /// subtracts 256 when the sum passes 255. For example, value 10 at position 5 gives 10 +
        /// 235 + 1 = 246.
        /// </summary>
        private int StateRandomize255(int codeword, int position)
        {
            int i = codeword + position * 149 % 255 + 1;
            if (i <= 255)
                return i;
            return i - 256;
        }

        /// <summary>
        /// Randomizes a pad codeword: adds position * 149 % 253 + 1 and subtracts 254 when the sum
        /// passes 254. For example, 129 at position 7 gives 129 + 31 + 1 = 161, and at position 8
        /// gives 310 - 254 = 56.
        /// </summary>
        private int StateRandomize253(int codeword, int position)
        {
            int i = codeword + position * 149 % 253 + 1;
            if (i <= 254)
                return i;
            return i - 254;
        }

        /// <summary>
        /// Turns a two-digit string into one codeword equal to its value plus 130; for example,
        /// "12" gives 142 and "99" gives 229.
        /// </summary>
        private string EncodeAsciiNumber(string input)
        {
            return Convert.ToString((char)(int.Parse(input) + 130));
        }

        /// <summary>
        /// Estimates the codeword cost of each mode over the characters from counter onward and
        /// returns the cheapest: 0 ASCII, 1 C40, 2 Text, 3 X12, 4 EDIFACT, 5 Base 256. From the
        /// fourth character on, a mode that is ahead by a full codeword wins early. Otherwise the
        /// costs are rounded up at the end of the input and compared.
        /// </summary>
        private int GetMinimumEncodingMode(int counter, string input, int currentMode, ref int numCharactersScanned)
        {
            // Starting costs from ASCII: every other mode pays one codeword to latch, and Base 256
            // a little more, for its length codeword.
            double ascii = 0.0, c40 = 1.0, text = 1.0, x12 = 1.0, edf = 1.0, b256 = 1.25;
            // Starting costs from another mode: the current mode costs nothing to continue, and
            // every other mode first needs an unlatch.
            if (currentMode != 0)
            {
                ascii = 1.0; c40 = 2.0; text = 2.0; x12 = 2.0; edf = 2.0; b256 = 2.25;
                if (currentMode == 1)      c40 = 0.0;
                else if (currentMode == 2) text = 0.0;
                else if (currentMode == 3) x12 = 0.0;
                else if (currentMode == 4) edf = 0.0;
                else if (currentMode == 5) b256 = 0.0;
            }
            int i = counter;
            if (counter < input.Length)
            {
                int numCharsScanned = 0;
                do
                {
                    int asciiValue = input[i];
                    // The byte cast makes the test true only for digits 48-57 among characters up
                    // to 255, so a digit costs half an ASCII codeword. Any other character first
                    // rounds the cost up, so a lone digit between letters still takes a whole
                    // codeword.
                    if ((byte)(asciiValue + 208) <= 9)
                        ascii += 0.5;
                    else if (asciiValue > 127)
                        ascii = Math.Ceiling(ascii) + 2.0;
                    else
                        ascii = Math.Ceiling(ascii) + 1.0;
                    // C40, Text and X12 values cost two thirds of a codeword each. Shifted
                    // characters cost twice that, and characters above 127 cost 8/3 in C40 and
                    // Text.
                    if (GetC40BasicSet(asciiValue) != -1) c40 += 0.6666666666666666;
                    else if (asciiValue > 127) c40 += 2.6666666666666665;
                    else c40 += 1.3333333333333333;
                    if (GetTextBasicSet(asciiValue) != -1) text += 0.6666666666666666;
                    else if (asciiValue > 127) text += 2.6666666666666665;
                    else text += 1.3333333333333333;
                    if (GetX12Value(asciiValue) != -1) x12 += 0.6666666666666666;
                    else if (asciiValue > 127) x12 += 4.333333333333333;
                    else x12 += 3.3333333333333335;
                    // EDIFACT packs four characters into three codewords, so one costs 0.75.
                    // Characters outside its set are charged for leaving and re-entering the run.
                    if (GetEDFBinary(asciiValue) != "") edf += 0.75;
                    else if (asciiValue > 127) edf += 4.25;
                    else edf += 3.25;
                    // A Base 256 byte costs one codeword, except for the three values listed,
                    // which are charged 4.
                    if (asciiValue != 232 && asciiValue != 233 && asciiValue != 234) b256 += 1.0;
                    else b256 += 4.0;
                    // Records how many characters have been examined, including the current one,
                    // so the caller knows how far this verdict reaches.
                    numCharactersScanned = numCharsScanned + 1;
                    // Early decisions start on the fourth character. For example, from ASCII with
                    // seven lowercase letters, Text costs 1 + 14/3 (about 5.67) against 7 for
                    // ASCII, and Text + 1 is smaller than every other cost, so the function
                    // returns 2.
                    if (numCharsScanned >= 3)
                    {
                        // ASCII wins early if it stays within one codeword of all the others,
                        // including ties.
                        double asciiPlusOne = ascii + 1.0;
                        if (asciiPlusOne <= c40 && asciiPlusOne <= text && asciiPlusOne <= x12 && asciiPlusOne <= edf && asciiPlusOne <= b256)
                            return 0;
                        double b256PlusOne = b256 + 1.0;
                        if (b256PlusOne <= ascii) return 5;
                        if (b256PlusOne < c40 && b256PlusOne < text && b256PlusOne < x12 && b256PlusOne < edf) return 5;
                        double edfPlusOne = edf + 1.0;
                        if (edfPlusOne < c40 && edfPlusOne < text && edfPlusOne < x12 && edfPlusOne < ascii && edfPlusOne < b256) return 4;
                        double textPlusOne = text + 1.0;
                        if (textPlusOne < c40 && textPlusOne < ascii && textPlusOne < x12 && textPlusOne < edf && textPlusOne < b256) return 2;
                        double x12PlusOne = x12 + 1.0;
                        if (x12PlusOne < c40 && x12PlusOne < text && x12PlusOne < ascii && x12PlusOne < edf && x12PlusOne < b256) return 3;
                        // C40's early test compares against every cost except X12's.
                        double c40PlusOne = c40 + 1.0;
                        if (c40PlusOne < ascii && c40PlusOne < text && c40PlusOne < edf && c40PlusOne < b256)
                            return 1;
                    }
                    i++;
                    numCharsScanned++;
                }
                while (i < input.Length);
            }
            // At the end of the input, partial codewords are rounded up. For example, "ABC" from
            // ASCII costs 3 in ASCII, C40 and X12, so the tie goes to ASCII.
            ascii = Math.Ceiling(ascii);
            c40 = Math.Ceiling(c40);
            text = Math.Ceiling(text);
            x12 = Math.Ceiling(x12);
            edf = Math.Ceiling(edf);
            b256 = Math.Ceiling(b256);
            if (ascii <= c40 && ascii <= text && ascii <= x12 && ascii <= edf && ascii <= b256)
                return 0;
            if (b256 < x12 && b256 < c40 && b256 < text && b256 < edf && b256 < ascii)
                return 5;
            if (edf < x12 && edf < c40 && edf < text && edf < ascii && edf < b256)
                return 4;
            if (text < x12 && text < c40 && text < ascii && text < edf && text < b256)
                return 2;
            if (x12 < c40 && x12 < text && x12 < ascii && x12 < edf && x12 < b256)
                return 3;
            // When no mode is strictly cheapest, C40 is the answer.
            return 1;
        }

        /// <summary>
        /// C40 basic set: space gives 3, digits give 4-13 and uppercase letters give 14-39; any
        /// other character returns -1, which means it needs a shift.
        /// </summary>
        private int GetC40BasicSet(int asciiValue)
        {
            if (asciiValue == 32) return 3;
            if (asciiValue >= 48 && asciiValue <= 57) return asciiValue - 44;
            if (asciiValue >= 65 && asciiValue <= 90) return asciiValue - 51;
            return -1;
        }

        /// <summary>
        /// Shift 1 set: control characters 0-31 keep their own value.
        /// </summary>
        private int GetC40Shift1Set(int asciiValue)
        {
            if (asciiValue >= 0 && asciiValue <= 31) return asciiValue;
            return -1;
        }

        /// <summary>
        /// Shift 2 set: the punctuation ranges 33-47, 58-64 and 91-95 map to 0-14, 15-21 and 22-26.
        /// </summary>
        private int GetC40Shift2Set(int asciiValue)
        {
            if (asciiValue >= 33 && asciiValue <= 47) return asciiValue - 33;
            if (asciiValue >= 58 && asciiValue <= 64) return asciiValue - 43;
            if (asciiValue >= 91 && asciiValue <= 95) return asciiValue - 69;
            return -1;
        }

        /// <summary>
        /// Shift 3 set: 96-127 map to 0-31.
        /// </summary>
        private int GetC40Shift3Set(int asciiValue)
        {
            if (asciiValue >= 96 && asciiValue <= 127) return asciiValue - 96;
            return -1;
        }

        /// <summary>
        /// Value within whichever C40 set holds the character, without the shift itself; -1 for
        /// characters above 127.
        /// </summary>
        private int GetC40Value(int asciiValue)
        {
            if (asciiValue == 32) return 3;
            if (asciiValue >= 48 && asciiValue <= 57) return GetC40BasicSet(asciiValue);
            if (asciiValue >= 65 && asciiValue <= 90) return GetC40BasicSet(asciiValue);
            if (asciiValue >= 0 && asciiValue <= 31) return asciiValue;
            if (asciiValue >= 33 && asciiValue <= 47) return GetC40Shift2Set(asciiValue);
            if (asciiValue >= 58 && asciiValue <= 64) return GetC40Shift2Set(asciiValue);
            if (asciiValue >= 91 && asciiValue <= 95) return GetC40Shift2Set(asciiValue);
            if (asciiValue >= 96 && asciiValue <= 127) return asciiValue - 96;
            return -1;
        }

        /// <summary>
        /// Text basic set: space 3, digits 4-13 and lowercase letters 14-39.
        /// </summary>
        private int GetTextBasicSet(int asciiValue)
        {
            if (asciiValue == 32) return 3;
            if (asciiValue >= 48 && asciiValue <= 57) return asciiValue - 44;
            if (asciiValue >= 97 && asciiValue <= 122) return asciiValue - 83;
            return -1;
        }

        private int GetTextShift1Set(int asciiValue)
        {
            if (asciiValue >= 0 && asciiValue <= 31) return asciiValue;
            return -1;
        }

        private int GetTextShift2Set(int asciiValue)
        {
            if (asciiValue >= 33 && asciiValue <= 47) return asciiValue - 33;
            if (asciiValue >= 58 && asciiValue <= 64) return asciiValue - 43;
            if (asciiValue >= 91 && asciiValue <= 95) return asciiValue - 69;
            return -1;
        }

        /// <summary>
        /// Text shift 3 set: '`' gives 0, uppercase letters give 1-26 and 123-127 give 27-31.
        /// </summary>
        private int GetTextShift3Set(int asciiValue)
        {
            if (asciiValue == 96) return 0;
            if (asciiValue >= 65 && asciiValue <= 90) return asciiValue - 64;
            if (asciiValue >= 123 && asciiValue <= 127) return asciiValue - 96;
            return -1;
        }

        /// <summary>
        /// Value within whichever Text set holds the character, without the shift itself; -1 for
        /// characters above 127.
        /// </summary>
        private int GetTextValue(int asciiValue)
        {
            if (asciiValue == 32) return 3;
            if (asciiValue >= 48 && asciiValue <= 57) return GetTextBasicSet(asciiValue);
            if (asciiValue >= 97 && asciiValue <= 122) return GetTextBasicSet(asciiValue);
            if (asciiValue >= 0 && asciiValue <= 31) return asciiValue;
            if (asciiValue >= 33 && asciiValue <= 47) return GetTextShift2Set(asciiValue);
            if (asciiValue >= 58 && asciiValue <= 64) return GetTextShift2Set(asciiValue);
            if (asciiValue >= 91 && asciiValue <= 95) return GetTextShift2Set(asciiValue);
            if (asciiValue == 96) return GetTextShift3Set(96);
            if (asciiValue >= 65 && asciiValue <= 90) return GetTextShift3Set(asciiValue);
            if (asciiValue >= 123 && asciiValue <= 127) return GetTextShift3Set(asciiValue);
            return -1;
        }

        /// <summary>
        /// X12 set: carriage return 0, '*' 1, '&gt;' 2, space 3, digits 4-13 and uppercase letters
        /// 14-39; anything else returns -1 and ends an X12 run.
        /// </summary>
        private int GetX12Value(int asciiValue)
        {
            if (asciiValue == 13) return 0;
            if (asciiValue == 42) return 1;
            if (asciiValue == 62) return 2;
            if (asciiValue == 32) return 3;
            if (asciiValue >= 48 && asciiValue <= 57) return asciiValue - 44;
            if (asciiValue >= 65 && asciiValue <= 90) return asciiValue - 51;
            return -1;
        }

        /// <summary>
        /// Returns 1 when the character has a six-bit EDIFACT form and -1 otherwise.
        /// </summary>
        private int GetEDFValue(int asciiValue)
        {
            string EDFCharacter = GetEDFBinary(asciiValue);
            int returnValue = -1;
            if (!EDFCharacter.Equals(""))
                returnValue = 1;
            return returnValue;
        }

        /// <summary>
        /// Six-bit form as a string of '0' and '1': the low six bits of each character from 32 to
        /// 94, so '@' (64) is "000000" and '?' (63) is "111111". Other characters give an empty
        /// string.
        /// </summary>
        private string GetEDFBinary(int asciiValue)
        {
            string returnValue = "";
            switch (asciiValue)
            {
                case 64: returnValue = "000000"; break;
                case 65: returnValue = "000001"; break;
                case 66: returnValue = "000010"; break;
                case 67: returnValue = "000011"; break;
                case 68: returnValue = "000100"; break;
                case 69: returnValue = "000101"; break;
                case 70: returnValue = "000110"; break;
                case 71: returnValue = "000111"; break;
                case 72: returnValue = "001000"; break;
                case 73: returnValue = "001001"; break;
                case 74: returnValue = "001010"; break;
                case 75: returnValue = "001011"; break;
                case 76: returnValue = "001100"; break;
                case 77: returnValue = "001101"; break;
                case 78: returnValue = "001110"; break;
                case 79: returnValue = "001111"; break;
                case 80: returnValue = "010000"; break;
                case 81: returnValue = "010001"; break;
                case 82: returnValue = "010010"; break;
                case 83: returnValue = "010011"; break;
                case 84: returnValue = "010100"; break;
                case 85: returnValue = "010101"; break;
                case 86: returnValue = "010110"; break;
                case 87: returnValue = "010111"; break;
                case 88: returnValue = "011000"; break;
                case 89: returnValue = "011001"; break;
                case 90: returnValue = "011010"; break;
                case 91: returnValue = "011011"; break;
                case 92: returnValue = "011100"; break;
                case 93: returnValue = "011101"; break;
                case 94: returnValue = "011110"; break;
                case 32: returnValue = "100000"; break;
                case 33: returnValue = "100001"; break;
                case 34: returnValue = "100010"; break;
                case 35: returnValue = "100011"; break;
                case 36: returnValue = "100100"; break;
                case 37: returnValue = "100101"; break;
                case 38: returnValue = "100110"; break;
                case 39: returnValue = "100111"; break;
                case 40: returnValue = "101000"; break;
                case 41: returnValue = "101001"; break;
                case 42: returnValue = "101010"; break;
                case 43: returnValue = "101011"; break;
                case 44: returnValue = "101100"; break;
                case 45: returnValue = "101101"; break;
                case 46: returnValue = "101110"; break;
                case 47: returnValue = "101111"; break;
                case 48: returnValue = "110000"; break;
                case 49: returnValue = "110001"; break;
                case 50: returnValue = "110010"; break;
                case 51: returnValue = "110011"; break;
                case 52: returnValue = "110100"; break;
                case 53: returnValue = "110101"; break;
                case 54: returnValue = "110110"; break;
                case 55: returnValue = "110111"; break;
                case 56: returnValue = "111000"; break;
                case 57: returnValue = "111001"; break;
                case 58: returnValue = "111010"; break;
                case 59: returnValue = "111011"; break;
                case 60: returnValue = "111100"; break;
                case 61: returnValue = "111101"; break;
                case 62: returnValue = "111110"; break;
                case 63: returnValue = "111111"; break;
            }
            return returnValue;
        }

        /// <summary>
        /// Sets m_index to the first entry of the shape's group whose capacity is at least
        /// inputLength, falling back to the largest entry (23 or 29). For example, 4 codewords on
        /// square sizes select entry 1, which has capacity 5.
        /// </summary>
        private void SetupGreaterEqualMatrix(int inputLength)
        {
            if (m_squareRect == 1)
            {
                var attrs = m_SymbolAttributesArray;
                for (int i = 24; i < 30; i++)
                {
                    if (attrs[i].DataCodewords >= inputLength)
                    {
                        m_index = i;
                        return;
                    }
                }
                m_index = 29;
            }
            else
            {
                for (int i = 0; i < 24; i++)
                {
                    if (m_SymbolAttributesArray[i].DataCodewords >= inputLength)
                    {
                        m_index = i;
                        return;
                    }
                }
                m_index = 23;
            }
        }

        /// <summary>
        /// Like SetupGreaterEqualMatrix, except that square sizes need capacity strictly above
        /// inputLength. The end-of-run encoders use it before measuring the remaining space.
        /// </summary>
        private void SetupGreaterMatrix(int inputLength)
        {
            if (m_squareRect == 1)
            {
                var attrs = m_SymbolAttributesArray;
                for (int i = 24; i < 30; i++)
                {
                    if (attrs[i].DataCodewords >= inputLength)
                    {
                        m_index = i;
                        return;
                    }
                }
                m_index = 29;
            }
            else
            {
                for (int i = 0; i < 24; i++)
                {
                    if (m_SymbolAttributesArray[i].DataCodewords > inputLength)
                    {
                        m_index = i;
                        return;
                    }
                }
                m_index = 23;
            }
        }

        /// <summary>
        /// Capacity of the chosen size minus inputLength. It is negative when the count has
        /// outgrown even the largest size.
        /// </summary>
        private int GetSymbolCharactersLeft(int inputLength)
        {
            return m_SymbolAttributesArray[m_index].DataCodewords - inputLength;
        }

        /// <summary>
        /// Builds the codeword string for placement: the data codewords unchanged, then the check
        /// codewords taken round-robin across the blocks. errorInput holds each block's check
        /// codewords one after another, so position i of block k is errorInput[i + k *
        /// RSErrorCodewords].
        /// </summary>
        private string UnInterleave(string dataInput, string errorInput, int index)
        {
            string returnString = "";
            SymbolAttributes symbolAttribute = m_SymbolAttributesArray[index];
            int symbolRow = symbolAttribute.SymbolRow;

            if (symbolRow == 52 && symbolAttribute.SymbolCol == 52)
            {
                returnString = InsertString(returnString, dataInput);
                // For example, on 52 by 52, the output is 204 data codewords, then block 0 check
                // 0, block 1 check 0, block 0 check 1, and so on up to 84 check codewords.
                for (int i = 0; i < 42; i++)
                {
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 42, 1));
                }
            }
            else if (symbolRow == 64 && symbolAttribute.SymbolCol == 64)
            {
                returnString = InsertString(returnString, dataInput);
                for (int i = 0; i < 56; i++)
                {
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 56, 1));
                }
            }
            else if (symbolRow == 72 && symbolAttribute.SymbolCol == 72)
            {
                returnString = InsertString(returnString, dataInput);
                // The loop variable starts two blocks in, so the four reads are at offsets 0, 36,
                // 72 and 108 from i - 72, covering the four blocks of 36.
                for (int i = 72; i - 72 < 36; i++)
                {
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i - 72, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i - 36, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 36, 1));
                }
            }
            else if (symbolRow == 80 && symbolAttribute.SymbolCol == 80)
            {
                returnString = InsertString(returnString, dataInput);
                for (int i = 96; i - 96 < 48; i++)
                {
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i - 96, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i - 48, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 48, 1));
                }
            }
            else if (symbolRow == 88 && symbolAttribute.SymbolCol == 88)
            {
                returnString = InsertString(returnString, dataInput);
                for (int i = 112; i - 112 < 56; i++)
                {
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i - 112, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i - 56, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 56, 1));
                }
            }
            else if (symbolRow == 96 && symbolAttribute.SymbolCol == 96)
            {
                returnString = InsertString(returnString, dataInput);
                for (int i = 136; i - 136 < 68; i++)
                {
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i - 136, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i - 68, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 68, 1));
                }
            }
            else if (symbolRow == 104 && symbolAttribute.SymbolCol == 104)
            {
                returnString = InsertString(returnString, dataInput);
                // Six blocks of 56: i - 112 runs 0-55 and the reads step by 56 from there.
                for (int i = 112; i - 112 < 56; i++)
                {
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i - 112, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i - 56, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 56, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 112, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 168, 1));
                }
            }
            else if (symbolRow == 120 && symbolAttribute.SymbolCol == 120)
            {
                returnString = InsertString(returnString, dataInput);
                for (int i = 136; i - 136 < 68; i++)
                {
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i - 136, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i - 68, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 68, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 136, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 204, 1));
                }
            }
            else if (symbolRow == 132 && symbolAttribute.SymbolCol == 132)
            {
                returnString = InsertString(returnString, dataInput);
                for (int i = 124; i - 124 < 62; i++)
                {
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i - 124, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i - 62, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 62, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 124, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 186, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 248, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 310, 1));
                }
            }
            else if (symbolRow == 144 && symbolAttribute.SymbolCol == 144)
            {
                returnString = InsertString(returnString, dataInput);
                for (int i = 124; i - 124 < 62; i++)
                {
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i - 124, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i - 62, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 62, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 124, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 186, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 248, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 310, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 372, 1));
                    returnString = returnString.Insert(returnString.Length, errorInput.Substring(i + 434, 1));
                }
            }
            else
            {
                // A single block needs no weaving: its data, then its check codewords.
                returnString = InsertString(returnString, dataInput);
                returnString = InsertString(returnString, errorInput);
            }
            return returnString;
        }

        /// <summary>
        /// Replaces the Base 256 placeholder with the run's length, randomized for its place.
        /// Lengths up to 249 take one codeword. Lengths 250 to 1555 take two: the count of 250s
        /// plus 249, then the remainder, so 300 becomes 250 and 50. If the length is zero, the
        /// placeholder is left as written.
        /// </summary>
        private void SetupLength(int lengthPointer, ref string outputString, ref int lencodewords)
        {
            // Counts the randomized bytes after the placeholder, which are the run's data.
            int lengthSection = outputString.Length - lengthPointer - 1;
            if (lengthSection > 0 && lengthSection <= 249)
            {
                // The placeholder's 1-based position is lengthPointer + 1. For example, 10 bytes
                // with the placeholder at index 4 give 10 + (5 * 149 % 255) + 1 = 246.
                outputString = outputString.Substring(0, lengthPointer) + (char)StateRandomize255(lengthSection, lengthPointer + 1) + outputString.Substring(lengthPointer + 1);
            }
            else if (lengthSection > 249 && lengthSection <= 1555)
            {
                int j = lengthSection / 250;
                outputString = outputString.Substring(0, lengthPointer) + (char)StateRandomize255(j + 249, lengthPointer + 1) + outputString.Substring(lengthPointer + 1);
                outputString = outputString.Insert(lengthPointer + 1, Convert.ToString((char)StateRandomize255(lengthSection - j * 250, lengthPointer + 2)));
                incrementLenCodewords(ref lencodewords, 1);
                // The second length codeword moves each byte one place on: randomize it again for its new place.
                for (int k = lengthPointer + 2; k < outputString.Length; k++)
                    outputString = outputString.Substring(0, k) + (char)((outputString[k] - k * 149 % 255 + (k + 1) * 149 % 255 + 256) % 256) + outputString.Substring(k + 1);
            }
        }

        /// <summary>
        /// Reads a string of '0' and '1' as a binary number with the most significant bit first;
        /// for example, "00100000" gives 32.
        /// </summary>
        private int GetDecValue(string input)
        {
            int k = input.Length - 1;
            int i;
            int returnInt = 0;
            for (i = 1; k >= 0; i *= 2)
            {
                if (input[k] == '1')
                {
                    returnInt = i + returnInt;
                }
                k--;
            }
            return returnInt;
        }

        /// <summary>
        /// Encodes buffered Text characters. Mode 0 packs full triplets mid-run. Mode 3 packs the
        /// last full triplets and appends the unlatch. Mode 1 handles input that ends partway
        /// through a triplet. Mode 2 writes the buffer in ASCII and sets encodingMode to 0. Modes
        /// 1-3 update lencodewords through incrementLenCodewords and reselect the size.
        /// </summary>
        private string encodeText(string input, int mode, ref int lencodewords, string currentOutput, ref int encodingMode)
        {
            int[] textTemp = new int[4];
            char tempCharacter4 = '\0';
            char tempCharacter5 = '\0';
            char tempCharacter6 = '\0';
            int tempxc = 0;
            string output = "";
            int tempInt2, tempInt3, i;
            // Each character adds one value if it is basic, or a shift and a value otherwise,
            // until three values form a pair of codewords.
            if (mode == 0)
            {
                for (i = 0; i < input.Length; i++)
                {
                    int j = input[i];
                    tempInt2 = GetTextBasicSet(j);
                    if (tempInt2 != -1)
                    {
                        textTemp[tempxc++] = tempInt2;
                    }
                    else if (j >= 0 && j <= 31)
                    {
                        textTemp[tempxc++] = 0;
                        textTemp[tempxc++] = j;
                    }
                    else if ((tempInt2 = GetTextShift2Set(j)) != -1)
                    {
                        textTemp[tempxc++] = 1;
                        textTemp[tempxc++] = tempInt2;
                    }
                    else if ((tempInt2 = GetTextShift3Set(j)) != -1)
                    {
                        textTemp[tempxc++] = 2;
                        textTemp[tempxc++] = tempInt2;
                    }
                    if (tempxc == 3)
                    {
                        // Three values c1, c2 and c3 pack as c1 * 1600 + c2 * 40 + c3 + 1, split
                        // into a high byte and a low byte.
                        tempInt3 = textTemp[2] + (textTemp[0] * 40 + textTemp[1]) * 40 + 1;
                        output = output.Insert(output.Length, Convert.ToString((char)(tempInt3 / 256)));
                        output = output.Insert(output.Length, Convert.ToString((char)(tempInt3 % 256)));
                        tempxc = 0;
                        lencodewords += 2;
                        if (m_squareRect == 0)
                        {
                            if (lencodewords > 1558)
                                m_lengthExceeded = 1;
                        }
                        else
                        {
                            if (lencodewords > 49)
                                m_lengthExceeded = 1;
                        }
                    }
                    else if (tempxc == 4)
                    {
                        // A two-value character can overfill a triplet. The first three values are
                        // emitted and the fourth is carried into the next triplet. For example,
                        // "abA!" gives (14, 15, 2) = 23003, which is bytes 89 and 219, then (1, 1,
                        // 0) = 1641, which is bytes 6 and 105.
                        tempInt3 = textTemp[2] + (textTemp[0] * 40 + textTemp[1]) * 40 + 1;
                        output = output.Insert(output.Length, Convert.ToString((char)(tempInt3 / 256)));
                        output = output.Insert(output.Length, Convert.ToString((char)(tempInt3 % 256)));
                        tempxc = 1;
                        textTemp[0] = textTemp[3];
                        lencodewords += 2;
                        if (m_squareRect == 0)
                        {
                            if (lencodewords > 1558)
                                m_lengthExceeded = 1;
                        }
                        else
                        {
                            if (lencodewords > 49)
                                m_lengthExceeded = 1;
                        }
                    }
                }
                return output;
            }
            if (mode == 1 || mode == 3)
            {
                // Measures the space left in the smallest size with room beyond the current count;
                // that space decides whether a short tail can be written without an unlatch.
                SetupGreaterMatrix(lencodewords);
                int symbolsLeft = GetSymbolCharactersLeft(lencodewords);
                // 2 * length - basicCount is the tail's total number of values, since basic
                // characters take one value and the others take two.
                int basicCount = 0;
                for (i = 0; i < input.Length; i++)
                    if (GetTextBasicSet(input[i]) != -1) basicCount++;
                // With exactly two codewords left and at most three values, the tail packs into
                // one final triplet that fills the symbol, so no unlatch is written.
                if (symbolsLeft == 2 && 2 * input.Length - basicCount <= 3)
                {
                    if (input.Length == 3 && GetTextBasicSet(input[0]) != -1 && GetTextBasicSet(input[1]) != -1 && GetTextBasicSet(input[2]) != -1)
                    {
                        tempCharacter6 = (char)GetTextBasicSet(input[0]);
                        tempCharacter5 = (char)GetTextBasicSet(input[1]);
                        tempCharacter4 = (char)GetTextBasicSet(input[2]);
                    }
                    else if (input.Length == 2 && GetTextBasicSet(input[0]) != -1 && GetTextBasicSet(input[1]) == -1)
                    {
                        tempCharacter6 = (char)GetTextBasicSet(input[0]);
                        int j1 = input[1];
                        if (j1 >= 0 && j1 <= 31)
                        {
                            tempCharacter5 = '\0';
                            tempCharacter4 = (char)j1;
                        }
                        else if ((tempInt2 = GetTextShift2Set(input[1])) != -1)
                        {
                            tempCharacter5 = '\x0001';
                            tempCharacter4 = (char)tempInt2;
                        }
                        else if ((tempInt2 = GetTextShift3Set(input[1])) != -1)
                        {
                            tempCharacter5 = '\x0002';
                            tempCharacter4 = (char)tempInt2;
                        }
                    }
                    else if (input.Length == 2 && GetTextBasicSet(input[0]) == -1 && GetTextBasicSet(input[1]) != -1)
                    {
                        int j2 = input[0];
                        if (j2 >= 0 && j2 <= 31)
                        {
                            tempCharacter6 = '\0';
                            tempCharacter5 = (char)j2;
                        }
                        else if ((tempInt2 = GetTextShift2Set(input[0])) != -1)
                        {
                            tempCharacter6 = '\x0001';
                            tempCharacter5 = (char)tempInt2;
                        }
                        else if ((tempInt2 = GetTextShift3Set(input[0])) != -1)
                        {
                            tempCharacter6 = '\x0002';
                            tempCharacter5 = (char)tempInt2;
                        }
                        tempCharacter4 = (char)GetTextBasicSet(input[1]);
                    }
                    else if (input.Length == 2 && GetTextBasicSet(input[0]) != -1 && GetTextBasicSet(input[1]) != -1)
                    {
                        // Two basic characters are padded with a third value of 0.
                        tempCharacter6 = (char)GetTextBasicSet(input[0]);
                        tempCharacter5 = (char)GetTextBasicSet(input[1]);
                        tempCharacter4 = '\0';
                    }
                    else if (input.Length == 1)
                    {
                        // A single basic character is written as the unlatch plus its ASCII
                        // codeword, which fills the two remaining places.
                        if (GetTextBasicSet(input[0]) != -1)
                        {
                            output = output.Insert(output.Length, Convert.ToString('þ'));
                            output = output.Insert(output.Length, Convert.ToString((char)(input[0] + 1)));
                            incrementLenCodewords(ref lencodewords, 2);
                            return output;
                        }
                        int k2 = input[0];
                        if (k2 >= 0 && k2 <= 31)
                        {
                            tempCharacter6 = '\0';
                            tempCharacter5 = (char)k2;
                            tempCharacter4 = '\0';
                        }
                        else if ((tempInt2 = GetTextShift2Set(input[0])) != -1)
                        {
                            tempCharacter6 = '\x0001';
                            tempCharacter5 = (char)tempInt2;
                            tempCharacter4 = '\0';
                        }
                        else if ((tempInt2 = GetTextShift3Set(input[0])) != -1)
                        {
                            tempCharacter6 = '\x0002';
                            tempCharacter5 = (char)tempInt2;
                            tempCharacter4 = '\0';
                        }
                    }
                    // For example, 'a' then 'b' with two codewords left give (14, 15, 0) = 23001,
                    // which is bytes 89 and 217.
                    int value = tempCharacter4 + (tempCharacter6 * 40 + tempCharacter5) * 40 + 1;
                    output = output.Insert(output.Length, Convert.ToString((char)(value / 256)));
                    output = output.Insert(output.Length, Convert.ToString((char)(value % 256)));
                    incrementLenCodewords(ref lencodewords, 2);
                    return output;
                }
                // One codeword and one character left: the character goes in ASCII with no
                // unlatch.
                if (symbolsLeft == 1 && input.Length == 1)
                {
                    output = output.Insert(0, Convert.ToString((char)(input[0] + 1)));
                    incrementLenCodewords(ref lencodewords, 1);
                    return output;
                }
                // The run ends exactly on a triplet boundary: the remaining triplets are packed,
                // then the unlatch returns the stream to ASCII before any padding.
                if (mode == 3)
                {
                    for (i = 0; i < input.Length; i++)
                    {
                        int j = input[i];
                        tempInt2 = GetTextBasicSet(j);
                        if (tempInt2 != -1)
                        {
                            textTemp[tempxc++] = tempInt2;
                        }
                        else if (j >= 0 && j <= 31)
                        {
                            textTemp[tempxc++] = 0;
                            textTemp[tempxc++] = j;
                        }
                        else if ((tempInt2 = GetTextShift2Set(j)) != -1)
                        {
                            textTemp[tempxc++] = 1;
                            textTemp[tempxc++] = tempInt2;
                        }
                        else if ((tempInt2 = GetTextShift3Set(j)) != -1)
                        {
                            textTemp[tempxc++] = 2;
                            textTemp[tempxc++] = tempInt2;
                        }
                        if (tempxc == 3)
                        {
                            tempInt3 = textTemp[2] + (textTemp[0] * 40 + textTemp[1]) * 40 + 1;
                            output = output.Insert(output.Length, Convert.ToString((char)(tempInt3 / 256)));
                            output = output.Insert(output.Length, Convert.ToString((char)(tempInt3 % 256)));
                            tempxc = 0;
                            incrementLenCodewords(ref lencodewords, 2);
                        }
                        else if (tempxc == 4)
                        {
                            tempInt3 = textTemp[2] + (textTemp[0] * 40 + textTemp[1]) * 40 + 1;
                            output = output.Insert(output.Length, Convert.ToString((char)(tempInt3 / 256)));
                            output = output.Insert(output.Length, Convert.ToString((char)(tempInt3 % 256)));
                            tempxc = 1;
                            textTemp[0] = textTemp[3];
                            incrementLenCodewords(ref lencodewords, 2);
                        }
                    }
                    output = output.Insert(output.Length, Convert.ToString('þ'));
                    incrementLenCodewords(ref lencodewords, 1);
                    SetupGreaterEqualMatrix(lencodewords);
                    return output;
                }
                // Default end of input: the partial triplet is written in ASCII, preceded by the
                // unlatch, unless nothing has followed the latch. In that case the latch is marked
                // for removal and its codeword is subtracted instead.
                int asciiLength = 0;
                output = EncodeAscii(input, ref asciiLength);
                if (currentOutput.Length - 1 == m_latchAt)
                {
                    lencodewords += -1;
                    m_latchDropped = true;
                }
                else
                {
                    output = output.Insert(0, Convert.ToString('þ'));
                    asciiLength++;
                }
                incrementLenCodewords(ref lencodewords, asciiLength);
                SetupGreaterEqualMatrix(lencodewords);
                return output;
            }
            // The run ends early: the buffer is written in ASCII the same way, and the caller's
            // mode is set back to ASCII.
            if (mode == 2)
            {
                int asciiLength = 0;
                output = EncodeAscii(input, ref asciiLength);
                if (currentOutput.Length - 1 == m_latchAt)
                {
                    lencodewords += -1;
                    m_latchDropped = true;
                }
                else
                {
                    output = output.Insert(0, Convert.ToString('þ'));
                    asciiLength++;
                }
                incrementLenCodewords(ref lencodewords, asciiLength);
                SetupGreaterEqualMatrix(lencodewords);
                encodingMode = 0;
                return output;
            }
            return "";
        }

        /// <summary>
        /// Encodes buffered X12 characters, using the same modes as encodeText. Every character is
        /// one value, so groups are always whole triplets and there is no shift handling.
        /// </summary>
        private string encodeX12(string input, int mode, ref int lencodewords, string currentOutput, ref int encodingMode)
        {
            int[] x12Temp = new int[4];
            int tempxc = 0;
            string output = "";

            if (mode == 0)
            {
                for (int i = 0; i < input.Length; i++)
                {
                    int tempInt;
                    int c = input[i];
                    if (c == 13)
                        tempInt = 0;
                    else if (c == 42)
                        tempInt = 1;
                    else if (c == 62)
                        tempInt = 2;
                    else if (c == 32)
                        tempInt = 3;
                    else if (c >= 48 && c <= 57)
                        tempInt = c - 44;
                    else if (c >= 65 && c <= 90)
                        tempInt = c - 51;
                    else
                        tempInt = -1;

                    // Characters outside the X12 set add no value, so they never enter a triplet;
                    // MinimumSymbolEncoding only buffers members of the set.
                    if (tempInt != -1)
                    {
                        x12Temp[tempxc++] = tempInt;
                    }
                    if (tempxc == 3)
                    {
                        int value = x12Temp[2] + (x12Temp[0] * 40 + x12Temp[1]) * 40 + 1;
                        output = output.Insert(output.Length, Convert.ToString((char)(value / 256)));
                        output = output.Insert(output.Length, Convert.ToString((char)(value % 256)));
                        tempxc = 0;
                        lencodewords += 2;
                        if (m_squareRect == 0)
                        {
                            if (lencodewords > 1558)
                                m_lengthExceeded = 1;
                        }
                        else
                        {
                            if (lencodewords > 49)
                                m_lengthExceeded = 1;
                        }
                    }
                }
                return output;
            }
            if (mode == 1 || mode == 3)
            {
                SetupGreaterMatrix(lencodewords);
                int symbolsLeft = GetSymbolCharactersLeft(lencodewords);
                // One codeword and one character left: the character goes in ASCII with no
                // unlatch.
                if (symbolsLeft == 1 && input.Length == 1)
                {
                    output = output.Insert(0, Convert.ToString((char)(input[0] + 1)));
                    incrementLenCodewords(ref lencodewords, 1);
                    return output;
                }
                // Final full triplets are packed and followed by the unlatch, then the size is
                // reselected.
                if (mode == 3)
                {
                    for (int i = 0; i < input.Length; i++)
                    {
                        int tempInt;
                        int c = input[i];
                        if (c == 13)
                            tempInt = 0;
                        else if (c == 42)
                            tempInt = 1;
                        else if (c == 62)
                            tempInt = 2;
                        else if (c == 32)
                            tempInt = 3;
                        else if (c >= 48 && c <= 57)
                            tempInt = c - 44;
                        else if (c >= 65 && c <= 90)
                            tempInt = c - 51;
                        else
                            tempInt = -1;

                        if (tempInt != -1)
                        {
                            x12Temp[tempxc++] = tempInt;
                        }
                        if (tempxc == 3)
                        {
                            int value = x12Temp[2] + (x12Temp[0] * 40 + x12Temp[1]) * 40 + 1;
                            output = output.Insert(output.Length, Convert.ToString((char)(value / 256)));
                            output = output.Insert(output.Length, Convert.ToString((char)(value % 256)));
                            tempxc = 0;
                            lencodewords += 2;
                            if (m_squareRect == 0)
                            {
                                if (lencodewords > 1558)
                                    m_lengthExceeded = 1;
                            }
                            else
                            {
                                if (lencodewords > 49)
                                    m_lengthExceeded = 1;
                            }
                        }
                    }
                    output = output.Insert(output.Length, Convert.ToString('þ'));
                    incrementLenCodewords(ref lencodewords, 1);
                    SetupGreaterEqualMatrix(lencodewords);
                    return output;
                }
                // Otherwise the tail is written in ASCII, preceded by the unlatch, unless nothing
                // followed the latch, in which case the latch is removed.
                int tempInt2 = 0;
                output = EncodeAscii(input, ref tempInt2);
                if (currentOutput.Length - 1 == m_latchAt)
                {
                    lencodewords += -1;
                    m_latchDropped = true;
                }
                else
                {
                    output = output.Insert(0, Convert.ToString('þ'));
                    tempInt2++;
                }
                incrementLenCodewords(ref lencodewords, tempInt2);
                SetupGreaterEqualMatrix(lencodewords);
                return output;
            }
            if (mode == 2)
            {
                int asciiLength = 0;
                output = EncodeAscii(input, ref asciiLength);
                if (currentOutput.Length - 1 == m_latchAt)
                {
                    lencodewords += -1;
                    m_latchDropped = true;
                }
                else
                {
                    output = output.Insert(0, Convert.ToString('þ'));
                    asciiLength++;
                }
                incrementLenCodewords(ref lencodewords, asciiLength);
                SetupGreaterEqualMatrix(lencodewords);
                encodingMode = 0;
                return output;
            }
            return "";
        }

        /// <summary>
        /// Encodes buffered EDIFACT characters. Mode 0 packs one group of four. Mode 3 packs the
        /// last group and appends the unlatch. Mode 1 fits a short tail into the remaining space or
        /// writes it in ASCII after the unlatch. Mode 2 does the same and sets encodingMode to 0.
        /// Each unlatch written records m_edfUnlatchAt.
        /// </summary>
        private string encodeEDF(string input, int mode, ref int lencodewords, string currentOutput, ref int encodingMode)
        {
            string outputString = "";
            string outputString2 = "";
            if (mode == 0)
            {
                // Mode 0 needs exactly four characters, which MinimumSymbolEncoding guarantees by
                // calling it only after a complete group.
                string stringOne = GetEDFBinary(input[0]);
                string stringTwo = GetEDFBinary(input[1]);
                string stringThree = GetEDFBinary(input[2]);
                string stringFour = GetEDFBinary(input[3]);
                outputString2 = outputString2.Insert(outputString2.Length, stringOne);
                outputString2 = outputString2.Insert(outputString2.Length, stringTwo);
                outputString2 = outputString2.Insert(outputString2.Length, stringThree);
                outputString2 = outputString2.Insert(outputString2.Length, stringFour);
                // Four six-bit strings make 24 bits, read as three bytes. For example, "ABCD"
                // gives 000001 000010 000011 000100, which splits into 4, 32 and 196.
                string sec = outputString2.Substring(0, 8);
                string sec2 = outputString2.Substring(8, 8);
                string sec3 = outputString2.Substring(16, 8);
                outputString = outputString.Insert(outputString.Length, Convert.ToString((char)GetDecValue(sec)));
                outputString = outputString.Insert(outputString.Length, Convert.ToString((char)GetDecValue(sec2)));
                outputString = outputString.Insert(outputString.Length, Convert.ToString((char)GetDecValue(sec3)));
                lencodewords += 3;
                if (m_squareRect == 0)
                {
                    if (lencodewords > 1558)
                        m_lengthExceeded = 1;
                }
                else
                {
                    if (lencodewords > 49)
                        m_lengthExceeded = 1;
                }
                return outputString;
            }
            if (mode == 1 || mode == 3)
            {
                SetupGreaterMatrix(lencodewords);
                int symbolsLeft = m_SymbolAttributesArray[m_index].DataCodewords - lencodewords;
                // With exactly the right number of codewords left for one or two characters, the
                // tail goes in ASCII with no unlatch, because the symbol is full afterwards.
                if (symbolsLeft == 2)
                {
                    if (input.Length == 2)
                    {
                        outputString = outputString.Insert(0, Convert.ToString((char)(input[1] + 1)));
                        incrementLenCodewords(ref lencodewords, 1);
                        outputString = outputString.Insert(0, Convert.ToString((char)(input[0] + 1)));
                        incrementLenCodewords(ref lencodewords, 1);
                        return outputString;
                    }
                }
                else if (symbolsLeft == 1)
                {
                    if (input.Length == 1)
                    {
                        outputString = outputString.Insert(0, Convert.ToString((char)(input[0] + 1)));
                        incrementLenCodewords(ref lencodewords, 1);
                        return outputString;
                    }
                }
                // The unlatch follows the three packed bytes, so its index is the current output
                // length plus 3.
                if (mode == 3)
                {
                    string stringOne = GetEDFBinary(input[0]);
                    string stringTwo = GetEDFBinary(input[1]);
                    string stringThree = GetEDFBinary(input[2]);
                    string stringFour = GetEDFBinary(input[3]);
                    outputString2 = outputString2.Insert(outputString2.Length, stringOne);
                    outputString2 = outputString2.Insert(outputString2.Length, stringTwo);
                    outputString2 = outputString2.Insert(outputString2.Length, stringThree);
                    outputString2 = outputString2.Insert(outputString2.Length, stringFour);
                    string sec = outputString2.Substring(0, 8);
                    string sec2 = outputString2.Substring(8, 8);
                    string sec3 = outputString2.Substring(16, 8);
                    outputString = outputString.Insert(outputString.Length, Convert.ToString((char)GetDecValue(sec)));
                    outputString = outputString.Insert(outputString.Length, Convert.ToString((char)GetDecValue(sec2)));
                    outputString = outputString.Insert(outputString.Length, Convert.ToString((char)GetDecValue(sec3)));
                    incrementLenCodewords(ref lencodewords, 3);
                    m_edfUnlatchAt = currentOutput.Length + outputString.Length;
                    outputString = outputString.Insert(outputString.Length, Convert.ToString('|'));
                    incrementLenCodewords(ref lencodewords, 1);
                    SetupGreaterEqualMatrix(lencodewords);
                    return outputString;
                }
                // Otherwise the tail goes in ASCII. The unlatch at the front is recorded in
                // m_edfUnlatchAt, unless nothing followed the latch, in which case the latch is
                // removed.
                int asciiLength = 0;
                outputString = EncodeAscii(input, ref asciiLength);
                if (currentOutput.Length - 1 == m_latchAt)
                {
                    lencodewords += -1;
                    m_latchDropped = true;
                }
                else
                {
                    m_edfUnlatchAt = currentOutput.Length;
                    outputString = outputString.Insert(0, Convert.ToString('|'));
                    asciiLength++;
                }
                incrementLenCodewords(ref lencodewords, asciiLength);
                SetupGreaterEqualMatrix(lencodewords);
                return outputString;
            }
            // The run ends before a full group: the same ASCII write-out, and the caller returns
            // to ASCII mode.
            if (mode == 2)
            {
                int asciiLength = 0;
                outputString = EncodeAscii(input, ref asciiLength);
                if (currentOutput.Length - 1 == m_latchAt)
                {
                    lencodewords += -1;
                    m_latchDropped = true;
                }
                else
                {
                    m_edfUnlatchAt = currentOutput.Length;
                    outputString = outputString.Insert(0, Convert.ToString('|'));
                    asciiLength++;
                }
                incrementLenCodewords(ref lencodewords, asciiLength);
                SetupGreaterEqualMatrix(lencodewords);
                encodingMode = 0;
                return outputString;
            }
            return "";
        }

        /// <summary>
        /// Encodes buffered C40 characters. Its modes and steps match encodeText, with the C40
        /// sets: uppercase letters are basic and lowercase letters use shift 3.
        /// </summary>
        private string encodeC40(string input, int mode, ref int lencodewords, string currentOutput, ref int encodingMode)
        {
            int[] c40Temp = new int[4];
            char tempCharacter4 = '\0';
            char tempCharacter5 = '\0';
            char tempCharacter6 = '\0';
            int tempxc = 0;
            string output = "";
            int tempInt2, tempInt3, i;
            if (mode == 0)
            {
                for (i = 0; i < input.Length; i++)
                {
                    int j = input[i];
                    tempInt2 = GetC40BasicSet(j);
                    if (tempInt2 != -1)
                    {
                        c40Temp[tempxc++] = tempInt2;
                    }
                    else if (j >= 0 && j <= 31)
                    {
                        c40Temp[tempxc++] = 0;
                        c40Temp[tempxc++] = j;
                    }
                    else if ((tempInt2 = GetC40Shift2Set(j)) != -1)
                    {
                        c40Temp[tempxc++] = 1;
                        c40Temp[tempxc++] = tempInt2;
                    }
                    else if ((tempInt2 = GetC40Shift3Set(j)) != -1)
                    {
                        c40Temp[tempxc++] = 2;
                        c40Temp[tempxc++] = tempInt2;
                    }
                    if (tempxc == 3)
                    {
                        // For example, "ABC" gives values 14, 15 and 16, packed as 14 * 1600 + 15
                        // * 40 + 16 + 1 = 23017, which is bytes 89 and 233.
                        tempInt3 = c40Temp[2] + (c40Temp[0] * 40 + c40Temp[1]) * 40 + 1;
                        output = output.Insert(output.Length, Convert.ToString((char)(tempInt3 / 256)));
                        output = output.Insert(output.Length, Convert.ToString((char)(tempInt3 % 256)));
                        tempxc = 0;
                        lencodewords += 2;
                        if (m_squareRect == 0)
                        {
                            if (lencodewords > 1558)
                                m_lengthExceeded = 1;
                        }
                        else
                        {
                            if (lencodewords > 49)
                                m_lengthExceeded = 1;
                        }
                    }
                    else if (tempxc == 4)
                    {
                        // Carries the value that overfilled the triplet into the next one, as in
                        // encodeText.
                        tempInt3 = c40Temp[2] + (c40Temp[0] * 40 + c40Temp[1]) * 40 + 1;
                        output = output.Insert(output.Length, Convert.ToString((char)(tempInt3 / 256)));
                        output = output.Insert(output.Length, Convert.ToString((char)(tempInt3 % 256)));
                        tempxc = 1;
                        c40Temp[0] = c40Temp[3];
                        lencodewords += 2;
                        if (m_squareRect == 0)
                        {
                            if (lencodewords > 1558)
                                m_lengthExceeded = 1;
                        }
                        else
                        {
                            if (lencodewords > 49)
                                m_lengthExceeded = 1;
                        }
                    }
                }
                return output;
            }
            if (mode == 1 || mode == 3)
            {
                SetupGreaterMatrix(lencodewords);
                int symbolsLeft = GetSymbolCharactersLeft(lencodewords);
                int basicCount = 0;
                for (i = 0; i < input.Length; i++)
                    if (GetC40BasicSet(input[i]) != -1) basicCount++;
                // With two codewords left and at most three values, one final triplet fills the
                // symbol without an unlatch.
                if (symbolsLeft == 2 && 2 * input.Length - basicCount <= 3)
                {
                    if (input.Length == 3 && GetC40BasicSet(input[0]) != -1 && GetC40BasicSet(input[1]) != -1 && GetC40BasicSet(input[2]) != -1)
                    {
                        tempCharacter6 = (char)GetC40BasicSet(input[0]);
                        tempCharacter5 = (char)GetC40BasicSet(input[1]);
                        tempCharacter4 = (char)GetC40BasicSet(input[2]);
                    }
                    else if (input.Length == 2 && GetC40BasicSet(input[0]) != -1 && GetC40BasicSet(input[1]) == -1)
                    {
                        tempCharacter6 = (char)GetC40BasicSet(input[0]);
                        int j1 = input[1];
                        if (j1 >= 0 && j1 <= 31)
                        {
                            tempCharacter5 = '\0';
                            tempCharacter4 = (char)j1;
                        }
                        else if ((tempInt2 = GetC40Shift2Set(input[1])) != -1)
                        {
                            tempCharacter5 = '\x0001';
                            tempCharacter4 = (char)tempInt2;
                        }
                        else if ((tempInt2 = GetC40Shift3Set(input[1])) != -1)
                        {
                            tempCharacter5 = '\x0002';
                            tempCharacter4 = (char)tempInt2;
                        }
                    }
                    else if (input.Length == 2 && GetC40BasicSet(input[0]) == -1 && GetC40BasicSet(input[1]) != -1)
                    {
                        int j2 = input[0];
                        if (j2 >= 0 && j2 <= 31)
                        {
                            tempCharacter6 = '\0';
                            tempCharacter5 = (char)j2;
                        }
                        else if ((tempInt2 = GetC40Shift2Set(input[0])) != -1)
                        {
                            tempCharacter6 = '\x0001';
                            tempCharacter5 = (char)tempInt2;
                        }
                        else if ((tempInt2 = GetC40Shift3Set(input[0])) != -1)
                        {
                            tempCharacter6 = '\x0002';
                            tempCharacter5 = (char)tempInt2;
                        }
                        tempCharacter4 = (char)GetC40BasicSet(input[1]);
                    }
                    else if (input.Length == 2 && GetC40BasicSet(input[0]) != -1 && GetC40BasicSet(input[1]) != -1)
                    {
                        tempCharacter6 = (char)GetC40BasicSet(input[0]);
                        tempCharacter5 = (char)GetC40BasicSet(input[1]);
                        tempCharacter4 = '\0';
                    }
                    else if (input.Length == 1)
                    {
                        if (GetC40BasicSet(input[0]) != -1)
                        {
                            output = output.Insert(output.Length, Convert.ToString('þ'));
                            output = output.Insert(output.Length, Convert.ToString((char)(input[0] + 1)));
                            incrementLenCodewords(ref lencodewords, 2);
                            return output;
                        }
                        int k2 = input[0];
                        if (k2 >= 0 && k2 <= 31)
                        {
                            tempCharacter6 = '\0';
                            tempCharacter5 = (char)k2;
                            tempCharacter4 = '\0';
                        }
                        else if ((tempInt2 = GetC40Shift2Set(input[0])) != -1)
                        {
                            tempCharacter6 = '\x0001';
                            tempCharacter5 = (char)tempInt2;
                            tempCharacter4 = '\0';
                        }
                        else if ((tempInt2 = GetC40Shift3Set(input[0])) != -1)
                        {
                            tempCharacter6 = '\x0002';
                            tempCharacter5 = (char)tempInt2;
                            tempCharacter4 = '\0';
                        }
                    }
                    // The first value goes into the top place, so the tuple (c1, c2, c3) packs as
                    // c1 * 1600 + c2 * 40 + c3 + 1.
                    int value = tempCharacter4 + (tempCharacter6 * 40 + tempCharacter5) * 40 + 1;
                    output = output.Insert(output.Length, Convert.ToString((char)(value / 256)));
                    output = output.Insert(output.Length, Convert.ToString((char)(value % 256)));
                    incrementLenCodewords(ref lencodewords, 2);
                    return output;
                }
                if (symbolsLeft == 1 && input.Length == 1)
                {
                    output = output.Insert(0, Convert.ToString((char)(input[0] + 1)));
                    incrementLenCodewords(ref lencodewords, 1);
                    return output;
                }
                if (mode == 3)
                {
                    for (i = 0; i < input.Length; i++)
                    {
                        int j = input[i];
                        tempInt2 = GetC40BasicSet(j);
                        if (tempInt2 != -1)
                        {
                            c40Temp[tempxc++] = tempInt2;
                        }
                        else if (j >= 0 && j <= 31)
                        {
                            c40Temp[tempxc++] = 0;
                            c40Temp[tempxc++] = j;
                        }
                        else if ((tempInt2 = GetC40Shift2Set(j)) != -1)
                        {
                            c40Temp[tempxc++] = 1;
                            c40Temp[tempxc++] = tempInt2;
                        }
                        else if ((tempInt2 = GetC40Shift3Set(j)) != -1)
                        {
                            c40Temp[tempxc++] = 2;
                            c40Temp[tempxc++] = tempInt2;
                        }
                        if (tempxc == 3)
                        {
                            tempInt3 = c40Temp[2] + (c40Temp[0] * 40 + c40Temp[1]) * 40 + 1;
                            output = output.Insert(output.Length, Convert.ToString((char)(tempInt3 / 256)));
                            output = output.Insert(output.Length, Convert.ToString((char)(tempInt3 % 256)));
                            tempxc = 0;
                            incrementLenCodewords(ref lencodewords, 2);
                        }
                        else if (tempxc == 4)
                        {
                            tempInt3 = c40Temp[2] + (c40Temp[0] * 40 + c40Temp[1]) * 40 + 1;
                            output = output.Insert(output.Length, Convert.ToString((char)(tempInt3 / 256)));
                            output = output.Insert(output.Length, Convert.ToString((char)(tempInt3 % 256)));
                            tempxc = 1;
                            c40Temp[0] = c40Temp[3];
                            incrementLenCodewords(ref lencodewords, 2);
                        }
                    }
                    output = output.Insert(output.Length, Convert.ToString('þ'));
                    incrementLenCodewords(ref lencodewords, 1);
                    SetupGreaterEqualMatrix(lencodewords);
                    return output;
                }
                // The tail is written in ASCII after the unlatch, or the unused latch is marked
                // for removal.
                int asciiLength = 0;
                output = EncodeAscii(input, ref asciiLength);
                if (currentOutput.Length - 1 == m_latchAt)
                {
                    lencodewords += -1;
                    m_latchDropped = true;
                }
                else
                {
                    output = output.Insert(0, Convert.ToString('þ'));
                    asciiLength++;
                }
                incrementLenCodewords(ref lencodewords, asciiLength);
                SetupGreaterEqualMatrix(lencodewords);
                return output;
            }
            if (mode == 2)
            {
                int asciiLength = 0;
                output = EncodeAscii(input, ref asciiLength);
                if (currentOutput.Length - 1 == m_latchAt)
                {
                    lencodewords += -1;
                    m_latchDropped = true;
                }
                else
                {
                    output = output.Insert(0, Convert.ToString('þ'));
                    asciiLength++;
                }
                incrementLenCodewords(ref lencodewords, asciiLength);
                SetupGreaterEqualMatrix(lencodewords);
                encodingMode = 0;
                return output;
            }
            return "";
        }

        /// <summary>
        /// Writes a string in ASCII mode: each digit pair becomes one codeword (pair value + 130),
        /// and any other character becomes its value plus one. codedLength is increased by the
        /// number of codewords written, so callers must start it at zero or add to an existing
        /// count. For example, "12A" gives 142 and 66.
        /// </summary>
        private string EncodeAscii(string input, ref int codedLength)
        {
            string output = "";
            int i = 0;
            for (int j = 1; i < input.Length;)
            {
                string input1;
                // j always stays one ahead of i, so the pair test looks at the next character; the
                // first guard keeps j inside the string.
                if (i < input.Length - 1 && input[i] <= 57 && input[i] >= 48 && input[j] <= 57 && input[j] >= 48)
                {
                    input1 = "";
                    input1 = input1.Insert(input1.Length, input.Substring(i, 1));
                    input1 = input1.Insert(input1.Length, input.Substring(j, 1));
                    output = output.Insert(output.Length, Convert.ToString((char)(int.Parse(input1) + 130)));
                    i++; j++;
                    codedLength++;
                }
                else
                {
                    output = output.Insert(output.Length, Convert.ToString((char)(input[i] + 1)));
                    codedLength++;
                }
                i++; j++;
            }
            return output;
        }

        /// <summary>
        /// Randomizes one Base 256 byte for its 1-based position, using the same rule as
        /// StateRandomize255. For example, 'A' at position 3 gives 192 + 65 + 1 = 258, which
        /// becomes 2.
        /// </summary>
        private string encodeB256(string input, int position)
        {
            int num = (position * 149) % 255 + input[0] + 1;
            int newnum;
            if (num <= 255)
                newnum = num;
            else
                newnum = num - 256;
            return Convert.ToString((char)newnum);
        }

        /// <summary>
        /// Has an empty body, because the class holds only managed arrays and strings.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
        }

        /// <summary>
        /// Standard dispose pattern: calls Dispose(true) and stops the runtime from running a
        /// finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
