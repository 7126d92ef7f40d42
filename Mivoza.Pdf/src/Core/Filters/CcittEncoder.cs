/*
 * Compresses a packed one-bit image into CCITT Group 4 data. Encode unpacks each row into a bool
 * array, passes it with the previous row to EncodeRow, then swaps the arrays so the row just coded
 * becomes the next reference. EncodeRow chooses pass, vertical or horizontal mode from the
 * changing elements found by NextChange and FirstChangeOfColor. Horizontal runs go through
 * WriteRun, which picks codes from the tables. Every code ends in WriteBits, which packs bits into
 * bitBuffer and flushes whole bytes to output.
 */
using System.Collections.Generic;

using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Core.Filters
{
    /// <summary>
    /// CCITT Group 4 (T.6) encoder for one-bit images: rows of packed bits, 1 meaning black
    /// (BlackIs1), each row padded to a byte.
    /// </summary>
    internal class CcittEncoder
    {
        /// <summary>
        /// Entries are {code value, bit length} pairs built by Codes; the terminating tables are
        /// indexed by run length, 0 to 63.
        /// </summary>
        private static readonly int[][] WhiteTerminating = Codes(
            "00110101", "000111", "0111", "1000", "1011", "1100", "1110", "1111", "10011", "10100", "00111", "01000", "001000", "000011", "110100", "110101",
            "101010", "101011", "0100111", "0001100", "0001000", "0010111", "0000011", "0000100", "0101000", "0101011", "0010011", "0100100", "0011000", "00000010", "00000011", "00011010",
            "00011011", "00010010", "00010011", "00010100", "00010101", "00010110", "00010111", "00101000", "00101001", "00101010", "00101011", "00101100", "00101101", "00000100", "00000101", "00001010",
            "00001011", "01010010", "01010011", "01010100", "01010101", "00100100", "00100101", "01011000", "01011001", "01011010", "01011011", "01001010", "01001011", "00110010", "00110011", "00110100");

        private static readonly int[][] BlackTerminating = Codes(
            "0000110111", "010", "11", "10", "011", "0011", "0010", "00011", "000101", "000100", "0000100", "0000101", "0000111", "00000100", "00000111", "000011000",
            "0000010111", "0000011000", "0000001000", "00001100111", "00001101000", "00001101100", "00000110111", "00000101000", "00000010111", "00000011000", "000011001010", "000011001011", "000011001100", "000011001101", "000001101000", "000001101001",
            "000001101010", "000001101011", "000011010010", "000011010011", "000011010100", "000011010101", "000011010110", "000011010111", "000001101100", "000001101101", "000011011010", "000011011011", "000001010100", "000001010101", "000001010110", "000001010111",
            "000001100100", "000001100101", "000001010010", "000001010011", "000000100100", "000000110111", "000000111000", "000000100111", "000000101000", "000001011000", "000001011001", "000000101011", "000000101100", "000001011010", "000001100110", "000001100111");

        /// <summary>
        /// Index run / 64 - 1 covers makeup runs 64 to 1728 (27 entries); BlackMakeup has the same
        /// layout.
        /// </summary>
        private static readonly int[][] WhiteMakeup = Codes(
            "11011", "10010", "010111", "0110111", "00110110", "00110111", "01100100", "01100101", "01101000", "01100111", "011001100", "011001101", "011010010", "011010011", "011010100", "011010101",
            "011010110", "011010111", "011011000", "011011001", "011011010", "011011011", "010011000", "010011001", "010011010", "011000", "010011011");

        private static readonly int[][] BlackMakeup = Codes(
            "0000001111", "000011001000", "000011001001", "000001011011", "000000110011", "000000110100", "000000110101", "0000001101100", "0000001101101", "0000001001010", "0000001001011", "0000001001100", "0000001001101", "0000001110010", "0000001110011", "0000001110100",
            "0000001110101", "0000001110110", "0000001110111", "0000001010010", "0000001010011", "0000001010100", "0000001010101", "0000001011010", "0000001011011", "0000001100100", "0000001100101");

        /// <summary>
        /// Used for both colors: index (run - 1792) / 64 covers runs 1792 to 2560, so index 12
        /// means 2560.
        /// </summary>
        private static readonly int[][] ExtendedMakeup = Codes(
            "00000001000", "00000001100", "00000001101", "000000010010", "000000010011", "000000010100", "000000010101", "000000010110", "000000010111", "000000011100", "000000011101", "000000011110", "000000011111");

        private readonly int width;

        private readonly int height;

        private readonly PdfStream data;

        private readonly PdfBlockStream output = new PdfBlockStream();

        /// <summary>
        /// Pending bits, the oldest in the highest place; bitCount stays between 0 and 7 between
        /// WriteBits calls.
        /// </summary>
        private int bitBuffer;

        private int bitCount;

        internal CcittEncoder(int width, int height, PdfStream data)
        {
            this.width = width;
            this.height = height;
            this.data = data;
        }

        /// <summary>
        /// Encodes every row and ends with the EOFB code; the result is positioned at 0.
        /// </summary>
        internal PdfStream Encode()
        {
            // Width 10 gives 2 bytes per row, with the last 6 bits unused. The reference array
            // starts all false, which acts as an all-white line above the first row.
            int rowBytes = (width + 7) / 8;
            byte[] row = new byte[rowBytes];
            bool[] reference = new bool[width];
            bool[] current = new bool[width];
            data.Position = 0;
            for (int y = 0; y < height; y++)
            {
                int read = data.Read(row, 0, rowBytes);
                for (int x = 0; x < width; x++)
                {
                    // Bit 7 of each byte is the leftmost pixel. Bytes that a short read did not
                    // fill count as white, so a source that runs out yields white rows.
                    current[x] = x / 8 < read && (row[x / 8] & (0x80 >> (x % 8))) != 0;
                }
                EncodeRow(current, reference);
                bool[] swap = reference;
                reference = current;
                current = swap;
            }
            // Two 12-bit codes 000000000001 form the EOFB mark.
            WriteBits(1, 12);
            WriteBits(1, 12);
            // A partial byte is padded with low zero bits: pending bits 101 become 10100000.
            if (bitCount > 0)
            {
                output.WriteByte((byte)(bitBuffer << (8 - bitCount)));
            }
            output.Position = 0;
            return output;
        }

        /// <summary>
        /// Walks the row from the imaginary a0 = -1, starting white, until a0 reaches width. Pass
        /// mode keeps the color, vertical mode flips it, and horizontal mode writes two runs and
        /// keeps it. A white row under a white reference costs one bit: a1 = b1 = b2 = width, so V0
        /// is written and a0 becomes width.
        /// </summary>
        private void EncodeRow(bool[] line, bool[] reference)
        {
            int a0 = -1;
            bool color = false;
            while (a0 < width)
            {
                // b2 is where the reference line returns to color after b1. When b1 is width, b2
                // is width too.
                int a1 = NextChange(line, a0, color);
                int b1 = FirstChangeOfColor(reference, a0, color);
                int b2 = NextChange(reference, b1, !color);
                // Pass mode (0001): the reference run b1..b2 ends before a1, so a0 moves to b2 and
                // keeps its color.
                if (b2 < a1)
                {
                    WriteBits(1, 4);
                    a0 = b2;
                    continue;
                }
                int delta = a1 - b1;
                // Example: a1 = 5 and b1 = 3 give delta 2, written as value 3 in 6 bits (000011).
                // Right shifts use value 3 and left shifts value 2, and the length tells the
                // distances apart.
                if (delta >= -3 && delta <= 3)
                {
                    switch (delta)
                    {
                        case 0: WriteBits(1, 1); break;
                        case 1: WriteBits(3, 3); break;
                        case 2: WriteBits(3, 6); break;
                        case 3: WriteBits(3, 7); break;
                        case -1: WriteBits(2, 3); break;
                        case -2: WriteBits(2, 6); break;
                        default: WriteBits(2, 7); break;
                    }
                    a0 = a1;
                    color = !color;
                    continue;
                }
                // Horizontal mode (001). With a0 = -1 the first run counts from pixel 0, so a row
                // that starts black writes a zero-length white run first in this mode.
                int a2 = NextChange(line, a1, !color);
                WriteBits(1, 3);
                WriteRun(a1 - AtLeastZero(a0), color);
                WriteRun(a2 - a1, !color);
                a0 = a2;
            }
        }

        private static int AtLeastZero(int a0)
        {
            return a0 < 0 ? 0 : a0;
        }

        /// <summary>
        /// The first pixel after position whose color differs from color (width when none).
        /// </summary>
        private int NextChange(bool[] line, int position, bool color)
        {
            for (int x = position + 1; x < width; x++)
            {
                if (line[x] != color)
                {
                    return x;
                }
            }
            return width;
        }

        /// <summary>
        /// b1: the first changing element on the reference line right of a0 whose color is
        /// opposite to a0's color.
        /// </summary>
        private int FirstChangeOfColor(bool[] reference, int a0, bool color)
        {
            for (int x = a0 + 1; x < width; x++)
            {
                // A black pixel 0 counts as a change, as if a white pixel stood to the left of the
                // line.
                bool previous = x == 0 ? false : reference[x - 1];
                if (reference[x] != previous && reference[x] != color)
                {
                    return x;
                }
            }
            return width;
        }

        /// <summary>
        /// Writes as many 2560 codes as needed, at most one makeup code, then always one
        /// terminating code for 0 to 63. Example: 2000 gives ExtendedMakeup[3] (1984) plus
        /// terminating 16; 130 gives makeup[1] (128) plus terminating 2.
        /// </summary>
        private void WriteRun(int run, bool black)
        {
            while (run >= 2560)
            {
                WriteCode(ExtendedMakeup[12]);
                run -= 2560;
            }
            if (run >= 1792)
            {
                WriteCode(ExtendedMakeup[(run - 1792) / 64]);
                run %= 64;
            }
            else if (run >= 64)
            {
                WriteCode((black ? BlackMakeup : WhiteMakeup)[run / 64 - 1]);
                run %= 64;
            }
            WriteCode((black ? BlackTerminating : WhiteTerminating)[run]);
        }

        private void WriteCode(int[] code)
        {
            WriteBits(code[0], code[1]);
        }

        /// <summary>
        /// Emits the low count bits of value, most significant first, so WriteBits(3, 6) emits
        /// 000011.
        /// </summary>
        private void WriteBits(int value, int count)
        {
            for (int i = count - 1; i >= 0; i--)
            {
                bitBuffer = (bitBuffer << 1) | ((value >> i) & 1);
                bitCount++;
                if (bitCount == 8)
                {
                    output.WriteByte((byte)bitBuffer);
                    bitBuffer = 0;
                    bitCount = 0;
                }
            }
        }

        /// <summary>
        /// The length keeps the leading zeros that the value loses: "0111" becomes {7, 4}.
        /// </summary>
        private static int[][] Codes(params string[] bits)
        {
            List<int[]> result = new List<int[]>();
            foreach (string code in bits)
            {
                result.Add(new int[] { System.Convert.ToInt32(code, 2), code.Length });
            }
            return result.ToArray();
        }
    }
}
