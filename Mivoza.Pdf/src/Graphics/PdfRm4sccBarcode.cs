/*
 * Draws RM4SCC postal codes over digits and uppercase letters, framed by '(' and ')'. Each
 * symbol's Value holds a row index in its high byte and a column index in its low byte, both 0 to
 * 5. checkSumTable is laid out so that entry [row][column] is the character carrying that Value.
 * GetCheckSumSymbols sums the rows and the columns of all data characters, reduces each modulo 6
 * and returns the matching character. PdfKixBarcode reuses this setup but clears start and stop
 * and returns no check.
 */
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents RM4SCC barcode.
    /// </summary>
    public class PdfRm4sccBarcode : PdfPostalBarcode
    {
        /// <summary>
        /// Six rows of six characters, indexed like the high and low bytes of each Value: '0' with
        /// 0x101 sits at [1][1] and 'Z' with 0x00 at [0][0].
        /// </summary>
        private char[][] checkSumTable;

        public PdfRm4sccBarcode()
        {
        }

        public PdfRm4sccBarcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // These pair with the single-entry '(' and ')' patterns at the end of the table and
            // are not in allowedSymbols.
            this.startSymbol = '(';
            this.stopSymbol = ')';
            this.enableCheckSum = true;
            // Each of these 36 characters has a table entry, and their Values cover each of the 36
            // row and column pairs exactly once, so every check result is a valid character.
            this.allowedSymbols = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

            this.checkSumTable = new char[][]{
                new char[]{'Z','U','V','W','X','Y'},
                new char[]{'5','0','1','2','3','4'},
                new char[]{'B','6','7','8','9','A'},
                new char[]{'H','C','D','E','F','G'},
                new char[]{'N','I','J','K','L','M'},
                new char[]{'T','O','P','Q','R','S'}
            };

            // Value is 0x100 times the row plus the column. Digits use rows 1 and 2, A to T use
            // rows 2 to 5, and U to Z use row 0.
            this.symbolTable['0'] = new PostalBarcodeSymbol('0', 0x101, new byte[] { 0x00, 0x00, 0x02, 0x02 });
            this.symbolTable['1'] = new PostalBarcodeSymbol('1', 0x102, new byte[] { 0x00, 0x06, 0x03, 0x02 });
            this.symbolTable['2'] = new PostalBarcodeSymbol('2', 0x103, new byte[] { 0x00, 0x06, 0x02, 0x03 });
            this.symbolTable['3'] = new PostalBarcodeSymbol('3', 0x104, new byte[] { 0x06, 0x00, 0x03, 0x02 });
            this.symbolTable['4'] = new PostalBarcodeSymbol('4', 0x105, new byte[] { 0x06, 0x00, 0x02, 0x03 });
            this.symbolTable['5'] = new PostalBarcodeSymbol('5', 0x100, new byte[] { 0x06, 0x06, 0x03, 0x03 });
            this.symbolTable['6'] = new PostalBarcodeSymbol('6', 0x201, new byte[] { 0x00, 0x03, 0x06, 0x02 });
            this.symbolTable['7'] = new PostalBarcodeSymbol('7', 0x202, new byte[] { 0x00, 0x02, 0x00, 0x02 });
            this.symbolTable['8'] = new PostalBarcodeSymbol('8', 0x203, new byte[] { 0x00, 0x02, 0x06, 0x03 });
            this.symbolTable['9'] = new PostalBarcodeSymbol('9', 0x204, new byte[] { 0x06, 0x03, 0x00, 0x02 });
            this.symbolTable['A'] = new PostalBarcodeSymbol('A', 0x205, new byte[] { 0x06, 0x03, 0x06, 0x03 });
            this.symbolTable['B'] = new PostalBarcodeSymbol('B', 0x200, new byte[] { 0x06, 0x02, 0x00, 0x03 });
            this.symbolTable['C'] = new PostalBarcodeSymbol('C', 0x301, new byte[] { 0x00, 0x03, 0x02, 0x06 });
            this.symbolTable['D'] = new PostalBarcodeSymbol('D', 0x302, new byte[] { 0x00, 0x02, 0x03, 0x06 });
            this.symbolTable['E'] = new PostalBarcodeSymbol('E', 0x303, new byte[] { 0x00, 0x02, 0x02, 0x00 });
            this.symbolTable['F'] = new PostalBarcodeSymbol('F', 0x304, new byte[] { 0x06, 0x03, 0x03, 0x06 });
            this.symbolTable['G'] = new PostalBarcodeSymbol('G', 0x305, new byte[] { 0x06, 0x03, 0x02, 0x00 });
            this.symbolTable['H'] = new PostalBarcodeSymbol('H', 0x300, new byte[] { 0x06, 0x02, 0x03, 0x00 });
            this.symbolTable['I'] = new PostalBarcodeSymbol('I', 0x401, new byte[] { 0x03, 0x00, 0x06, 0x02 });
            this.symbolTable['J'] = new PostalBarcodeSymbol('J', 0x402, new byte[] { 0x03, 0x06, 0x00, 0x02 });
            this.symbolTable['K'] = new PostalBarcodeSymbol('K', 0x403, new byte[] { 0x03, 0x06, 0x06, 0x03 });
            this.symbolTable['L'] = new PostalBarcodeSymbol('L', 0x404, new byte[] { 0x02, 0x00, 0x00, 0x02 });
            this.symbolTable['M'] = new PostalBarcodeSymbol('M', 0x405, new byte[] { 0x02, 0x00, 0x06, 0x03 });
            this.symbolTable['N'] = new PostalBarcodeSymbol('N', 0x400, new byte[] { 0x02, 0x06, 0x00, 0x03 });
            this.symbolTable['O'] = new PostalBarcodeSymbol('O', 0x501, new byte[] { 0x03, 0x00, 0x02, 0x06 });
            this.symbolTable['P'] = new PostalBarcodeSymbol('P', 0x502, new byte[] { 0x03, 0x06, 0x03, 0x06 });
            this.symbolTable['Q'] = new PostalBarcodeSymbol('Q', 0x503, new byte[] { 0x03, 0x06, 0x02, 0x00 });
            this.symbolTable['R'] = new PostalBarcodeSymbol('R', 0x504, new byte[] { 0x02, 0x00, 0x03, 0x06 });
            this.symbolTable['S'] = new PostalBarcodeSymbol('S', 0x505, new byte[] { 0x02, 0x00, 0x02, 0x00 });
            this.symbolTable['T'] = new PostalBarcodeSymbol('T', 0x500, new byte[] { 0x02, 0x06, 0x03, 0x00 });
            this.symbolTable['U'] = new PostalBarcodeSymbol('U', 0x01, new byte[] { 0x03, 0x03, 0x06, 0x06 });
            this.symbolTable['V'] = new PostalBarcodeSymbol('V', 0x02, new byte[] { 0x03, 0x02, 0x00, 0x06 });
            this.symbolTable['W'] = new PostalBarcodeSymbol('W', 0x03, new byte[] { 0x03, 0x02, 0x06, 0x00 });
            this.symbolTable['X'] = new PostalBarcodeSymbol('X', 0x04, new byte[] { 0x02, 0x03, 0x00, 0x06 });
            this.symbolTable['Y'] = new PostalBarcodeSymbol('Y', 0x05, new byte[] { 0x02, 0x03, 0x06, 0x00 });
            this.symbolTable['Z'] = new PostalBarcodeSymbol('Z', 0x00, new byte[] { 0x02, 0x02, 0x00, 0x00 });

            this.symbolTable['('] = new PostalBarcodeSymbol('(', 0x00, new byte[] { 0x03 });
            this.symbolTable[')'] = new PostalBarcodeSymbol(')', 0x00, new byte[] { 0x02 });
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            if (this.enableCheckSum)
            {
                var result = new char[1];
                var value1 = 0;
                var value2 = 0;

                for (int i = 0; i < this.data.Length; i++)
                {
                    // The cast relies on the entries being PostalBarcodeSymbol, which every entry
                    // added in Initialize is.
                    var pair = (PostalBarcodeSymbol)this.symbolTable[this.data[i]];

                    value1 += pair.Value >> 8; //high 8 bits
                    value2 += pair.Value & 0xFF; //low 8 bits
                }

                // Compute actual check digit
                value1 = value1 % 6;
                // Both sums stay far inside int range, since each character adds at most 5 to
                // each.
                value2 = value2 % 6;

                // For "AB", 'A' (0x205) and 'B' (0x200) give row 4 and column 5, so the check is
                // [4][5] = 'M', whose Value is 0x405. For "LX" the columns 4 + 4 = 8 wrap to 2,
                // giving 'J'.
                result[0] = this.checkSumTable[value1][value2];

                return result;
            }

            // With the check disabled, no check character is produced.
            return null;
        }
    }
}
