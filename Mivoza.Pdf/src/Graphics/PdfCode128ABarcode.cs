/*
 * Defines Code 128 set A. It narrows the allowed characters to the set A range and fills
 * symbolTable with one fixed entry for each data character and control key. It encodes data
 * without conversion. Because GetDataToEncode here returns the data unchanged and leaves
 * symbolTable alone, the base GetCheckSumSymbols sums over the table built by Initialize, starting
 * from the value 103 of start key '\xf9'. Since isMixedBarcode is false, it picks the checksum
 * through GetSymbolByValue. The mixed-set encoder in PdfCode128Barcode also creates an instance of
 * this class and copies entries out of its SymbolTable, including the '\xfc', '\xfb' and '\xf4'
 * entries it emits for set changes and shifts.
 */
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
        /// Same character as the '\xf4' entry below, set A value 98. The mixed encoder writes it as
        /// a literal, not through this name, to shift a single B-only character inside an A run.
        /// </summary>
        internal const char ShiftSymbol = 'ô';
        /// <summary>
        /// Same character as the '\xfc' entry, value 99. The mixed encoder emits it from set A when
        /// four or more digits follow.
        /// </summary>
        internal const char CodeCSymbol = 'ü';
        /// <summary>
        /// Same character as the '\xfb' entry, value 100. The mixed encoder emits it from set A
        /// when the current and next characters are both allowed in set B.
        /// </summary>
        internal const char CodeBSymbol = 'û';

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode128ABarcode"/> class.
        /// </summary>
        public PdfCode128ABarcode()
            : base()
        {
            // Assigned after the base constructor, which sets the flag to true. With false,
            // GetCheckSumSymbols chooses the checksum through GetSymbolByValue instead of adding
            // checkSumOffset, which only the base GetDataToEncode sets.
            isMixedBarcode = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode128ABarcode"/> class.
        /// </summary>
        /// <param name="data">The data to encode.</param>
        public PdfCode128ABarcode(string data)
            : base(data)
        {
            // base(data) runs the base parameterless constructor and assigns Data before this
            // line, so the flag is false once either constructor here finishes.
            isMixedBarcode = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fills symbolTable with the set A symbol table. base.Initialize runs first so that the
        /// allowed-symbol list and stop symbol set here replace the base values.
        /// </summary>
        protected override void Initialize()
        {
            // The base call also sets stopSymbol to '\xff', a zero intercharacter gap and an
            // enabled but hidden checksum. Those settings stay in effect here.
            base.Initialize();

            // Key of the '\xf9' entry at the end of the table, value 103, which seeds the
            // checksum. For data "A" the sum is 103 + 33 × 1 = 136, and 136 mod 103 = 33.
            startSymbol = '\xf9';
            // 101 characters: the 32 control codes 0x00 to 0x1F, the 64 characters from space to
            // '_', and '\xf0' to '\xf4'. Unlike the base list, it has no '`', no lowercase
            // letters, no '{' to '~' and no 0x7F. Each listed character has an entry below, and
            // the mixed encoder tests membership in this list to decide whether set A can take a
            // character.
            allowedSymbols = "\0\x01\x02\x03\x04\x05\x06\x07\x08\t\n\v\f\r\x0e\x0f\x10\x11\x12\x13\x14\x15\x16\x17\x18\x19\x1a\x1b\x1c\x1d\x1e\x1f" + " !\"#$%&'()*+,-./0123456789:;<=>?" + "@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_" + "\xf0\xf1\xf2\xf3\xf4";

            // Each entry holds its key, the numeric value used in the weighted checksum, and a
            // pattern array. The control codes 0x00 to 0x1F take values 64 to 95 in order, so
            // '\x01' is 65 and '\x1f' is 95.
            symbolTable['\0'] = new BarcodeSymbol('\0', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
            symbolTable['\x01'] = new BarcodeSymbol('\x01', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
            symbolTable['\x02'] = new BarcodeSymbol('\x02', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
            symbolTable['\x03'] = new BarcodeSymbol('\x03', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
            symbolTable['\x04'] = new BarcodeSymbol('\x04', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
            symbolTable['\x05'] = new BarcodeSymbol('\x05', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
            symbolTable['\x06'] = new BarcodeSymbol('\x06', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
            symbolTable['\a'] = new BarcodeSymbol('\a', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            symbolTable['\b'] = new BarcodeSymbol('\b', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            symbolTable['\t'] = new BarcodeSymbol('\t', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            symbolTable['\n'] = new BarcodeSymbol('\n', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            symbolTable['\v'] = new BarcodeSymbol('\v', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            symbolTable['\f'] = new BarcodeSymbol('\f', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            symbolTable['\r'] = new BarcodeSymbol('\r', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            symbolTable['\x0e'] = new BarcodeSymbol('\x0e', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            symbolTable['\x0f'] = new BarcodeSymbol('\x0f', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            symbolTable['\x10'] = new BarcodeSymbol('\x10', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            symbolTable['\x11'] = new BarcodeSymbol('\x11', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            symbolTable['\x12'] = new BarcodeSymbol('\x12', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            symbolTable['\x13'] = new BarcodeSymbol('\x13', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            symbolTable['\x14'] = new BarcodeSymbol('\x14', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            symbolTable['\x15'] = new BarcodeSymbol('\x15', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            symbolTable['\x16'] = new BarcodeSymbol('\x16', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            symbolTable['\x17'] = new BarcodeSymbol('\x17', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            symbolTable['\x18'] = new BarcodeSymbol('\x18', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            symbolTable['\x19'] = new BarcodeSymbol('\x19', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            symbolTable['\x1a'] = new BarcodeSymbol('\x1a', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            symbolTable['\x1b'] = new BarcodeSymbol('\x1b', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            symbolTable['\x1c'] = new BarcodeSymbol('\x1c', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            symbolTable['\x1d'] = new BarcodeSymbol('\x1d', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            symbolTable['\x1e'] = new BarcodeSymbol('\x1e', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            symbolTable['\x1f'] = new BarcodeSymbol('\x1f', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
            // Space to '_' take values 0 to 63 in order, so '0' is 16 and 'A' is 33. Together with
            // the control codes they cover each value from 0 to 95 once.
            symbolTable[' '] = new BarcodeSymbol(' ', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
            symbolTable['!'] = new BarcodeSymbol('!', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
            symbolTable['"'] = new BarcodeSymbol('\"', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
            symbolTable['#'] = new BarcodeSymbol('#', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
            symbolTable['$'] = new BarcodeSymbol('$', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
            symbolTable['%'] = new BarcodeSymbol('%', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
            symbolTable['&'] = new BarcodeSymbol('&', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
            symbolTable['\''] = new BarcodeSymbol('\'', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
            symbolTable['('] = new BarcodeSymbol('(', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
            symbolTable[')'] = new BarcodeSymbol(')', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
            symbolTable['*'] = new BarcodeSymbol('*', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
            symbolTable['+'] = new BarcodeSymbol('+', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
            symbolTable[','] = new BarcodeSymbol(',', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
            symbolTable['-'] = new BarcodeSymbol('-', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
            symbolTable['.'] = new BarcodeSymbol('.', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
            symbolTable['/'] = new BarcodeSymbol('/', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
            symbolTable['0'] = new BarcodeSymbol('0', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
            symbolTable['1'] = new BarcodeSymbol('1', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
            symbolTable['2'] = new BarcodeSymbol('2', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
            symbolTable['3'] = new BarcodeSymbol('3', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
            symbolTable['4'] = new BarcodeSymbol('4', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
            symbolTable['5'] = new BarcodeSymbol('5', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
            symbolTable['6'] = new BarcodeSymbol('6', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
            symbolTable['7'] = new BarcodeSymbol('7', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
            symbolTable['8'] = new BarcodeSymbol('8', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
            symbolTable['9'] = new BarcodeSymbol('9', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
            symbolTable[':'] = new BarcodeSymbol(':', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
            symbolTable[';'] = new BarcodeSymbol(';', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
            symbolTable['<'] = new BarcodeSymbol('<', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
            symbolTable['='] = new BarcodeSymbol('=', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
            symbolTable['>'] = new BarcodeSymbol('>', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
            symbolTable['?'] = new BarcodeSymbol('?', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
            symbolTable['@'] = new BarcodeSymbol('@', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
            symbolTable['A'] = new BarcodeSymbol('A', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
            symbolTable['B'] = new BarcodeSymbol('B', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
            symbolTable['C'] = new BarcodeSymbol('C', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
            symbolTable['D'] = new BarcodeSymbol('D', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
            symbolTable['E'] = new BarcodeSymbol('E', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
            symbolTable['F'] = new BarcodeSymbol('F', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
            symbolTable['G'] = new BarcodeSymbol('G', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
            symbolTable['H'] = new BarcodeSymbol('H', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
            symbolTable['I'] = new BarcodeSymbol('I', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
            symbolTable['J'] = new BarcodeSymbol('J', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
            symbolTable['K'] = new BarcodeSymbol('K', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
            symbolTable['L'] = new BarcodeSymbol('L', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
            symbolTable['M'] = new BarcodeSymbol('M', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
            symbolTable['N'] = new BarcodeSymbol('N', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
            symbolTable['O'] = new BarcodeSymbol('O', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
            symbolTable['P'] = new BarcodeSymbol('P', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
            symbolTable['Q'] = new BarcodeSymbol('Q', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
            symbolTable['R'] = new BarcodeSymbol('R', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
            symbolTable['S'] = new BarcodeSymbol('S', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
            symbolTable['T'] = new BarcodeSymbol('T', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
            symbolTable['U'] = new BarcodeSymbol('U', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
            symbolTable['V'] = new BarcodeSymbol('V', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
            symbolTable['W'] = new BarcodeSymbol('W', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
            symbolTable['X'] = new BarcodeSymbol('X', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
            symbolTable['Y'] = new BarcodeSymbol('Y', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
            symbolTable['Z'] = new BarcodeSymbol('Z', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
            symbolTable['['] = new BarcodeSymbol('[', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
            symbolTable['\\'] = new BarcodeSymbol('\\', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
            symbolTable[']'] = new BarcodeSymbol(']', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
            symbolTable['^'] = new BarcodeSymbol('^', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
            symbolTable['_'] = new BarcodeSymbol('_', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
            // The keys '\xf0' to '\xf4' carry 102, 97, 96, 101 and 98, not in key order.
            symbolTable['\xf0'] = new BarcodeSymbol('\xf0', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
            symbolTable['\xf1'] = new BarcodeSymbol('\xf1', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            symbolTable['\xf2'] = new BarcodeSymbol('\xf2', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
            symbolTable['\xf3'] = new BarcodeSymbol('\xf3', 101, new byte[] { 3, 1, 1, 1, 4, 1 });
            symbolTable['\xf4'] = new BarcodeSymbol('\xf4', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            // '\xfc' (99) and '\xfb' (100) are absent from allowedSymbols. The mixed encoder
            // copies them as the set-change entries it emits while in set A.
            symbolTable['\xfc'] = new BarcodeSymbol('\xfc', 99, new byte[] { 1, 1, 3, 1, 4, 1 });
            symbolTable['\xfb'] = new BarcodeSymbol('\xfb', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
            // Start entry, reached through startSymbol. Its value 103 is the checksum seed.
            symbolTable['\xf9'] = new BarcodeSymbol('\xf9', 103, new byte[] { 2, 1, 1, 4, 1, 2 });
            // Stop entry under the '\xff' key that base.Initialize assigns to stopSymbol. Its
            // value -1 lies outside the 0 to 103 range of the other entries, and its pattern array
            // has seven elements where all others have six.
            symbolTable['\xff'] = new BarcodeSymbol('\xff', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
        }

        /// <summary>
        /// Each data character is its own key in the table from Initialize, so checksum weights are
        /// plain character positions. For "AB" the sum is 103 + 33 × 1 + 34 × 2 = 204, and 204 mod
        /// 103 = 101.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            return originalData;
        }
        #endregion
    }
}
