using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Code 128 subset B: printable ASCII, DEL and the special symbols, each mapped to a symbol
    /// value and six alternating bar and space widths, with the stop pattern taking seven.
    /// </summary>
    public class PdfCode128BBarcode : PdfCode128Barcode
    {
        /// <summary>
        /// ô, ü and ú are the characters written for symbol values 98, 99 and 101; ô is in
        /// allowedSymbols and can appear in input text, while ü and ú are not.
        /// </summary>
        internal const char nextNames = 'ô';
        internal const char containerHeader = 'ü';
        internal const char timerID = 'ú';

        public PdfCode128BBarcode()
        {
            // This subset-only barcode never switches subsets, so it is not marked as mixed.
            isMixedBarcode = false;
        }

        public PdfCode128BBarcode(string data) : base(data)
        {
            // This is set again here because this constructor calls the base constructor that
            // takes data rather than the parameterless one.
            isMixedBarcode = false;
        }

        protected override void Initialize()
        {
            // The base setup runs first so these assignments replace any start symbol, character
            // set or entries it put in place for the same keys.
            base.Initialize();

            // The start symbol maps to symbol value 104 in the table. It is not listed in
            // allowedSymbols.
            startSymbol = 'ý';
            allowedSymbols = " !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\u007Fðñòóô";

            // Each printable character from space to DEL takes its ASCII code minus 32 as its
            // symbol value, so ' ' is 0, 'A' (65) is 33 and '~' (126) is 94. The six widths of
            // each entry add up to 11 modules, for example 2+1+2+2+2+2 for space.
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
            outputCount['f'] = new ProcessType('f', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
            outputCount['g'] = new ProcessType('g', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            outputCount['h'] = new ProcessType('h', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            outputCount['i'] = new ProcessType('i', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            outputCount['j'] = new ProcessType('j', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            outputCount['k'] = new ProcessType('k', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            outputCount['l'] = new ProcessType('l', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            outputCount['m'] = new ProcessType('m', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            outputCount['n'] = new ProcessType('n', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            outputCount['o'] = new ProcessType('o', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            outputCount['p'] = new ProcessType('p', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            outputCount['q'] = new ProcessType('q', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            outputCount['r'] = new ProcessType('r', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            outputCount['s'] = new ProcessType('s', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            outputCount['t'] = new ProcessType('t', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            outputCount['u'] = new ProcessType('u', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            outputCount['v'] = new ProcessType('v', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            outputCount['w'] = new ProcessType('w', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            outputCount['x'] = new ProcessType('x', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            outputCount['y'] = new ProcessType('y', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            outputCount['z'] = new ProcessType('z', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            outputCount['{'] = new ProcessType('{', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            outputCount['|'] = new ProcessType('|', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            outputCount['}'] = new ProcessType('}', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            outputCount['~'] = new ProcessType('~', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            outputCount['\u007F'] = new ProcessType('\u007F', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
            // The special symbols are not in value order: ð is 102, ñ 97, ò 96, ó 100, ô 98, ü 99,
            // ú 101. Each line pairs a character with its own value, so reordering the lines
            // changes nothing, but editing a value here moves that character to a different bar
            // pattern.
            outputCount['ð'] = new ProcessType('ð', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
            outputCount['ñ'] = new ProcessType('ñ', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            outputCount['ò'] = new ProcessType('ò', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
            outputCount['ó'] = new ProcessType('ó', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
            outputCount[nextNames] = new ProcessType(nextNames, 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            outputCount[containerHeader] = new ProcessType(containerHeader, 99, new byte[] { 1, 1, 3, 1, 4, 1 });
            outputCount[timerID] = new ProcessType(timerID, 101, new byte[] { 3, 1, 1, 1, 4, 1 });
            outputCount[startSymbol] = new ProcessType(startSymbol, 104, new byte[] { 2, 1, 1, 2, 1, 4 });
            // The stop pattern has seven widths while every other entry has six, so code that
            // walks these arrays must use each array's own length. Its value of -1 keeps it out of
            // the symbol values 0 to 104 that the other entries use.
            outputCount['ÿ'] = new ProcessType('ÿ', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
        }

        /// <summary>
        /// Subset B needs no conversion of the text, so the input comes back exactly as given,
        /// including null or empty strings.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            return originalData;
        }
    }
}
