using Mivoza.Pdf.Pcl;
namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Code 128 barcode whose encoded data is always prefixed with the symbol 'ð' and the
    /// ApplicationIdentifier, while the caption shows the identifier in parentheses.
    /// </summary>
    public class PdfEan128Barcode : PdfCode128Barcode
    {
        private string categoryHeader;
        /// <summary>
        /// Printed inside parentheses in the caption and encoded right after 'ð', ahead of the
        /// data.
        /// </summary>
        public string ApplicationIdentifier
        {
            get { return categoryHeader; }
            set { categoryHeader = value; }
        }
        /// <summary>
        /// Both constructors clear isMixedBarcode after the base constructor has run, so the base
        /// setting is always replaced for this type.
        /// </summary>
        public PdfEan128Barcode()
            : base()
        {
            isMixedBarcode = false;
        }
        public PdfEan128Barcode(string data)
            : base(data)
        {
            isMixedBarcode = false;
        }
        /// <summary>
        /// Replaces the base tables after base.Initialize so the entries written here take
        /// precedence over any the base set for the same keys.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // Start symbol 'ý' is given value 104 in the table below, so its pattern comes from
            // that entry.
            startSymbol = 'ý';
            // Every character outside this list is rejected by whatever validates against
            // allowedSymbols; the trailing 'ð' to 'ô' are special symbols rather than printable
            // data.
            allowedSymbols = " !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\u007Fðñòóô";
            // Each entry maps a character to its symbol value and a sequence of bar and space
            // widths; the value is what the check symbol is computed from, so changing it changes
            // every check symbol.
            outputCount[' '] = new ProcessType(' ', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
            outputCount['!'] = new ProcessType('!', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
            outputCount['"'] = new ProcessType('"', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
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
            outputCount['`'] = new ProcessType('`', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
            outputCount['a'] = new ProcessType('a', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
            outputCount['b'] = new ProcessType('b', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
            outputCount['c'] = new ProcessType('c', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
            outputCount['d'] = new ProcessType('d', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
            outputCount['e'] = new ProcessType('e', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
            // 'ÿ' is the only entry with seven widths and value -1, so it is excluded from any
            // value-based lookup that expects a non-negative index.
            outputCount['ÿ'] = new ProcessType('ÿ', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
            outputCount['ý'] = new ProcessType('ý', 104, new byte[] { 2, 1, 1, 2, 1, 4 });
            outputCount['ö'] = new ProcessType('ö', 101, new byte[] { 3, 1, 1, 1, 4, 1 });
            outputCount['õ'] = new ProcessType('õ', 99, new byte[] { 1, 1, 3, 1, 4, 1 });
            outputCount['ô'] = new ProcessType('ô', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            outputCount['ó'] = new ProcessType('ó', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
            outputCount['ò'] = new ProcessType('ò', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
            outputCount['ñ'] = new ProcessType('ñ', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            // 'ð' has value 102; it is the marker that GetDataToEncode puts in front of the
            // identifier.
            outputCount['ð'] = new ProcessType('ð', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
            outputCount['\u007F'] = new ProcessType('\u007F', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
            outputCount['~'] = new ProcessType('~', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            outputCount['}'] = new ProcessType('}', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            outputCount['|'] = new ProcessType('|', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            outputCount['{'] = new ProcessType('{', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            outputCount['z'] = new ProcessType('z', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            outputCount['y'] = new ProcessType('y', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            outputCount['x'] = new ProcessType('x', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            outputCount['w'] = new ProcessType('w', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            outputCount['v'] = new ProcessType('v', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            outputCount['u'] = new ProcessType('u', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            outputCount['t'] = new ProcessType('t', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            outputCount['s'] = new ProcessType('s', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            outputCount['r'] = new ProcessType('r', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            outputCount['q'] = new ProcessType('q', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            outputCount['p'] = new ProcessType('p', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            outputCount['o'] = new ProcessType('o', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            outputCount['n'] = new ProcessType('n', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            outputCount['m'] = new ProcessType('m', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            outputCount['l'] = new ProcessType('l', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            outputCount['k'] = new ProcessType('k', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            outputCount['j'] = new ProcessType('j', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            outputCount['i'] = new ProcessType('i', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            outputCount['h'] = new ProcessType('h', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            outputCount['g'] = new ProcessType('g', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            outputCount['f'] = new ProcessType('f', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
        }
        /// <summary>
        /// Every encoded string starts with 'ð' ahead of the identifier; a null
        /// ApplicationIdentifier concatenates as nothing, so only 'ð' and the data remain.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            return "ð" + categoryHeader + originalData;
        }
        /// <summary>
        /// The caption carries no start, stop or 'ð' symbols; the check symbol is added only when
        /// showCheckSum is set and GetCheckSumSymbols returns a non-null array.
        /// </summary>
        protected override string GetBarcodeText()
        {
            string str = "";
            if (showCheckSum)
            {
                char[] checkSumSymbols = GetCheckSumSymbols();
                if (checkSumSymbols != null)
                    str = new string(checkSumSymbols[0], 1);
            }
            // With an identifier of "01" and data "123", and the check symbol hidden, the caption
            // reads "(01)123".
            return "(" + categoryHeader + ")" + data + str;
        }
        /// <summary>
        /// Order of the result is start symbol, 'ð', identifier, data, check symbol, stop symbol;
        /// the check symbol is placed inside the string passed to GetDataToEncode, so it follows
        /// the identifier and data rather than preceding them.
        /// </summary>
        protected override string GetBarcodeSymbols()
        {
            // Start and stop symbols are dropped when they equal char.MinValue or when
            // showStartStopCharacters is false; the other parts are emitted either way.
            string str1 = startSymbol == char.MinValue || !showStartStopCharacters ? "" : new string(startSymbol, 1);
            string str2 = stopSymbol == char.MinValue || !showStartStopCharacters ? "" : new string(stopSymbol, 1);
            // Unlike GetBarcodeText, this path does not test for null and always reads element 0,
            // so it depends on GetCheckSumSymbols returning at least one symbol here.
            char[] checkSumSymbols = GetCheckSumSymbols();
            string str3 = new string(checkSumSymbols[0], 1);
            return str1 + GetDataToEncode(data + str3) + str2;
        }
    }
}
