using Mivoza.Pdf.Pcl;
namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents Code 128 barcode set A.
    /// </summary>
    public class PdfCode128ABarcode : PdfCode128Barcode
    {
        #region Fields

        /// <summary>
        /// Switch and shift characters as used inside the encoded string. They match the '\xf4',
        /// '\xfc' and '\xfb' entries in the table below.
        /// </summary>
        internal const char ShiftSymbol = 'ô';
        internal const char CodeCSymbol = 'ü';
        internal const char CodeBSymbol = 'û';

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode128ABarcode"/> class.
        /// </summary>
        public PdfCode128ABarcode()
            : base()
        {
            // Uses the check symbol from GetSymbolByValue directly. The mixed encoder's offset key
            // is not applied here.
            isMixedBarcode = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode128ABarcode"/> class.
        /// </summary>
        /// <param name="data">The data to encode.</param>
        public PdfCode128ABarcode(string data)
            : base(data)
        {
            isMixedBarcode = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fills outputCount with the set A symbol table. base.Initialize runs first so that the
        /// allowed-symbol list and stop symbol set here replace the base values.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // '\xf9' is the start symbol. Its entry below carries value 103, which is the start
            // term of the checksum.
            startSymbol = '\xf9';
            // Same as the base list without the lower-case block and DEL, which set A cannot
            // encode.
            allowedSymbols = "\0\x01\x02\x03\x04\x05\x06\x07\x08\t\n\v\f\r\x0e\x0f\x10\x11\x12\x13\x14\x15\x16\x17\x18\x19\x1a\x1b\x1c\x1d\x1e\x1f" + " !\"#$%&'()*+,-./0123456789:;<=>?" + "@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_" + "\xf0\xf1\xf2\xf3\xf4";

            // Each entry holds the character, the symbol value used in the checksum, and six
            // alternating bar and space widths in modules that sum to 11.
            outputCount['\0'] = new ProcessType('\0', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
            outputCount['\x01'] = new ProcessType('\x01', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
            outputCount['\x02'] = new ProcessType('\x02', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
            outputCount['\x03'] = new ProcessType('\x03', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
            outputCount['\x04'] = new ProcessType('\x04', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
            outputCount['\x05'] = new ProcessType('\x05', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
            outputCount['\x06'] = new ProcessType('\x06', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
            outputCount['\a'] = new ProcessType('\a', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            outputCount['\b'] = new ProcessType('\b', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            outputCount['\t'] = new ProcessType('\t', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            outputCount['\n'] = new ProcessType('\n', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            outputCount['\v'] = new ProcessType('\v', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            outputCount['\f'] = new ProcessType('\f', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            outputCount['\r'] = new ProcessType('\r', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            outputCount['\x0e'] = new ProcessType('\x0e', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            outputCount['\x0f'] = new ProcessType('\x0f', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            outputCount['\x10'] = new ProcessType('\x10', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            outputCount['\x11'] = new ProcessType('\x11', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            outputCount['\x12'] = new ProcessType('\x12', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            outputCount['\x13'] = new ProcessType('\x13', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            outputCount['\x14'] = new ProcessType('\x14', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            outputCount['\x15'] = new ProcessType('\x15', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            outputCount['\x16'] = new ProcessType('\x16', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            outputCount['\x17'] = new ProcessType('\x17', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            outputCount['\x18'] = new ProcessType('\x18', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            outputCount['\x19'] = new ProcessType('\x19', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            outputCount['\x1a'] = new ProcessType('\x1a', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            outputCount['\x1b'] = new ProcessType('\x1b', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            outputCount['\x1c'] = new ProcessType('\x1c', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            outputCount['\x1d'] = new ProcessType('\x1d', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            outputCount['\x1e'] = new ProcessType('\x1e', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            outputCount['\x1f'] = new ProcessType('\x1f', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
            // Space through '_' take values 0 to 63, and control characters take 64 to 95. The
            // value order does not follow the order of the keys.
            outputCount[' '] = new ProcessType(' ', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
            outputCount['!'] = new ProcessType('!', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
            outputCount['"'] = new ProcessType('\"', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
            outputCount['#'] = new ProcessType('#', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
            outputCount['$'] = new ProcessType('$', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
            outputCount['%'] = new ProcessType('%', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
            outputCount['&'] = new ProcessType('&', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
            outputCount['\''] = new ProcessType('\'', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
            outputCount['('] = new ProcessType('(', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
            outputCount[')'] = new ProcessType(')', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
            outputCount['*'] = new ProcessType('*', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
            outputCount['+'] = new ProcessType('+', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
            outputCount[','] = new ProcessType(',', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
            outputCount['-'] = new ProcessType('-', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
            outputCount['.'] = new ProcessType('.', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
            outputCount['/'] = new ProcessType('/', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
            outputCount['0'] = new ProcessType('0', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
            outputCount['1'] = new ProcessType('1', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
            outputCount['2'] = new ProcessType('2', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
            outputCount['3'] = new ProcessType('3', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
            outputCount['4'] = new ProcessType('4', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
            outputCount['5'] = new ProcessType('5', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
            outputCount['6'] = new ProcessType('6', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
            outputCount['7'] = new ProcessType('7', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
            outputCount['8'] = new ProcessType('8', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
            outputCount['9'] = new ProcessType('9', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
            outputCount[':'] = new ProcessType(':', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
            outputCount[';'] = new ProcessType(';', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
            outputCount['<'] = new ProcessType('<', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
            outputCount['='] = new ProcessType('=', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
            outputCount['>'] = new ProcessType('>', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
            outputCount['?'] = new ProcessType('?', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
            outputCount['@'] = new ProcessType('@', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
            outputCount['A'] = new ProcessType('A', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
            outputCount['B'] = new ProcessType('B', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
            outputCount['C'] = new ProcessType('C', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
            outputCount['D'] = new ProcessType('D', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
            outputCount['E'] = new ProcessType('E', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
            outputCount['F'] = new ProcessType('F', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
            outputCount['G'] = new ProcessType('G', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
            outputCount['H'] = new ProcessType('H', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
            outputCount['I'] = new ProcessType('I', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
            outputCount['J'] = new ProcessType('J', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
            outputCount['K'] = new ProcessType('K', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
            outputCount['L'] = new ProcessType('L', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
            outputCount['M'] = new ProcessType('M', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
            outputCount['N'] = new ProcessType('N', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
            outputCount['O'] = new ProcessType('O', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
            outputCount['P'] = new ProcessType('P', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
            outputCount['Q'] = new ProcessType('Q', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
            outputCount['R'] = new ProcessType('R', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
            outputCount['S'] = new ProcessType('S', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
            outputCount['T'] = new ProcessType('T', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
            outputCount['U'] = new ProcessType('U', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
            outputCount['V'] = new ProcessType('V', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
            outputCount['W'] = new ProcessType('W', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
            outputCount['X'] = new ProcessType('X', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
            outputCount['Y'] = new ProcessType('Y', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
            outputCount['Z'] = new ProcessType('Z', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
            outputCount['['] = new ProcessType('[', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
            outputCount['\\'] = new ProcessType('\\', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
            outputCount[']'] = new ProcessType(']', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
            outputCount['^'] = new ProcessType('^', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
            outputCount['_'] = new ProcessType('_', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
            // Function and switch characters carry values from 96 to 102. '\xf4' (98) is the
            // shift, '\xfc' (99) switches to set C, and '\xfb' (100) switches to set B.
            outputCount['\xf0'] = new ProcessType('\xf0', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
            outputCount['\xf1'] = new ProcessType('\xf1', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            outputCount['\xf2'] = new ProcessType('\xf2', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
            outputCount['\xf3'] = new ProcessType('\xf3', 101, new byte[] { 3, 1, 1, 1, 4, 1 });
            outputCount['\xf4'] = new ProcessType('\xf4', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            outputCount['\xfc'] = new ProcessType('\xfc', 99, new byte[] { 1, 1, 3, 1, 4, 1 });
            outputCount['\xfb'] = new ProcessType('\xfb', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
            outputCount['\xf9'] = new ProcessType('\xf9', 103, new byte[] { 2, 1, 1, 4, 1, 2 });
            // The stop symbol has value -1 because it is never summed. Its pattern has seven
            // elements totalling 13 modules.
            outputCount['\xff'] = new ProcessType('\xff', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
        }

        /// <summary>
        /// Returns the data unchanged. This class only encodes set A, so no set choosing or
        /// switching is applied.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            return originalData;
        }
        #endregion
    }
}
