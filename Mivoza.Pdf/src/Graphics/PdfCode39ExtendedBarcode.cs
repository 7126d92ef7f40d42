/*
 * Converts text of 7-bit character codes (0 to 127) into the restricted symbol set of plain Code
 * 39 by rewriting each character as one or two base symbols. Characters that plain Code 39 already
 * has (digits, upper-case letters and space) pass through as one symbol, and the rest become a
 * shift symbol ('$', '%', '/' or '+') followed by a letter. Initialize widens allowedSymbols to
 * all 128 codes and fills the lookup table, and GetDataToEncode then reads that table to return
 * the expanded string in place of the caller's. The table is built only in Initialize, so
 * GetDataToEncode depends on Initialize having run first.
 */
namespace Mivoza.Pdf.Graphics
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Code 39 extended  1D barcode.
    /// </summary>
    public class PdfCode39ExtendedBarcode : PdfCode39Barcode
    {
        /// <summary>
        /// Lookup from each character code 0 to 127 to the one or two base Code 39 symbols that
        /// stand for it; it stays null until Initialize fills it, and it has no entries above 127.
        /// </summary>
        Dictionary<Char, char[]> extendedSymbols;
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode39ExtendedBarcode"/> class.
        /// </summary>
        public PdfCode39ExtendedBarcode()
            : base()
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode39ExtendedBarcode"/> class with specified data.
        /// </summary>
        /// <param name="data">Data to encode.</param>
        public PdfCode39ExtendedBarcode(string data)
            : base(data)
        { }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Initialize()
        {
            // Calling the inherited setup first means the allowedSymbols string assigned below
            // replaces any value the base assigns, not the other way round.
            base.Initialize();
            // C# reads up to four hex digits after \x, so "\x0010" is the single character 0x10,
            // not 0x00 followed by "10". This string therefore lists every code from 0 to 127
            // once, in order, matching the keys of extendedSymbols.
            allowedSymbols = "\0\x001\x002\x003\x004\x005\x006\x007\x008\x009\x00A\x00B\x00C\x00D"
                         + "\x00E\x00F\x0010\x0011\x0012\x0013\x0014\x0015\x0016\x0017\x0018\x0019"
                         + "\x001A\x001B\x001C\x001D\x001E\x001F !\"#$%&'()*+,-./0123456789:;<=>?"
                         + "@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\x007F";     
            // Each key gets its own new array, and every value is non-empty, so each input
            // character adds at least one symbol to the output.
            extendedSymbols = new Dictionary<char, char[]>();
            // Code 0 is not in the '$' run below, which starts at code 1, so it uses the '%' shift
            // with 'U' instead.
            extendedSymbols[(char)0] = new char[] { '%', 'U' };
            // Codes 1 to 26 use '$' followed by the letter at the same position in the alphabet:
            // code 1 gives "$A", and code 13 gives 'A' + 12 = 'M', so "$M".
            extendedSymbols[(char)1] = new char[] { '$', 'A' };
            extendedSymbols[(char)2] = new char[] { '$', 'B' };
            extendedSymbols[(char)3] = new char[] { '$', 'C' };
            extendedSymbols[(char)4] = new char[] { '$', 'D' };
            extendedSymbols[(char)5] = new char[] { '$', 'E' };
            extendedSymbols[(char)6] = new char[] { '$', 'F' };
            extendedSymbols[(char)7] = new char[] { '$', 'G' };
            extendedSymbols[(char)8] = new char[] { '$', 'H' };
            extendedSymbols[(char)9] = new char[] { '$', 'I' };
            extendedSymbols[(char)10] = new char[] { '$', 'J' };
            extendedSymbols[(char)11] = new char[] { '$', 'K' };
            extendedSymbols[(char)12] = new char[] { '$', 'L' };
            extendedSymbols[(char)13] = new char[] { '$', 'M' };
            extendedSymbols[(char)14] = new char[] { '$', 'N' };
            extendedSymbols[(char)15] = new char[] { '$', 'O' };
            extendedSymbols[(char)16] = new char[] { '$', 'P' };
            extendedSymbols[(char)17] = new char[] { '$', 'Q' };
            extendedSymbols[(char)18] = new char[] { '$', 'R' };
            extendedSymbols[(char)19] = new char[] { '$', 'S' };
            extendedSymbols[(char)20] = new char[] { '$', 'T' };
            extendedSymbols[(char)21] = new char[] { '$', 'U' };
            extendedSymbols[(char)22] = new char[] { '$', 'V' };
            extendedSymbols[(char)23] = new char[] { '$', 'W' };
            extendedSymbols[(char)24] = new char[] { '$', 'X' };
            extendedSymbols[(char)25] = new char[] { '$', 'Y' };
            extendedSymbols[(char)26] = new char[] { '$', 'Z' };
            // Codes 27 to 31 continue with the '%' shift, using letters 'A' to 'E'.
            extendedSymbols[(char)27] = new char[] { '%', 'A' };
            extendedSymbols[(char)28] = new char[] { '%', 'B' };
            extendedSymbols[(char)29] = new char[] { '%', 'C' };
            extendedSymbols[(char)30] = new char[] { '%', 'D' };
            extendedSymbols[(char)31] = new char[] { '%', 'E' };
            // Space is a base Code 39 symbol, so it maps to itself as a single character.
            extendedSymbols[(char)32] = new char[] { ' ' };
            // Codes 33 to 47 ('!' to '/') use '/' plus 'A' to 'O' in order; for example '#' (35)
            // is the third in the run and becomes "/C".
            extendedSymbols[(char)33] = new char[] { '/', 'A' };
            extendedSymbols[(char)34] = new char[] { '/', 'B' };
            extendedSymbols[(char)35] = new char[] { '/', 'C' };
            extendedSymbols[(char)36] = new char[] { '/', 'D' };
            extendedSymbols[(char)37] = new char[] { '/', 'E' };
            extendedSymbols[(char)38] = new char[] { '/', 'F' };
            extendedSymbols[(char)39] = new char[] { '/', 'G' };
            extendedSymbols[(char)40] = new char[] { '/', 'H' };
            extendedSymbols[(char)41] = new char[] { '/', 'I' };
            extendedSymbols[(char)42] = new char[] { '/', 'J' };
            extendedSymbols[(char)43] = new char[] { '/', 'K' };
            extendedSymbols[(char)44] = new char[] { '/', 'L' };
            extendedSymbols[(char)45] = new char[] { '/', 'M' };
            extendedSymbols[(char)46] = new char[] { '/', 'N' };
            extendedSymbols[(char)47] = new char[] { '/', 'O' };
            // Digits are base symbols and pass through unchanged as one character each.
            extendedSymbols[(char)48] = new char[] { '0' };
            extendedSymbols[(char)49] = new char[] { '1' };
            extendedSymbols[(char)50] = new char[] { '2' };
            extendedSymbols[(char)51] = new char[] { '3' };
            extendedSymbols[(char)52] = new char[] { '4' };
            extendedSymbols[(char)53] = new char[] { '5' };
            extendedSymbols[(char)54] = new char[] { '6' };
            extendedSymbols[(char)55] = new char[] { '7' };
            extendedSymbols[(char)56] = new char[] { '8' };
            extendedSymbols[(char)57] = new char[] { '9' };
            // ':' (58) breaks from the '%' run around it and takes "/Z", the last slot of the '/'
            // shift.
            extendedSymbols[(char)58] = new char[] { '/', 'Z' };
            // Codes 59 to 63 (';' to '?') resume the '%' shift with 'F' to 'J', following on from
            // 'E' used for code 31.
            extendedSymbols[(char)59] = new char[] { '%', 'F' };
            extendedSymbols[(char)60] = new char[] { '%', 'G' };
            extendedSymbols[(char)61] = new char[] { '%', 'H' };
            extendedSymbols[(char)62] = new char[] { '%', 'I' };
            extendedSymbols[(char)63] = new char[] { '%', 'J' };
            // '@' (64) takes '%' with 'V', after 'U' was used for code 0.
            extendedSymbols[(char)64] = new char[] { '%', 'V' };
            // Upper-case letters are base symbols and map to themselves.
            extendedSymbols[(char)65] = new char[] { 'A' };
            extendedSymbols[(char)66] = new char[] { 'B' };
            extendedSymbols[(char)67] = new char[] { 'C' };
            extendedSymbols[(char)68] = new char[] { 'D' };
            extendedSymbols[(char)69] = new char[] { 'E' };
            extendedSymbols[(char)70] = new char[] { 'F' };
            extendedSymbols[(char)71] = new char[] { 'G' };
            extendedSymbols[(char)72] = new char[] { 'H' };
            extendedSymbols[(char)73] = new char[] { 'I' };
            extendedSymbols[(char)74] = new char[] { 'J' };
            extendedSymbols[(char)75] = new char[] { 'K' };
            extendedSymbols[(char)76] = new char[] { 'L' };
            extendedSymbols[(char)77] = new char[] { 'M' };
            extendedSymbols[(char)78] = new char[] { 'N' };
            extendedSymbols[(char)79] = new char[] { 'O' };
            extendedSymbols[(char)80] = new char[] { 'P' };
            extendedSymbols[(char)81] = new char[] { 'Q' };
            extendedSymbols[(char)82] = new char[] { 'R' };
            extendedSymbols[(char)83] = new char[] { 'S' };
            extendedSymbols[(char)84] = new char[] { 'T' };
            extendedSymbols[(char)85] = new char[] { 'U' };
            extendedSymbols[(char)86] = new char[] { 'V' };
            extendedSymbols[(char)87] = new char[] { 'W' };
            extendedSymbols[(char)88] = new char[] { 'X' };
            extendedSymbols[(char)89] = new char[] { 'Y' };
            extendedSymbols[(char)90] = new char[] { 'Z' };
            // Codes 91 to 95 ('[' to '_') continue the '%' letters with 'K' to 'O'.
            extendedSymbols[(char)91] = new char[] { '%', 'K' };
            extendedSymbols[(char)92] = new char[] { '%', 'L' };
            extendedSymbols[(char)93] = new char[] { '%', 'M' };
            extendedSymbols[(char)94] = new char[] { '%', 'N' };
            extendedSymbols[(char)95] = new char[] { '%', 'O' };
            // The backquote (96) takes "%W", after 'V' was used for '@'.
            extendedSymbols[(char)96] = new char[] { '%', 'W' };
            // Lower-case letters use '+' plus the matching upper-case letter: 'a' (97) gives "+A",
            // and 'z' (122) gives "+Z".
            extendedSymbols[(char)97] = new char[] { '+', 'A' };
            extendedSymbols[(char)98] = new char[] { '+', 'B' };
            extendedSymbols[(char)99] = new char[] { '+', 'C' };
            extendedSymbols[(char)100] = new char[] { '+', 'D' };
            extendedSymbols[(char)101] = new char[] { '+', 'E' };
            extendedSymbols[(char)102] = new char[] { '+', 'F' };
            extendedSymbols[(char)103] = new char[] { '+', 'G' };
            extendedSymbols[(char)104] = new char[] { '+', 'H' };
            extendedSymbols[(char)105] = new char[] { '+', 'I' };
            extendedSymbols[(char)106] = new char[] { '+', 'J' };
            extendedSymbols[(char)107] = new char[] { '+', 'K' };
            extendedSymbols[(char)108] = new char[] { '+', 'L' };
            extendedSymbols[(char)109] = new char[] { '+', 'M' };
            extendedSymbols[(char)110] = new char[] { '+', 'N' };
            extendedSymbols[(char)111] = new char[] { '+', 'O' };
            extendedSymbols[(char)112] = new char[] { '+', 'P' };
            extendedSymbols[(char)113] = new char[] { '+', 'Q' };
            extendedSymbols[(char)114] = new char[] { '+', 'R' };
            extendedSymbols[(char)115] = new char[] { '+', 'S' };
            extendedSymbols[(char)116] = new char[] { '+', 'T' };
            extendedSymbols[(char)117] = new char[] { '+', 'U' };
            extendedSymbols[(char)118] = new char[] { '+', 'V' };
            extendedSymbols[(char)119] = new char[] { '+', 'W' };
            extendedSymbols[(char)120] = new char[] { '+', 'X' };
            extendedSymbols[(char)121] = new char[] { '+', 'Y' };
            extendedSymbols[(char)122] = new char[] { '+', 'Z' };
            // Codes 123 to 127 close the table with '%' plus 'P' to 'T'.
            extendedSymbols[(char)123] = new char[] { '%', 'P' };
            extendedSymbols[(char)124] = new char[] { '%', 'Q' };
            extendedSymbols[(char)125] = new char[] { '%', 'R' };
            extendedSymbols[(char)126] = new char[] { '%', 'S' };
            extendedSymbols[(char)127] = new char[] { '%', 'T' };        
        }

        /// <summary>
        /// Gets data to encode into barcode.
        /// </summary>
        /// <param name="originalData"> Original string.</param>
        /// <returns>String with data to encode into barcode.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            // The output grows by one or two symbols per input character; for example, "a1"
            // becomes "+A" plus "1", giving "+A1" (three symbols).
            StringBuilder str = new StringBuilder();
            // Characters are read one at a time in order, so the order of the shift pairs follows
            // the order of the input.
            for (int i = 0; i < originalData.Length; i++)
            {
                // The Dictionary indexer throws KeyNotFoundException for a character above code
                // 127, so such input stops the conversion rather than being skipped.
                char[] array = extendedSymbols[originalData[i]];
                if (array != null)
                {
                    // The symbols are appended in array order, so the shift symbol always comes
                    // before its letter.
                    for (int j = 0; j < array.Length; j++)
                    {
                        str.Append(array[j]);
                    }
                }
            }
            // An empty input string gives an empty result.
            return str.ToString();
        }
    }
}
