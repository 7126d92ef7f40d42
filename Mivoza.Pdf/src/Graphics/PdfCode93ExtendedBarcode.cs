/*
 * Turns text made of any code point from 0 to 127 into a longer string that uses a smaller
 * character set, by replacing each character with a fixed sequence of one or two characters.
 * Initialize extends the inherited setup: it widens the accepted characters to the full 0–127
 * range and builds the lookup table. GetDataToEncode reads that table for each input character, so
 * Initialize must have run first. The expanded string, not the original text, is what this class
 * returns for encoding.
 */
using System.Text;
using System.Linq;
using System.Collections.Generic;
namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Keeps the inherited symbol handling and changes only which characters are accepted and how
    /// each is rewritten before encoding.
    /// </summary>
    public class PdfCode93ExtendedBarcode : PdfCode93Barcode
    {
        //initializes instance of PdfCode93ExtendedBarcode
        public PdfCode93ExtendedBarcode(){}

        //initializes instance of PdfCode93ExtendedBarcode
        public PdfCode93ExtendedBarcode(string data) : base(data){}

        /// <summary>
        /// Maps each code point from 0 to 127 to its replacement sequence. It stays null until
        /// Initialize runs, and it is only filled, never changed, after that.
        /// </summary>
        Dictionary<char, char[]> extendedSymbols;

        /// <summary>
        /// Runs the inherited setup, then replaces what the base class put in allowedSymbols and
        /// creates extendedSymbols.
        /// </summary>
        protected override void Initialize()
        {
            // This must run first so that the assignment to allowedSymbols below overwrites the
            // inherited value rather than being overwritten by it.
            base.Initialize();

            #region code_93_allowed_characters
            // Lists every code point from 0 to 127 in order. It must stay in step with the keys of
            // extendedSymbols, because characters accepted here are looked up there without a
            // fallback.
            allowedSymbols = "\0\x0001\x0002\x0003\x0004\x0005\x0006\x0007\x0008\x0009\x000A\x000B\x000C\x000D\x000E\x000F\x0010\x0011\x0012\x0013\x0014\x0015\x0016\x0017\x0018\x0019\x001A\x001B\x001C\x001D\x001E\x001F !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\x007F";
            #endregion

            #region code_93_extended_input_symbols
            // A new dictionary is created on each call, so running Initialize again rebuilds the
            // table from scratch instead of adding to the old one.
            extendedSymbols = new Dictionary<char, char[]>();
            // NUL is grouped with the 'ü' sequences. It takes letter 'U', which falls after the
            // A–T letters that codes 27–31, 59–63, 91–95 and 123–127 share among them.
            extendedSymbols[(char)0] = new char[2] { 'ü', 'U' };
            // Codes 1 to 26 pair 'û' with the letter at the same position in the alphabet, for
            // example code 3 becomes 'û','C'.
            extendedSymbols[(char)1] = new char[2] { 'û', 'A' };
            extendedSymbols[(char)2] = new char[2] { 'û', 'B' };
            extendedSymbols[(char)3] = new char[2] { 'û', 'C' };
            extendedSymbols[(char)4] = new char[2] { 'û', 'D' };
            extendedSymbols[(char)5] = new char[2] { 'û', 'E' };
            extendedSymbols[(char)6] = new char[2] { 'û', 'F' };
            extendedSymbols[(char)7] = new char[2] { 'û', 'G' };
            extendedSymbols[(char)8] = new char[2] { 'û', 'H' };
            extendedSymbols[(char)9] = new char[2] { 'û', 'I' };
            extendedSymbols[(char)10] = new char[2] { 'û', 'J' };
            extendedSymbols[(char)11] = new char[2] { 'û', 'K' };
            extendedSymbols[(char)12] = new char[2] { 'û', 'L' };
            extendedSymbols[(char)13] = new char[2] { 'û', 'M' };
            extendedSymbols[(char)14] = new char[2] { 'û', 'N' };
            extendedSymbols[(char)15] = new char[2] { 'û', 'O' };
            extendedSymbols[(char)16] = new char[2] { 'û', 'P' };
            extendedSymbols[(char)17] = new char[2] { 'û', 'Q' };
            extendedSymbols[(char)18] = new char[2] { 'û', 'R' };
            extendedSymbols[(char)19] = new char[2] { 'û', 'S' };
            extendedSymbols[(char)20] = new char[2] { 'û', 'T' };
            extendedSymbols[(char)21] = new char[2] { 'û', 'U' };
            extendedSymbols[(char)22] = new char[2] { 'û', 'V' };
            extendedSymbols[(char)23] = new char[2] { 'û', 'W' };
            extendedSymbols[(char)24] = new char[2] { 'û', 'X' };
            extendedSymbols[(char)25] = new char[2] { 'û', 'Y' };
            extendedSymbols[(char)26] = new char[2] { 'û', 'Z' };
            // Codes 27 to 31 continue the 'ü' prefix with letters A to E.
            extendedSymbols[(char)27] = new char[2] { 'ü', 'A' };
            extendedSymbols[(char)28] = new char[2] { 'ü', 'B' };
            extendedSymbols[(char)29] = new char[2] { 'ü', 'C' };
            extendedSymbols[(char)30] = new char[2] { 'ü', 'D' };
            extendedSymbols[(char)31] = new char[2] { 'ü', 'E' };
            // Space is one of the characters that passes through unchanged as a single character.
            extendedSymbols[(char)32] = new char[1] { ' ' };
            // Codes 33 to 47 pair 'ý' with letters A to O in order, so '!' (33) becomes 'ý','A'
            // and '/' (47) becomes 'ý','O'.
            extendedSymbols[(char)33] = new char[2] { 'ý', 'A' };
            extendedSymbols[(char)34] = new char[2] { 'ý', 'B' };
            extendedSymbols[(char)35] = new char[2] { 'ý', 'C' };
            extendedSymbols[(char)36] = new char[2] { 'ý', 'D' };
            extendedSymbols[(char)37] = new char[2] { 'ý', 'E' };
            extendedSymbols[(char)38] = new char[2] { 'ý', 'F' };
            extendedSymbols[(char)39] = new char[2] { 'ý', 'G' };
            extendedSymbols[(char)40] = new char[2] { 'ý', 'H' };
            extendedSymbols[(char)41] = new char[2] { 'ý', 'I' };
            extendedSymbols[(char)42] = new char[2] { 'ý', 'J' };
            extendedSymbols[(char)43] = new char[2] { 'ý', 'K' };
            extendedSymbols[(char)44] = new char[2] { 'ý', 'L' };
            extendedSymbols[(char)45] = new char[2] { 'ý', 'M' };
            extendedSymbols[(char)46] = new char[2] { 'ý', 'N' };
            extendedSymbols[(char)47] = new char[2] { 'ý', 'O' };
            // Digits map to themselves as single characters.
            extendedSymbols[(char)48] = new char[1] { '0' };
            extendedSymbols[(char)49] = new char[1] { '1' };
            extendedSymbols[(char)50] = new char[1] { '2' };
            extendedSymbols[(char)51] = new char[1] { '3' };
            extendedSymbols[(char)52] = new char[1] { '4' };
            extendedSymbols[(char)53] = new char[1] { '5' };
            extendedSymbols[(char)54] = new char[1] { '6' };
            extendedSymbols[(char)55] = new char[1] { '7' };
            extendedSymbols[(char)56] = new char[1] { '8' };
            extendedSymbols[(char)57] = new char[1] { '9' };
            // Colon breaks the 'ý' run and jumps to letter 'Z'.
            extendedSymbols[(char)58] = new char[2] { 'ý', 'Z' };
            // Codes 59 to 63 go back to the 'ü' prefix with letters F to J.
            extendedSymbols[(char)59] = new char[2] { 'ü', 'F' };
            extendedSymbols[(char)60] = new char[2] { 'ü', 'G' };
            extendedSymbols[(char)61] = new char[2] { 'ü', 'H' };
            extendedSymbols[(char)62] = new char[2] { 'ü', 'I' };
            extendedSymbols[(char)63] = new char[2] { 'ü', 'J' };
            // '@' takes 'ü','V', outside the letter runs used by its neighbours.
            extendedSymbols[(char)64] = new char[2] { 'ü', 'V' };
            // Uppercase letters map to themselves as single characters.
            extendedSymbols[(char)65] = new char[1] { 'A' };
            extendedSymbols[(char)66] = new char[1] { 'B' };
            extendedSymbols[(char)67] = new char[1] { 'C' };
            extendedSymbols[(char)68] = new char[1] { 'D' };
            extendedSymbols[(char)69] = new char[1] { 'E' };
            extendedSymbols[(char)70] = new char[1] { 'F' };
            extendedSymbols[(char)71] = new char[1] { 'G' };
            extendedSymbols[(char)72] = new char[1] { 'H' };
            extendedSymbols[(char)73] = new char[1] { 'I' };
            extendedSymbols[(char)74] = new char[1] { 'J' };
            extendedSymbols[(char)75] = new char[1] { 'K' };
            extendedSymbols[(char)76] = new char[1] { 'L' };
            extendedSymbols[(char)77] = new char[1] { 'M' };
            extendedSymbols[(char)78] = new char[1] { 'N' };
            extendedSymbols[(char)79] = new char[1] { 'O' };
            extendedSymbols[(char)80] = new char[1] { 'P' };
            extendedSymbols[(char)81] = new char[1] { 'Q' };
            extendedSymbols[(char)82] = new char[1] { 'R' };
            extendedSymbols[(char)83] = new char[1] { 'S' };
            extendedSymbols[(char)84] = new char[1] { 'T' };
            extendedSymbols[(char)85] = new char[1] { 'U' };
            extendedSymbols[(char)86] = new char[1] { 'V' };
            extendedSymbols[(char)87] = new char[1] { 'W' };
            extendedSymbols[(char)88] = new char[1] { 'X' };
            extendedSymbols[(char)89] = new char[1] { 'Y' };
            extendedSymbols[(char)90] = new char[1] { 'Z' };
            // Codes 91 to 95 continue the 'ü' prefix with letters K to O.
            extendedSymbols[(char)91] = new char[2] { 'ü', 'K' };
            extendedSymbols[(char)92] = new char[2] { 'ü', 'L' };
            extendedSymbols[(char)93] = new char[2] { 'ü', 'M' };
            extendedSymbols[(char)94] = new char[2] { 'ü', 'N' };
            extendedSymbols[(char)95] = new char[2] { 'ü', 'O' };
            // The backquote takes 'ü','W'.
            extendedSymbols[(char)96] = new char[2] { 'ü', 'W' };
            // Lowercase letters become 'þ' plus the matching uppercase letter, found by
            // subtracting 96 from the code: 'a' (97) gives position 1, which is 'A'.
            extendedSymbols[(char)97] = new char[2] { 'þ', 'A' };
            extendedSymbols[(char)98] = new char[2] { 'þ', 'B' };
            extendedSymbols[(char)99] = new char[2] { 'þ', 'C' };
            extendedSymbols[(char)100] = new char[2] { 'þ', 'D' };
            extendedSymbols[(char)101] = new char[2] { 'þ', 'E' };
            extendedSymbols[(char)102] = new char[2] { 'þ', 'F' };
            extendedSymbols[(char)103] = new char[2] { 'þ', 'G' };
            extendedSymbols[(char)104] = new char[2] { 'þ', 'H' };
            extendedSymbols[(char)105] = new char[2] { 'þ', 'I' };
            extendedSymbols[(char)106] = new char[2] { 'þ', 'J' };
            extendedSymbols[(char)107] = new char[2] { 'þ', 'K' };
            extendedSymbols[(char)108] = new char[2] { 'þ', 'L' };
            extendedSymbols[(char)109] = new char[2] { 'þ', 'M' };
            extendedSymbols[(char)110] = new char[2] { 'þ', 'N' };
            extendedSymbols[(char)111] = new char[2] { 'þ', 'O' };
            extendedSymbols[(char)112] = new char[2] { 'þ', 'P' };
            extendedSymbols[(char)113] = new char[2] { 'þ', 'Q' };
            extendedSymbols[(char)114] = new char[2] { 'þ', 'R' };
            extendedSymbols[(char)115] = new char[2] { 'þ', 'S' };
            extendedSymbols[(char)116] = new char[2] { 'þ', 'T' };
            extendedSymbols[(char)117] = new char[2] { 'þ', 'U' };
            extendedSymbols[(char)118] = new char[2] { 'þ', 'V' };
            extendedSymbols[(char)119] = new char[2] { 'þ', 'W' };
            extendedSymbols[(char)120] = new char[2] { 'þ', 'X' };
            extendedSymbols[(char)121] = new char[2] { 'þ', 'Y' };
            extendedSymbols[(char)122] = new char[2] { 'þ', 'Z' };
            // Codes 123 to 127 end the 'ü' prefix with letters P to T.
            extendedSymbols[(char)123] = new char[2] { 'ü', 'P' };
            extendedSymbols[(char)124] = new char[2] { 'ü', 'Q' };
            extendedSymbols[(char)125] = new char[2] { 'ü', 'R' };
            extendedSymbols[(char)126] = new char[2] { 'ü', 'S' };
            extendedSymbols[(char)127] = new char[2] { 'ü', 'T' };
            #endregion
        }

        /// <summary>
        /// Builds the result by concatenating the table entry for each input character in order.
        /// The output is between n and 2n characters long for n input characters. For example,
        /// "Az!" becomes 'A', then 'þ','Z', then 'ý','A', giving "AþZýA". An empty input gives an
        /// empty string.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            var sb = new StringBuilder();

            for (var i = 0; i < originalData.Length; i++)
            {
                // The dictionary indexer throws KeyNotFoundException for any character above 127,
                // because only keys 0 to 127 exist.
                var data = extendedSymbols[originalData[i]];

                if (data != null)
                {
                    for (var d = 0; d < data.Length; d++)
                        sb.Append(data[d]);
                }
            }

            // Returns the expanded text; the caller receives this instead of the original string.
            return sb.ToString();
        }
    }
}
