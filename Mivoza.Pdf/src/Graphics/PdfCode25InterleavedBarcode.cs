/*
 * Encodes digit strings as interleaved two-of-five barcode symbols for PDF output, building on
 * PdfCode25Barcode. Initialize fills the inherited symbolTable with one entry per two-digit value
 * from 0 to 99, plus entries for the start and stop characters. Each pair entry is keyed by the
 * character whose code equals that value. GetBarcodeSymbols appends any checksum characters from
 * GetCheckSumSymbols to the data. It then has GetDataToEncode turn each digit pair into one such
 * key character, and wraps the result with the start and stop characters when they are shown. For
 * digit input, every character of that result matches a key set in Initialize.
 */
namespace Mivoza.Pdf.Graphics
{
    using Mivoza.Pdf.Pcl;

    /// <summary>
    /// Represents PDF Code 2 of 5 Interleaved barcode.
    /// </summary>
    public class PdfCode25InterleavedBarcode : PdfCode25Barcode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode25InterleavedBarcode"/> class.
        /// </summary>
        public PdfCode25InterleavedBarcode()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode25InterleavedBarcode"/> class.
        /// </summary>
        /// <param name="data">A string to be encoded in the barcode.</param>
        public PdfCode25InterleavedBarcode(string data)
            : base(data)
        {

        }

        #region protected methods

        /// <summary>
        /// Initializes the PDF barcode.
        /// </summary>
        protected override void Initialize()
        {
            // The start and stop characters have codes 254 and 255, above the 0 to 99 range used
            // for digit pairs, so their table entries cannot collide with any pair value.
            startSymbol = 'þ';
            stopSymbol = 'ÿ';
            // Only decimal digits are listed as allowed input. The pairing in GetDataToEncode
            // relies on this, because int.Parse must read each pair as a number.
            allowedSymbols = "0123456789";

            // These assignments replace whatever values the fields held before Initialize ran: a
            // zero gap between symbols and a 3.0 wide-to-narrow ratio.
            intercharacterGapSize = 0.0;
            wideToNarrowRatio = 3.0;

            // Each of the 100 pair entries, values 0 to 99, carries ten pattern elements, each 1
            // or 2. Every assignment targets its own key, so the order of these lines does not
            // matter. The key for value 45 is '-', the same character GetDataToEncode produces
            // from the digits "45".
            symbolTable['\0'] = new BarcodeSymbol('\0', 0, new byte[] { 1, 1, 1, 1, 2, 2, 2, 2, 1, 1 }); //00110
            symbolTable['\u0001'] = new BarcodeSymbol('\u0001', 1, new byte[] { 1, 2, 1, 1, 2, 1, 2, 1, 1, 2 });
            symbolTable['\u0002'] = new BarcodeSymbol('\u0002', 2, new byte[] { 1, 1, 1, 2, 2, 1, 2, 1, 1, 2 });
            symbolTable['\u0003'] = new BarcodeSymbol('\u0003', 3, new byte[] { 1, 2, 1, 2, 2, 1, 2, 1, 1, 1 });
            symbolTable['\u0004'] = new BarcodeSymbol('\u0004', 4, new byte[] { 1, 1, 1, 1, 2, 2, 2, 1, 1, 2 });
            symbolTable['\u0005'] = new BarcodeSymbol('\u0005', 5, new byte[] { 1, 2, 1, 1, 2, 2, 2, 1, 1, 1 });
            symbolTable['\u0006'] = new BarcodeSymbol('\u0006', 6, new byte[] { 1, 1, 1, 2, 2, 2, 2, 1, 1, 1 });
            symbolTable['\u0007'] = new BarcodeSymbol('\u0007', 7, new byte[] { 1, 1, 1, 1, 2, 1, 2, 2, 1, 2 });
            symbolTable['\u0008'] = new BarcodeSymbol('\u0008', 8, new byte[] { 1, 2, 1, 1, 2, 1, 2, 2, 1, 1 });
            symbolTable['\t'] = new BarcodeSymbol('\t', 9, new byte[] { 1, 1, 1, 2, 2, 1, 2, 2, 1, 1 });
            symbolTable['\n'] = new BarcodeSymbol('\n', 10, new byte[] { 2, 1, 1, 1, 1, 2, 1, 2, 2, 1 });
            symbolTable['\u000B'] = new BarcodeSymbol('\u000B', 11, new byte[] { 2, 2, 1, 1, 1, 1, 1, 1, 2, 2 });
            symbolTable['\u000C'] = new BarcodeSymbol('\u000C', 12, new byte[] { 2, 1, 1, 2, 1, 1, 1, 1, 2, 2 });
            symbolTable['\r'] = new BarcodeSymbol('\r', 13, new byte[] { 2, 2, 1, 2, 1, 1, 1, 1, 2, 1 });
            symbolTable['\u000E'] = new BarcodeSymbol('\u000E', 14, new byte[] { 2, 1, 1, 1, 1, 2, 1, 1, 2, 2 });
            symbolTable['\u000F'] = new BarcodeSymbol('\u000F', 15, new byte[] { 2, 2, 1, 1, 1, 2, 1, 1, 2, 1 });
            symbolTable['\u0010'] = new BarcodeSymbol('\u0010', 16, new byte[] { 2, 1, 1, 2, 1, 2, 1, 1, 2, 1 });
            symbolTable['\u0011'] = new BarcodeSymbol('\u0011', 17, new byte[] { 2, 1, 1, 1, 1, 1, 1, 2, 2, 2 });
            symbolTable['\u0012'] = new BarcodeSymbol('\u0012', 18, new byte[] { 2, 2, 1, 1, 1, 1, 1, 2, 2, 1 });
            symbolTable['\u0013'] = new BarcodeSymbol('\u0013', 19, new byte[] { 2, 1, 1, 2, 1, 1, 1, 2, 2, 1 });
            symbolTable['\u0014'] = new BarcodeSymbol('\u0014', 20, new byte[] { 1, 1, 2, 1, 1, 2, 1, 2, 2, 1 });
            symbolTable['\u0015'] = new BarcodeSymbol('\u0015', 21, new byte[] { 1, 2, 2, 1, 1, 1, 1, 1, 2, 2 });
            symbolTable['\u0016'] = new BarcodeSymbol('\u0016', 22, new byte[] { 1, 1, 2, 2, 1, 1, 1, 1, 2, 2 });
            symbolTable['\u0017'] = new BarcodeSymbol('\u0017', 23, new byte[] { 1, 2, 2, 2, 1, 1, 1, 1, 2, 1 });
            symbolTable['\u0018'] = new BarcodeSymbol('\u0018', 24, new byte[] { 1, 1, 2, 1, 1, 2, 1, 1, 2, 2 });
            symbolTable['\u0019'] = new BarcodeSymbol('\u0019', 25, new byte[] { 1, 2, 2, 1, 1, 2, 1, 1, 2, 1 });
            symbolTable['\u001A'] = new BarcodeSymbol('\u001A', 26, new byte[] { 1, 1, 2, 2, 1, 2, 1, 1, 2, 1 });
            symbolTable['\u001B'] = new BarcodeSymbol('\u001B', 27, new byte[] { 1, 1, 2, 1, 1, 1, 1, 2, 2, 2 });
            symbolTable['\u001C'] = new BarcodeSymbol('\u001C', 28, new byte[] { 1, 2, 2, 1, 1, 1, 1, 2, 2, 1 });
            symbolTable['\u001D'] = new BarcodeSymbol('\u001D', 29, new byte[] { 1, 1, 2, 2, 1, 1, 1, 2, 2, 1 });
            symbolTable['\u001E'] = new BarcodeSymbol('\u001E', 30, new byte[] { 2, 1, 2, 1, 1, 2, 1, 2, 1, 1 });
            symbolTable['\u001F'] = new BarcodeSymbol('\u001F', 31, new byte[] { 2, 2, 2, 1, 1, 1, 1, 1, 1, 2 });
            symbolTable[' '] = new BarcodeSymbol(' ', 32, new byte[] { 2, 1, 2, 2, 1, 1, 1, 1, 1, 2 });
            symbolTable['!'] = new BarcodeSymbol('!', 33, new byte[] { 2, 2, 2, 2, 1, 1, 1, 1, 1, 1 });
            symbolTable['\"'] = new BarcodeSymbol('\"', 34, new byte[] { 2, 1, 2, 1, 1, 2, 1, 1, 1, 2 });
            symbolTable['#'] = new BarcodeSymbol('#', 35, new byte[] { 2, 2, 2, 1, 1, 2, 1, 1, 1, 1 });
            symbolTable['$'] = new BarcodeSymbol('$', 36, new byte[] { 2, 1, 2, 2, 1, 2, 1, 1, 1, 1 });
            symbolTable['%'] = new BarcodeSymbol('%', 37, new byte[] { 2, 1, 2, 1, 1, 1, 1, 2, 1, 2 });
            symbolTable['&'] = new BarcodeSymbol('&', 38, new byte[] { 2, 2, 2, 1, 1, 1, 1, 2, 1, 1 });
            symbolTable['\''] = new BarcodeSymbol('\'', 39, new byte[] { 2, 1, 2, 2, 1, 1, 1, 2, 1, 1 });
            symbolTable['('] = new BarcodeSymbol('(', 40, new byte[] { 1, 1, 1, 1, 2, 2, 1, 2, 2, 1 });
            symbolTable[')'] = new BarcodeSymbol(')', 41, new byte[] { 1, 2, 1, 1, 2, 1, 1, 1, 2, 2 });
            symbolTable['*'] = new BarcodeSymbol('*', 42, new byte[] { 1, 1, 1, 2, 2, 1, 1, 1, 2, 2 });
            symbolTable['+'] = new BarcodeSymbol('+', 43, new byte[] { 1, 2, 1, 2, 2, 1, 1, 1, 2, 1 });
            symbolTable[','] = new BarcodeSymbol(',', 44, new byte[] { 1, 1, 1, 1, 2, 2, 1, 1, 2, 2 });
            symbolTable['-'] = new BarcodeSymbol('-', 45, new byte[] { 1, 2, 1, 1, 2, 2, 1, 1, 2, 1 });
            symbolTable['.'] = new BarcodeSymbol('.', 46, new byte[] { 1, 1, 1, 2, 2, 2, 1, 1, 2, 1 });
            symbolTable['/'] = new BarcodeSymbol('/', 47, new byte[] { 1, 1, 1, 1, 2, 1, 1, 2, 2, 2 });
            // These printable keys stand for pair values only because their codes fall in the pair
            // range. The entry keyed '0' encodes the digit pair 48, not the single digit zero, and
            // '9' encodes pair 57.
            symbolTable['0'] = new BarcodeSymbol('0', 48, new byte[] { 1, 2, 1, 1, 2, 1, 1, 2, 2, 1 });
            symbolTable['1'] = new BarcodeSymbol('1', 49, new byte[] { 1, 1, 1, 2, 2, 1, 1, 2, 2, 1 });
            symbolTable['2'] = new BarcodeSymbol('2', 50, new byte[] { 2, 1, 1, 1, 2, 2, 1, 2, 1, 1 });
            symbolTable['3'] = new BarcodeSymbol('3', 51, new byte[] { 2, 2, 1, 1, 2, 1, 1, 1, 1, 2 });
            symbolTable['4'] = new BarcodeSymbol('4', 52, new byte[] { 2, 1, 1, 2, 2, 1, 1, 1, 1, 2 });
            symbolTable['5'] = new BarcodeSymbol('5', 53, new byte[] { 2, 2, 1, 2, 2, 1, 1, 1, 1, 1 });
            symbolTable['6'] = new BarcodeSymbol('6', 54, new byte[] { 2, 1, 1, 1, 2, 2, 1, 1, 1, 2 });
            symbolTable['7'] = new BarcodeSymbol('7', 55, new byte[] { 2, 2, 1, 1, 2, 2, 1, 1, 1, 1 });
            symbolTable['8'] = new BarcodeSymbol('8', 56, new byte[] { 2, 1, 1, 2, 2, 2, 1, 1, 1, 1 });
            symbolTable['9'] = new BarcodeSymbol('9', 57, new byte[] { 2, 1, 1, 1, 2, 1, 1, 2, 1, 2 });
            symbolTable[':'] = new BarcodeSymbol(':', 58, new byte[] { 2, 2, 1, 1, 2, 1, 1, 2, 1, 1 });
            symbolTable[';'] = new BarcodeSymbol(';', 59, new byte[] { 2, 1, 1, 2, 2, 1, 1, 2, 1, 1 });
            symbolTable['<'] = new BarcodeSymbol('<', 60, new byte[] { 1, 1, 2, 1, 2, 2, 1, 2, 1, 1 });
            symbolTable['='] = new BarcodeSymbol('=', 61, new byte[] { 1, 2, 2, 1, 2, 1, 1, 1, 1, 2 });
            symbolTable['>'] = new BarcodeSymbol('>', 62, new byte[] { 1, 1, 2, 2, 2, 1, 1, 1, 1, 2 });
            symbolTable['?'] = new BarcodeSymbol('?', 63, new byte[] { 1, 2, 2, 2, 2, 1, 1, 1, 1, 1 });
            symbolTable['@'] = new BarcodeSymbol('@', 64, new byte[] { 1, 1, 2, 1, 2, 2, 1, 1, 1, 2 });
            symbolTable['A'] = new BarcodeSymbol('A', 65, new byte[] { 1, 2, 2, 1, 2, 2, 1, 1, 1, 1 });
            symbolTable['B'] = new BarcodeSymbol('B', 66, new byte[] { 1, 1, 2, 2, 2, 2, 1, 1, 1, 1 });
            symbolTable['C'] = new BarcodeSymbol('C', 67, new byte[] { 1, 1, 2, 1, 2, 1, 1, 2, 1, 2 });
            symbolTable['D'] = new BarcodeSymbol('D', 68, new byte[] { 1, 2, 2, 1, 2, 1, 1, 2, 1, 1 });
            symbolTable['E'] = new BarcodeSymbol('E', 69, new byte[] { 1, 1, 2, 2, 2, 1, 1, 2, 1, 1 });
            symbolTable['F'] = new BarcodeSymbol('F', 70, new byte[] { 1, 1, 1, 1, 1, 2, 2, 2, 2, 1 });
            symbolTable['G'] = new BarcodeSymbol('G', 71, new byte[] { 1, 2, 1, 1, 1, 1, 2, 1, 2, 2 });
            symbolTable['H'] = new BarcodeSymbol('H', 72, new byte[] { 1, 1, 1, 2, 1, 1, 2, 1, 2, 2 });
            symbolTable['I'] = new BarcodeSymbol('I', 73, new byte[] { 1, 2, 1, 2, 1, 1, 2, 1, 2, 1 });
            symbolTable['J'] = new BarcodeSymbol('J', 74, new byte[] { 1, 1, 1, 1, 1, 2, 2, 1, 2, 2 });
            symbolTable['K'] = new BarcodeSymbol('K', 75, new byte[] { 1, 2, 1, 1, 1, 2, 2, 1, 2, 1 });
            symbolTable['L'] = new BarcodeSymbol('L', 76, new byte[] { 1, 1, 1, 2, 1, 2, 2, 1, 2, 1 });
            symbolTable['M'] = new BarcodeSymbol('M', 77, new byte[] { 1, 1, 1, 1, 1, 1, 2, 2, 2, 2 });
            symbolTable['N'] = new BarcodeSymbol('N', 78, new byte[] { 1, 2, 1, 1, 1, 1, 2, 2, 2, 1 });
            symbolTable['O'] = new BarcodeSymbol('O', 79, new byte[] { 1, 1, 1, 2, 1, 1, 2, 2, 2, 1 });
            symbolTable['P'] = new BarcodeSymbol('P', 80, new byte[] { 2, 1, 1, 1, 1, 2, 2, 2, 1, 1 });
            symbolTable['Q'] = new BarcodeSymbol('Q', 81, new byte[] { 2, 2, 1, 1, 1, 1, 2, 1, 1, 2 });
            symbolTable['R'] = new BarcodeSymbol('R', 82, new byte[] { 2, 1, 1, 2, 1, 1, 2, 1, 1, 2 });
            symbolTable['S'] = new BarcodeSymbol('S', 83, new byte[] { 2, 2, 1, 2, 1, 1, 2, 1, 1, 1 });
            symbolTable['T'] = new BarcodeSymbol('T', 84, new byte[] { 2, 1, 1, 1, 1, 2, 2, 1, 1, 2 });
            symbolTable['U'] = new BarcodeSymbol('U', 85, new byte[] { 2, 2, 1, 1, 1, 2, 2, 1, 1, 1 });
            symbolTable['V'] = new BarcodeSymbol('V', 86, new byte[] { 2, 1, 1, 2, 1, 2, 2, 1, 1, 1 });
            symbolTable['W'] = new BarcodeSymbol('W', 87, new byte[] { 2, 1, 1, 1, 1, 1, 2, 2, 1, 2 });
            symbolTable['X'] = new BarcodeSymbol('X', 88, new byte[] { 2, 2, 1, 1, 1, 1, 2, 2, 1, 1 });
            symbolTable['Y'] = new BarcodeSymbol('Y', 89, new byte[] { 2, 1, 1, 2, 1, 1, 2, 2, 1, 1 });
            symbolTable['Z'] = new BarcodeSymbol('Z', 90, new byte[] { 1, 1, 2, 1, 1, 2, 2, 2, 1, 1 });
            symbolTable['['] = new BarcodeSymbol('[', 91, new byte[] { 1, 2, 2, 1, 1, 1, 2, 1, 1, 2 });
            symbolTable['\\'] = new BarcodeSymbol('\\', 92, new byte[] { 1, 1, 2, 2, 1, 1, 2, 1, 1, 2 });
            symbolTable[']'] = new BarcodeSymbol(']', 93, new byte[] { 1, 2, 2, 2, 1, 1, 2, 1, 1, 1 });
            symbolTable['^'] = new BarcodeSymbol('^', 94, new byte[] { 1, 1, 2, 1, 1, 2, 2, 1, 1, 2 });
            symbolTable['_'] = new BarcodeSymbol('_', 95, new byte[] { 1, 2, 2, 1, 1, 2, 2, 1, 1, 1 });
            symbolTable['`'] = new BarcodeSymbol('`', 96, new byte[] { 1, 1, 2, 2, 1, 2, 2, 1, 1, 1 });
            symbolTable['a'] = new BarcodeSymbol('a', 97, new byte[] { 1, 1, 2, 1, 1, 1, 2, 2, 1, 2 });
            symbolTable['b'] = new BarcodeSymbol('b', 98, new byte[] { 1, 2, 2, 1, 1, 1, 2, 2, 1, 1 });
            symbolTable['c'] = new BarcodeSymbol('c', 99, new byte[] { 1, 1, 2, 2, 1, 1, 2, 2, 1, 1 });
            // The start and stop entries are never produced by pairing, so their value field is 0.
            // Their patterns are shorter than the pair entries: four elements for start and three
            // for stop.
            symbolTable['þ'] = new BarcodeSymbol('þ', 0, new byte[] { 1, 1, 1, 1 });
            symbolTable['ÿ'] = new BarcodeSymbol('ÿ', 0, new byte[] { 2, 1, 1 });
        }

        /// <summary>
        /// Gets the barcode symbols.
        /// </summary>
        /// <returns>A string containing barcode symbols.</returns>
        protected override string GetBarcodeSymbols()
        {
            // The start or stop character is left out when it is the null character or when
            // showStartStopCharacters is false. Otherwise it becomes a one-character string placed
            // around the encoded data.
            string start = (startSymbol == '\0') || !showStartStopCharacters ? "" : startSymbol.ToString();
            string stop = (stopSymbol == '\0') || !showStartStopCharacters ? "" : stopSymbol.ToString();
            char[] checkSumSymbols = null;
            string checkSum = "";

            // GetCheckSumSymbols may return null, in which case checkSum stays empty and only the
            // data is encoded.
            checkSumSymbols = this.GetCheckSumSymbols();

            if (checkSumSymbols != null)
            {
                // Checksum characters are appended in order to the raw data, not to the paired
                // output, so they take part in padding and pairing like any other digit. For
                // example, data "1234" with checksum '5' becomes "12345", which GetDataToEncode
                // then pads to "012345".
                for (int i = 0; i < checkSumSymbols.Length; i++)
                {
                    checkSum += checkSumSymbols[i];
                }
            }

            string symbols = start + this.GetDataToEncode(this.data + checkSum) + stop;

            return symbols;
        }

        /// <summary>
        /// Returns the data which will be encoded in the barcode.
        /// </summary>
        /// <param name="originalData">Original data to encode.</param>
        /// <returns>Returns the data which will be encoded in the barcode.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            // The builder collects one character per digit pair, so the result has half as many
            // characters as the padded input.
            System.Text.StringBuilder dataToEncode = new System.Text.StringBuilder();
            string temporaryData = originalData;

            // An odd-length input gets a leading zero so every digit belongs to a pair, and a
            // leading zero keeps the numeric value unchanged. For example, "12345" becomes
            // "012345", which yields pairs 01, 23 and 45. originalData must not be null, since its
            // Length is read here.
            if ((temporaryData.Length % 2) == 1)
            {
                temporaryData = "0" + temporaryData;
            }

            // After padding, the length is even, so stepping by two keeps Substring(i, 2) in
            // range. An empty input skips the loop and returns an empty string.
            for (int i = 0; i < temporaryData.Length; i += 2)
            {
                string symbol = temporaryData.Substring(i, 2);
                char c = (char)int.Parse(symbol);
                dataToEncode.Append(c);
            }

            // The returned string holds only pair characters. GetBarcodeSymbols adds the start and
            // stop characters around it separately.
            return dataToEncode.ToString();
        }

        #endregion protected methods
    }
}
