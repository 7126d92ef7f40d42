using System.Text;
using System.Linq;
using System.Collections.Generic;
namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Extends the base Code 93 symbol set to all 128 seven-bit characters by rewriting each input
    /// character as one or two base symbols before encoding.
    /// </summary>
    public class PdfCode93ExtendedBarcode : PdfCode93Barcode
    {
        //initializes instance of PdfCode93ExtendedBarcode
        public PdfCode93ExtendedBarcode(){}

        //initializes instance of PdfCode93ExtendedBarcode
        public PdfCode93ExtendedBarcode(string data) : base(data){}

        /// <summary>
        /// Built in Initialize and keyed by every code point from 0 to 127. Each value holds either
        /// the character itself or a prefix symbol followed by a letter.
        /// </summary>
        Dictionary<char, char[]> generatorList;

        protected override void Initialize()
        {
            // Runs first so that the base setup happens before allowedSymbols is replaced with the
            // full 7-bit range below.
            base.Initialize();

            #region code_93_allowed_characters
            // Lists every code point from 0 to 127 in order. It must stay in step with the keys of
            // generatorList, because characters accepted here are looked up there without a
            // fallback.
            allowedSymbols = "\0\x0001\x0002\x0003\x0004\x0005\x0006\x0007\x0008\x0009\x000A\x000B\x000C\x000D\x000E\x000F\x0010\x0011\x0012\x0013\x0014\x0015\x0016\x0017\x0018\x0019\x001A\x001B\x001C\x001D\x001E\x001F !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\x007F";
            #endregion

            #region code_93_extended_input_symbols
            // The same character may appear under different prefixes. For example, 0 maps to
            // 'ü','U' and 21 maps to 'û','U'. Changing a prefix or letter here changes what the
            // printed code means.
            generatorList = new Dictionary<char, char[]>();
            generatorList[(char)0] = new char[2] { 'ü', 'U' };
            generatorList[(char)1] = new char[2] { 'û', 'A' };
            generatorList[(char)2] = new char[2] { 'û', 'B' };
            generatorList[(char)3] = new char[2] { 'û', 'C' };
            generatorList[(char)4] = new char[2] { 'û', 'D' };
            generatorList[(char)5] = new char[2] { 'û', 'E' };
            generatorList[(char)6] = new char[2] { 'û', 'F' };
            generatorList[(char)7] = new char[2] { 'û', 'G' };
            generatorList[(char)8] = new char[2] { 'û', 'H' };
            generatorList[(char)9] = new char[2] { 'û', 'I' };
            generatorList[(char)10] = new char[2] { 'û', 'J' };
            generatorList[(char)11] = new char[2] { 'û', 'K' };
            generatorList[(char)12] = new char[2] { 'û', 'L' };
            generatorList[(char)13] = new char[2] { 'û', 'M' };
            generatorList[(char)14] = new char[2] { 'û', 'N' };
            generatorList[(char)15] = new char[2] { 'û', 'O' };
            generatorList[(char)16] = new char[2] { 'û', 'P' };
            generatorList[(char)17] = new char[2] { 'û', 'Q' };
            generatorList[(char)18] = new char[2] { 'û', 'R' };
            generatorList[(char)19] = new char[2] { 'û', 'S' };
            generatorList[(char)20] = new char[2] { 'û', 'T' };
            generatorList[(char)21] = new char[2] { 'û', 'U' };
            generatorList[(char)22] = new char[2] { 'û', 'V' };
            generatorList[(char)23] = new char[2] { 'û', 'W' };
            generatorList[(char)24] = new char[2] { 'û', 'X' };
            generatorList[(char)25] = new char[2] { 'û', 'Y' };
            generatorList[(char)26] = new char[2] { 'û', 'Z' };
            generatorList[(char)27] = new char[2] { 'ü', 'A' };
            generatorList[(char)28] = new char[2] { 'ü', 'B' };
            generatorList[(char)29] = new char[2] { 'ü', 'C' };
            generatorList[(char)30] = new char[2] { 'ü', 'D' };
            generatorList[(char)31] = new char[2] { 'ü', 'E' };
            // Space, digits and uppercase letters map to themselves as one symbol. Everything else
            // costs two symbols.
            generatorList[(char)32] = new char[1] { ' ' };
            generatorList[(char)33] = new char[2] { 'ý', 'A' };
            generatorList[(char)34] = new char[2] { 'ý', 'B' };
            generatorList[(char)35] = new char[2] { 'ý', 'C' };
            generatorList[(char)36] = new char[2] { 'ý', 'D' };
            generatorList[(char)37] = new char[2] { 'ý', 'E' };
            generatorList[(char)38] = new char[2] { 'ý', 'F' };
            generatorList[(char)39] = new char[2] { 'ý', 'G' };
            generatorList[(char)40] = new char[2] { 'ý', 'H' };
            generatorList[(char)41] = new char[2] { 'ý', 'I' };
            generatorList[(char)42] = new char[2] { 'ý', 'J' };
            generatorList[(char)43] = new char[2] { 'ý', 'K' };
            generatorList[(char)44] = new char[2] { 'ý', 'L' };
            generatorList[(char)45] = new char[2] { 'ý', 'M' };
            generatorList[(char)46] = new char[2] { 'ý', 'N' };
            generatorList[(char)47] = new char[2] { 'ý', 'O' };
            generatorList[(char)48] = new char[1] { '0' };
            generatorList[(char)49] = new char[1] { '1' };
            generatorList[(char)50] = new char[1] { '2' };
            generatorList[(char)51] = new char[1] { '3' };
            generatorList[(char)52] = new char[1] { '4' };
            generatorList[(char)53] = new char[1] { '5' };
            generatorList[(char)54] = new char[1] { '6' };
            generatorList[(char)55] = new char[1] { '7' };
            generatorList[(char)56] = new char[1] { '8' };
            generatorList[(char)57] = new char[1] { '9' };
            generatorList[(char)58] = new char[2] { 'ý', 'Z' };
            generatorList[(char)59] = new char[2] { 'ü', 'F' };
            generatorList[(char)60] = new char[2] { 'ü', 'G' };
            generatorList[(char)61] = new char[2] { 'ü', 'H' };
            generatorList[(char)62] = new char[2] { 'ü', 'I' };
            generatorList[(char)63] = new char[2] { 'ü', 'J' };
            generatorList[(char)64] = new char[2] { 'ü', 'V' };
            generatorList[(char)65] = new char[1] { 'A' };
            generatorList[(char)66] = new char[1] { 'B' };
            generatorList[(char)67] = new char[1] { 'C' };
            generatorList[(char)68] = new char[1] { 'D' };
            generatorList[(char)69] = new char[1] { 'E' };
            generatorList[(char)70] = new char[1] { 'F' };
            generatorList[(char)71] = new char[1] { 'G' };
            generatorList[(char)72] = new char[1] { 'H' };
            generatorList[(char)73] = new char[1] { 'I' };
            generatorList[(char)74] = new char[1] { 'J' };
            generatorList[(char)75] = new char[1] { 'K' };
            generatorList[(char)76] = new char[1] { 'L' };
            generatorList[(char)77] = new char[1] { 'M' };
            generatorList[(char)78] = new char[1] { 'N' };
            generatorList[(char)79] = new char[1] { 'O' };
            generatorList[(char)80] = new char[1] { 'P' };
            generatorList[(char)81] = new char[1] { 'Q' };
            generatorList[(char)82] = new char[1] { 'R' };
            generatorList[(char)83] = new char[1] { 'S' };
            generatorList[(char)84] = new char[1] { 'T' };
            generatorList[(char)85] = new char[1] { 'U' };
            generatorList[(char)86] = new char[1] { 'V' };
            generatorList[(char)87] = new char[1] { 'W' };
            generatorList[(char)88] = new char[1] { 'X' };
            generatorList[(char)89] = new char[1] { 'Y' };
            generatorList[(char)90] = new char[1] { 'Z' };
            generatorList[(char)91] = new char[2] { 'ü', 'K' };
            generatorList[(char)92] = new char[2] { 'ü', 'L' };
            generatorList[(char)93] = new char[2] { 'ü', 'M' };
            generatorList[(char)94] = new char[2] { 'ü', 'N' };
            generatorList[(char)95] = new char[2] { 'ü', 'O' };
            generatorList[(char)96] = new char[2] { 'ü', 'W' };
            generatorList[(char)97] = new char[2] { 'þ', 'A' };
            generatorList[(char)98] = new char[2] { 'þ', 'B' };
            generatorList[(char)99] = new char[2] { 'þ', 'C' };
            generatorList[(char)100] = new char[2] { 'þ', 'D' };
            generatorList[(char)101] = new char[2] { 'þ', 'E' };
            generatorList[(char)102] = new char[2] { 'þ', 'F' };
            generatorList[(char)103] = new char[2] { 'þ', 'G' };
            generatorList[(char)104] = new char[2] { 'þ', 'H' };
            generatorList[(char)105] = new char[2] { 'þ', 'I' };
            generatorList[(char)106] = new char[2] { 'þ', 'J' };
            generatorList[(char)107] = new char[2] { 'þ', 'K' };
            generatorList[(char)108] = new char[2] { 'þ', 'L' };
            generatorList[(char)109] = new char[2] { 'þ', 'M' };
            generatorList[(char)110] = new char[2] { 'þ', 'N' };
            generatorList[(char)111] = new char[2] { 'þ', 'O' };
            generatorList[(char)112] = new char[2] { 'þ', 'P' };
            generatorList[(char)113] = new char[2] { 'þ', 'Q' };
            generatorList[(char)114] = new char[2] { 'þ', 'R' };
            generatorList[(char)115] = new char[2] { 'þ', 'S' };
            generatorList[(char)116] = new char[2] { 'þ', 'T' };
            generatorList[(char)117] = new char[2] { 'þ', 'U' };
            generatorList[(char)118] = new char[2] { 'þ', 'V' };
            generatorList[(char)119] = new char[2] { 'þ', 'W' };
            generatorList[(char)120] = new char[2] { 'þ', 'X' };
            generatorList[(char)121] = new char[2] { 'þ', 'Y' };
            generatorList[(char)122] = new char[2] { 'þ', 'Z' };
            generatorList[(char)123] = new char[2] { 'ü', 'P' };
            generatorList[(char)124] = new char[2] { 'ü', 'Q' };
            generatorList[(char)125] = new char[2] { 'ü', 'R' };
            generatorList[(char)126] = new char[2] { 'ü', 'S' };
            generatorList[(char)127] = new char[2] { 'ü', 'T' };
            #endregion
        }

        /// <summary>
        /// Expands the text into base symbols. An empty string returns an empty string. The output
        /// is between one and two times the input length; for example, "a1" becomes "þA1", which is
        /// three symbols for two characters.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            var sb = new StringBuilder();

            for (var i = 0; i < originalData.Length; i++)
            {
                // The dictionary indexer throws KeyNotFoundException for any character above 127,
                // so such input fails here rather than being dropped.
                var data = generatorList[originalData[i]];

                if (data != null)
                {
                    // Symbols are appended in array order so that the prefix always comes before
                    // its letter.
                    for (var d = 0; d < data.Length; d++)
                        sb.Append(data[d]);
                }
            }

            return sb.ToString();
        }
    }
}
