/*
 * Builds a Code 93 barcode by filling the inherited symbol table and computing the two trailing
 * check symbols. Initialize sets the start and stop markers, the characters accepted as input, and
 * one entry per symbol holding its numeric value and its list of widths. GetCheckSumSymbols reads
 * the data through GetDataToEncode and these table values to produce the first check symbol. It
 * then appends that symbol to the data and runs a second weighted sum to produce the second. The
 * base barcode class drives when these two members are called.
 */
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents Code 93 barcode.
    /// </summary>
    public class PdfCode93Barcode : Pdf1DBarcode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode93Barcode"/> class.
        /// </summary>
        public PdfCode93Barcode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode93Barcode"/> class with specified barcode data.
        /// </summary>
        /// <param name="data">The barcode data.</param>
        public PdfCode93Barcode(string data)
            : this()
        {
            // The data-taking constructor chains to the parameterless one before storing the data.
            Data = data;
        }

        /// <summary>
        /// Initializes the Code 93 symbol table.
        /// </summary>
        protected override void Initialize()
        {
            startSymbol = '*';
            stopSymbol = '\u00FF';
            allowedSymbols = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
            // The checksum is on by default, so GetCheckSumSymbols returns two symbols rather than
            // null unless this flag is cleared.
            enableCheckSum = true;
            // A zero gap places each symbol's pattern directly after the previous one.
            intercharacterGapSize = 0.0d;
            // Each entry pairs a character with the value used by the checksum sums; values 0 to
            // 42 follow the order of allowedSymbols.
            symbolTable['0'] = new BarcodeSymbol('0', 0, new byte[] { 1, 3, 1, 1, 1, 2 });
            symbolTable['1'] = new BarcodeSymbol('1', 1, new byte[] { 1, 1, 1, 2, 1, 3 });
            symbolTable['2'] = new BarcodeSymbol('2', 2, new byte[] { 1, 1, 1, 3, 1, 2 });
            symbolTable['3'] = new BarcodeSymbol('3', 3, new byte[] { 1, 1, 1, 4, 1, 1 });
            symbolTable['4'] = new BarcodeSymbol('4', 4, new byte[] { 1, 2, 1, 1, 1, 3 });
            symbolTable['5'] = new BarcodeSymbol('5', 5, new byte[] { 1, 2, 1, 2, 1, 2 });
            symbolTable['6'] = new BarcodeSymbol('6', 6, new byte[] { 1, 2, 1, 3, 1, 1 });
            symbolTable['7'] = new BarcodeSymbol('7', 7, new byte[] { 1, 1, 1, 1, 1, 4 });
            symbolTable['8'] = new BarcodeSymbol('8', 8, new byte[] { 1, 3, 1, 2, 1, 1 });
            symbolTable['9'] = new BarcodeSymbol('9', 9, new byte[] { 1, 4, 1, 1, 1, 1 });
            symbolTable['A'] = new BarcodeSymbol('A', 10, new byte[] { 2, 1, 1, 1, 1, 3 });
            symbolTable['B'] = new BarcodeSymbol('B', 11, new byte[] { 2, 1, 1, 2, 1, 2 });
            symbolTable['C'] = new BarcodeSymbol('C', 12, new byte[] { 2, 1, 1, 3, 1, 1 });
            symbolTable['D'] = new BarcodeSymbol('D', 13, new byte[] { 2, 2, 1, 1, 1, 2 });
            symbolTable['E'] = new BarcodeSymbol('E', 14, new byte[] { 2, 2, 1, 2, 1, 1 });
            symbolTable['F'] = new BarcodeSymbol('F', 15, new byte[] { 2, 3, 1, 1, 1, 1 });
            symbolTable['G'] = new BarcodeSymbol('G', 16, new byte[] { 1, 1, 2, 1, 1, 3 });
            symbolTable['H'] = new BarcodeSymbol('H', 17, new byte[] { 1, 1, 2, 2, 1, 2 });
            symbolTable['I'] = new BarcodeSymbol('I', 18, new byte[] { 1, 1, 2, 3, 1, 1 });
            symbolTable['J'] = new BarcodeSymbol('J', 19, new byte[] { 1, 2, 2, 1, 1, 2 });
            symbolTable['K'] = new BarcodeSymbol('K', 20, new byte[] { 1, 3, 2, 1, 1, 1 });
            symbolTable['L'] = new BarcodeSymbol('L', 21, new byte[] { 1, 1, 1, 1, 2, 3 });
            symbolTable['M'] = new BarcodeSymbol('M', 22, new byte[] { 1, 1, 1, 2, 2, 2 });
            symbolTable['N'] = new BarcodeSymbol('N', 23, new byte[] { 1, 1, 1, 3, 2, 1 });
            symbolTable['O'] = new BarcodeSymbol('O', 24, new byte[] { 1, 2, 1, 1, 2, 2 });
            symbolTable['P'] = new BarcodeSymbol('P', 25, new byte[] { 1, 3, 1, 1, 2, 1 });
            symbolTable['Q'] = new BarcodeSymbol('Q', 26, new byte[] { 2, 1, 2, 1, 1, 2 });
            symbolTable['R'] = new BarcodeSymbol('R', 27, new byte[] { 2, 1, 2, 2, 1, 1 });
            symbolTable['S'] = new BarcodeSymbol('S', 28, new byte[] { 2, 1, 1, 1, 2, 2 });
            symbolTable['T'] = new BarcodeSymbol('T', 29, new byte[] { 2, 1, 1, 2, 2, 1 });
            symbolTable['U'] = new BarcodeSymbol('U', 30, new byte[] { 2, 2, 1, 1, 2, 1 });
            symbolTable['V'] = new BarcodeSymbol('V', 31, new byte[] { 2, 2, 2, 1, 1, 1 });
            symbolTable['W'] = new BarcodeSymbol('W', 32, new byte[] { 1, 1, 2, 1, 2, 2 });
            symbolTable['X'] = new BarcodeSymbol('X', 33, new byte[] { 1, 1, 2, 2, 2, 1 });
            symbolTable['Y'] = new BarcodeSymbol('Y', 34, new byte[] { 1, 2, 2, 1, 2, 1 });
            symbolTable['Z'] = new BarcodeSymbol('Z', 35, new byte[] { 1, 2, 3, 1, 1, 1 });
            symbolTable['-'] = new BarcodeSymbol('-', 36, new byte[] { 1, 2, 1, 1, 3, 1 });
            symbolTable['.'] = new BarcodeSymbol('.', 37, new byte[] { 3, 1, 1, 1, 1, 2 });
            symbolTable[' '] = new BarcodeSymbol(' ', 38, new byte[] { 3, 1, 1, 2, 1, 1 });
            symbolTable['$'] = new BarcodeSymbol('$', 39, new byte[] { 3, 2, 1, 1, 1, 1 });
            symbolTable['/'] = new BarcodeSymbol('/', 40, new byte[] { 1, 1, 2, 1, 3, 1 });
            symbolTable['+'] = new BarcodeSymbol('+', 41, new byte[] { 1, 1, 3, 1, 2, 1 });
            symbolTable['%'] = new BarcodeSymbol('%', 42, new byte[] { 2, 1, 1, 1, 3, 1 });
            // Start and stop share value 0 with '0', so any lookup by value 0 depends on how
            // GetSymbolByValue resolves that tie; the stop pattern has seven widths where every
            // other entry has six.
            symbolTable['*'] = new BarcodeSymbol('*', 0, new byte[] { 1, 1, 1, 1, 4, 1 }); //start
            symbolTable['\u00FF'] = new BarcodeSymbol('\u00FF', 0, new byte[] { 1, 1, 1, 1, 4, 1, 1 }); //stop
            // These four entries are outside allowedSymbols, but they hold values 43 to 46, so a
            // checksum remainder in that range (sum % 47 spans 0 to 46) can still map to a symbol.
            symbolTable['\u00FB'] = new BarcodeSymbol('\u00FB', 43, new byte[] { 1, 2, 1, 2, 2, 1 });
            symbolTable['\u00FC'] = new BarcodeSymbol('\u00FC', 44, new byte[] { 3, 1, 2, 1, 1, 1 });
            symbolTable['\u00FD'] = new BarcodeSymbol('\u00FD', 45, new byte[] { 3, 1, 1, 1, 2, 1 });
            symbolTable['\u00FE'] = new BarcodeSymbol('\u00FE', 46, new byte[] { 1, 2, 2, 2, 1, 1 });
        }

        /// <summary>
        /// Gets checksum symbols.
        /// </summary>
        /// <returns>The two check symbols, or null when the checksum is disabled.</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                char[] symbols = new char[2];
                int sum = 0;

                // The sum runs over the prepared string from GetDataToEncode, not over the raw
                // data field.
                string dataToEncode = GetDataToEncode(data);

                int dataLength = dataToEncode.Length;

                for (int i = 0; i < dataLength; i++)
                {
                    // Weights count from the rightmost character, starting at 1 and wrapping after
                    // 20. For "AB", A (10) gets weight 2 and B (11) gets weight 1, so sum = 20 +
                    // 11 = 31, and 31 % 47 = 31, the value stored for 'V'.
                    int mod = (dataLength - i) % 20;

                    if (mod == 0)
                    {
                        mod = 20;
                    }

                    BarcodeSymbol temp = symbolTable[dataToEncode[i]];

                    // Characters with no table entry add nothing to the sum instead of failing.
                    if (temp != null)
                    {
                        sum = sum + (temp.Value * mod);
                    }
                }

                sum = sum % 47;
                char cs1 = GetSymbolByValue(sum);

                // If no symbol matches the remainder, slot 0 stays '\0' and nothing is appended,
                // so the second sum covers only the data.
                if (cs1 != '\0')
                {
                    symbols[0] = cs1;
                    // The second check covers the data plus the first check symbol, so the order
                    // of the two passes matters.
                    dataToEncode = dataToEncode + cs1;
                }

                sum = 0;
                dataLength = dataToEncode.Length;

                for (int i = 0; i < dataLength; i++)
                {
                    // Weights now wrap after 15. Continuing "AB" + 'V': 3×10 + 2×11 + 1×31 = 83,
                    // and 83 % 47 = 36, the value of '-'.
                    int mod = (dataLength - i) % 15;

                    if (mod == 0)
                    {
                        mod = 15;
                    }

                    BarcodeSymbol temp = symbolTable[dataToEncode[i]];

                    if (temp != null)
                    {
                        sum = sum + (temp.Value * mod);
                    }
                }

                sum = sum % 47;
                char cs2 = GetSymbolByValue(sum);

                if (cs2 != '\0')
                {
                    symbols[1] = cs2;
                }

                // A slot whose lookup found no symbol is returned as '\0'.
                return symbols;
            }

            return null;
        }
    }
}
