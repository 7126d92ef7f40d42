/*
 * Encodes digit strings as Code 128 set C by packing each pair of digits into one char with that
 * numeric value, from 0 to 99, and looking that char up in a table of bar and space widths. FNC1
 * (char 240) passes through as a symbol of its own. Initialize runs the base setup first and then
 * sets the start symbol, the allowed input and the table entries. GetDataToEncode does the
 * packing, and GetCheckSumSymbols reuses it so the checksum weights the same symbols that get
 * encoded. The checksum indexes symbolTable[startSymbol], so it needs a filled table.
 */
using System;
using System.Text;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
    public class PdfCode128CBarcode : PdfCode128Barcode
    {

        /// <summary>
        /// Equal to the keys of the CODE A and CODE B entries that Initialize adds, so these
        /// constants and the table refer to the same symbols.
        /// </summary>
        internal const char CodeASymbol = (Char)250;
        internal const char CodeBSymbol = (Char)251;
        public PdfCode128CBarcode()
        {

        }

        public PdfCode128CBarcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Runs base.Initialize first so that the assignments below replace the base start symbol,
        /// allowed symbols and table entries where the keys overlap.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // The entry under this key has Value 105, which is where the checksum sum starts.
            startSymbol = (Char)254;	// START C
            // These chars are checked against the raw input, while the table below is keyed by the
            // packed pair values, so '7' is allowed here but only char 7 has a table entry.
            allowedSymbols = "0123456789" + (Char)240;

            // Keys are chars 0 to 99, not '0' to '9', because GetDataToEncode turns "07" into char
            // 7 and "42" into char 42. For these entries the key and the Value are equal.
            symbolTable[(Char)0] = new BarcodeSymbol((Char)0, 0, new byte[] { 2, 1, 2, 2, 2, 2 });
            symbolTable[(Char)1] = new BarcodeSymbol((Char)1, 1, new byte[] { 2, 2, 2, 1, 2, 2 });
            symbolTable[(Char)2] = new BarcodeSymbol((Char)2, 2, new byte[] { 2, 2, 2, 2, 2, 1 });
            symbolTable[(Char)3] = new BarcodeSymbol((Char)3, 3, new byte[] { 1, 2, 1, 2, 2, 3 });
            symbolTable[(Char)4] = new BarcodeSymbol((Char)4, 4, new byte[] { 1, 2, 1, 3, 2, 2 });
            symbolTable[(Char)5] = new BarcodeSymbol((Char)5, 5, new byte[] { 1, 3, 1, 2, 2, 2 });
            symbolTable[(Char)6] = new BarcodeSymbol((Char)6, 6, new byte[] { 1, 2, 2, 2, 1, 3 });
            symbolTable[(Char)7] = new BarcodeSymbol((Char)7, 7, new byte[] { 1, 2, 2, 3, 1, 2 });
            symbolTable[(Char)8] = new BarcodeSymbol((Char)8, 8, new byte[] { 1, 3, 2, 2, 1, 2 });
            symbolTable[(Char)9] = new BarcodeSymbol((Char)9, 9, new byte[] { 2, 2, 1, 2, 1, 3 });
            symbolTable[(Char)10] = new BarcodeSymbol((Char)10, 10, new byte[] { 2, 2, 1, 3, 1, 2 });
            symbolTable[(Char)11] = new BarcodeSymbol((Char)11, 11, new byte[] { 2, 3, 1, 2, 1, 2 });
            symbolTable[(Char)12] = new BarcodeSymbol((Char)12, 12, new byte[] { 1, 1, 2, 2, 3, 2 });
            symbolTable[(Char)13] = new BarcodeSymbol((Char)13, 13, new byte[] { 1, 2, 2, 1, 3, 2 });
            symbolTable[(Char)14] = new BarcodeSymbol((Char)14, 14, new byte[] { 1, 2, 2, 2, 3, 1 });
            symbolTable[(Char)15] = new BarcodeSymbol((Char)15, 15, new byte[] { 1, 1, 3, 2, 2, 2 });
            symbolTable[(Char)16] = new BarcodeSymbol((Char)16, 16, new byte[] { 1, 2, 3, 1, 2, 2 });
            symbolTable[(Char)17] = new BarcodeSymbol((Char)17, 17, new byte[] { 1, 2, 3, 2, 2, 1 });
            symbolTable[(Char)18] = new BarcodeSymbol((Char)18, 18, new byte[] { 2, 2, 3, 2, 1, 1 });
            symbolTable[(Char)19] = new BarcodeSymbol((Char)19, 19, new byte[] { 2, 2, 1, 1, 3, 2 });
            symbolTable[(Char)20] = new BarcodeSymbol((Char)20, 20, new byte[] { 2, 2, 1, 2, 3, 1 });
            symbolTable[(Char)21] = new BarcodeSymbol((Char)21, 21, new byte[] { 2, 1, 3, 2, 1, 2 });
            symbolTable[(Char)22] = new BarcodeSymbol((Char)22, 22, new byte[] { 2, 2, 3, 1, 1, 2 });
            symbolTable[(Char)23] = new BarcodeSymbol((Char)23, 23, new byte[] { 3, 1, 2, 1, 3, 1 });
            symbolTable[(Char)24] = new BarcodeSymbol((Char)24, 24, new byte[] { 3, 1, 1, 2, 2, 2 });
            symbolTable[(Char)25] = new BarcodeSymbol((Char)25, 25, new byte[] { 3, 2, 1, 1, 2, 2 });
            symbolTable[(Char)26] = new BarcodeSymbol((Char)26, 26, new byte[] { 3, 2, 1, 2, 2, 1 });
            symbolTable[(Char)27] = new BarcodeSymbol((Char)27, 27, new byte[] { 3, 1, 2, 2, 1, 2 });
            symbolTable[(Char)28] = new BarcodeSymbol((Char)28, 28, new byte[] { 3, 2, 2, 1, 1, 2 });
            symbolTable[(Char)29] = new BarcodeSymbol((Char)29, 29, new byte[] { 3, 2, 2, 2, 1, 1 });
            symbolTable[(Char)30] = new BarcodeSymbol((Char)30, 30, new byte[] { 2, 1, 2, 1, 2, 3 });
            symbolTable[(Char)31] = new BarcodeSymbol((Char)31, 31, new byte[] { 2, 1, 2, 3, 2, 1 });
            symbolTable[(Char)32] = new BarcodeSymbol((Char)32, 32, new byte[] { 2, 3, 2, 1, 2, 1 });
            symbolTable[(Char)33] = new BarcodeSymbol((Char)33, 33, new byte[] { 1, 1, 1, 3, 2, 3 });
            symbolTable[(Char)34] = new BarcodeSymbol((Char)34, 34, new byte[] { 1, 3, 1, 1, 2, 3 });
            symbolTable[(Char)35] = new BarcodeSymbol((Char)35, 35, new byte[] { 1, 3, 1, 3, 2, 1 });
            symbolTable[(Char)36] = new BarcodeSymbol((Char)36, 36, new byte[] { 1, 1, 2, 3, 1, 3 });
            symbolTable[(Char)37] = new BarcodeSymbol((Char)37, 37, new byte[] { 1, 3, 2, 1, 1, 3 });
            symbolTable[(Char)38] = new BarcodeSymbol((Char)38, 38, new byte[] { 1, 3, 2, 3, 1, 1 });
            symbolTable[(Char)39] = new BarcodeSymbol((Char)39, 39, new byte[] { 2, 1, 1, 3, 1, 3 });
            symbolTable[(Char)40] = new BarcodeSymbol((Char)40, 40, new byte[] { 2, 3, 1, 1, 1, 3 });
            symbolTable[(Char)41] = new BarcodeSymbol((Char)41, 41, new byte[] { 2, 3, 1, 3, 1, 1 });
            symbolTable[(Char)42] = new BarcodeSymbol((Char)42, 42, new byte[] { 1, 1, 2, 1, 3, 3 });
            symbolTable[(Char)43] = new BarcodeSymbol((Char)43, 43, new byte[] { 1, 1, 2, 3, 3, 1 });
            symbolTable[(Char)44] = new BarcodeSymbol((Char)44, 44, new byte[] { 1, 3, 2, 1, 3, 1 });
            symbolTable[(Char)45] = new BarcodeSymbol((Char)45, 45, new byte[] { 1, 1, 3, 1, 2, 3 });
            symbolTable[(Char)46] = new BarcodeSymbol((Char)46, 46, new byte[] { 1, 1, 3, 3, 2, 1 });
            symbolTable[(Char)47] = new BarcodeSymbol((Char)47, 47, new byte[] { 1, 3, 3, 1, 2, 1 });
            symbolTable[(Char)48] = new BarcodeSymbol((Char)48, 48, new byte[] { 3, 1, 3, 1, 2, 1 });
            symbolTable[(Char)49] = new BarcodeSymbol((Char)49, 49, new byte[] { 2, 1, 1, 3, 3, 1 });
            symbolTable[(Char)50] = new BarcodeSymbol((Char)50, 50, new byte[] { 2, 3, 1, 1, 3, 1 });
            symbolTable[(Char)51] = new BarcodeSymbol((Char)51, 51, new byte[] { 2, 1, 3, 1, 1, 3 });
            symbolTable[(Char)52] = new BarcodeSymbol((Char)52, 52, new byte[] { 2, 1, 3, 3, 1, 1 });
            symbolTable[(Char)53] = new BarcodeSymbol((Char)53, 53, new byte[] { 2, 1, 3, 1, 3, 1 });
            symbolTable[(Char)54] = new BarcodeSymbol((Char)54, 54, new byte[] { 3, 1, 1, 1, 2, 3 });
            symbolTable[(Char)55] = new BarcodeSymbol((Char)55, 55, new byte[] { 3, 1, 1, 3, 2, 1 });
            symbolTable[(Char)56] = new BarcodeSymbol((Char)56, 56, new byte[] { 3, 3, 1, 1, 2, 1 });
            symbolTable[(Char)57] = new BarcodeSymbol((Char)57, 57, new byte[] { 3, 1, 2, 1, 1, 3 });
            symbolTable[(Char)58] = new BarcodeSymbol((Char)58, 58, new byte[] { 3, 1, 2, 3, 1, 1 });
            symbolTable[(Char)59] = new BarcodeSymbol((Char)59, 59, new byte[] { 3, 3, 2, 1, 1, 1 });
            symbolTable[(Char)60] = new BarcodeSymbol((Char)60, 60, new byte[] { 3, 1, 4, 1, 1, 1 });
            symbolTable[(Char)61] = new BarcodeSymbol((Char)61, 61, new byte[] { 2, 2, 1, 4, 1, 1 });
            symbolTable[(Char)62] = new BarcodeSymbol((Char)62, 62, new byte[] { 4, 3, 1, 1, 1, 1 });
            symbolTable[(Char)63] = new BarcodeSymbol((Char)63, 63, new byte[] { 1, 1, 1, 2, 2, 4 });
            symbolTable[(Char)64] = new BarcodeSymbol((Char)64, 64, new byte[] { 1, 1, 1, 4, 2, 2 });
            symbolTable[(Char)65] = new BarcodeSymbol((Char)65, 65, new byte[] { 1, 2, 1, 1, 2, 4 });
            symbolTable[(Char)66] = new BarcodeSymbol((Char)66, 66, new byte[] { 1, 2, 1, 4, 2, 1 });
            symbolTable[(Char)67] = new BarcodeSymbol((Char)67, 67, new byte[] { 1, 4, 1, 1, 2, 2 });
            symbolTable[(Char)68] = new BarcodeSymbol((Char)68, 68, new byte[] { 1, 4, 1, 2, 2, 1 });
            symbolTable[(Char)69] = new BarcodeSymbol((Char)69, 69, new byte[] { 1, 1, 2, 2, 1, 4 });
            symbolTable[(Char)70] = new BarcodeSymbol((Char)70, 70, new byte[] { 1, 1, 2, 4, 1, 2 });
            symbolTable[(Char)71] = new BarcodeSymbol((Char)71, 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            symbolTable[(Char)72] = new BarcodeSymbol((Char)72, 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            symbolTable[(Char)73] = new BarcodeSymbol((Char)73, 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            symbolTable[(Char)74] = new BarcodeSymbol((Char)74, 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            symbolTable[(Char)75] = new BarcodeSymbol((Char)75, 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            symbolTable[(Char)76] = new BarcodeSymbol((Char)76, 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            symbolTable[(Char)77] = new BarcodeSymbol((Char)77, 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            symbolTable[(Char)78] = new BarcodeSymbol((Char)78, 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            symbolTable[(Char)79] = new BarcodeSymbol((Char)79, 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            symbolTable[(Char)80] = new BarcodeSymbol((Char)80, 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            symbolTable[(Char)81] = new BarcodeSymbol((Char)81, 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            symbolTable[(Char)82] = new BarcodeSymbol((Char)82, 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            symbolTable[(Char)83] = new BarcodeSymbol((Char)83, 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            symbolTable[(Char)84] = new BarcodeSymbol((Char)84, 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            symbolTable[(Char)85] = new BarcodeSymbol((Char)85, 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            symbolTable[(Char)86] = new BarcodeSymbol((Char)86, 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            symbolTable[(Char)87] = new BarcodeSymbol((Char)87, 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            symbolTable[(Char)88] = new BarcodeSymbol((Char)88, 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            symbolTable[(Char)89] = new BarcodeSymbol((Char)89, 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            symbolTable[(Char)90] = new BarcodeSymbol((Char)90, 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            symbolTable[(Char)91] = new BarcodeSymbol((Char)91, 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            symbolTable[(Char)92] = new BarcodeSymbol((Char)92, 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            symbolTable[(Char)93] = new BarcodeSymbol((Char)93, 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            symbolTable[(Char)94] = new BarcodeSymbol((Char)94, 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            symbolTable[(Char)95] = new BarcodeSymbol((Char)95, 95, new byte[] { 1, 1, 4, 1, 1, 3 });
            symbolTable[(Char)96] = new BarcodeSymbol((Char)96, 96, new byte[] { 1, 1, 4, 3, 1, 1 });
            symbolTable[(Char)97] = new BarcodeSymbol((Char)97, 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            symbolTable[(Char)98] = new BarcodeSymbol((Char)98, 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            symbolTable[(Char)99] = new BarcodeSymbol((Char)99, 99, new byte[] { 1, 1, 3, 1, 4, 1 });
            // From here on the key and the Value differ, and the checksum weights the Value, so
            // FNC1 (char 240) counts as 102 and CODE B (char 251) counts as 100.
            symbolTable[(Char)240] = new BarcodeSymbol((Char)240, 102, new byte[] { 4, 1, 1, 1, 3, 1 });		// FNC1
            symbolTable[(Char)250] = new BarcodeSymbol((Char)250, 101, new byte[] { 3, 1, 1, 1, 4, 1 });		// CODE A
            symbolTable[(Char)251] = new BarcodeSymbol((Char)251, 100, new byte[] { 1, 1, 4, 1, 3, 1 });		// CODE B
            symbolTable[(Char)254] = new BarcodeSymbol((Char)254, 105, new byte[] { 2, 1, 1, 2, 3, 2 });		// START C
            // The stop entry has seven widths instead of six. Its Value of -1 lies outside 0 to
            // 102, the range a checksum remainder can take.
            symbolTable[(Char)255] = new BarcodeSymbol((Char)255, -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });	// STOP
        }

        /// <summary>
        /// Returns a one-char array holding the check symbol, or null when enableCheckSum is false.
        /// </summary>
        internal protected override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                BarcodeSymbol currentSymbol;
                currentSymbol = symbolTable[startSymbol];

                int tempValue = currentSymbol.Value; // start symbol value
                // Goes through the virtual GetDataForChecksum and not straight to data, so a
                // subclass can change what is summed. The result is packed again on the next line
                // either way.
                string checkString = GetDataForChecksum();

                // Builds the symbols the same way GetDataToEncode does, so the weighted symbols
                // match the encoded symbols.
                checkString = GetDataToEncode(checkString);

                // iterate
                for (int i = 0; i < checkString.Length; i++)
                {
                    // Each symbol is weighted by its position counted from 1, e.g. "1234" gives 105
                    // + 12*1 + 34*2 = 185, and 185 % 103 = 82.
                    currentSymbol = symbolTable[checkString[i]];
                    // Symbols with no table entry are left out of the sum rather than failing.
                    if (currentSymbol != null)
                        tempValue += currentSymbol.Value * (i + 1);
                }

                // An odd-length run is padded before summing, e.g. "123" packs to 01 and 23: 105 +
                // 1*1 + 23*2 = 152, and 152 % 103 = 49.
                tempValue %= 103;
                // The remainder is a Value, not a key. Remainders 100 to 102 belong to chars 251,
                // 250 and 240, not to chars 100 to 102, so a plain cast would pick the wrong
                // symbol.
                char chkSymbol = GetSymbolByValue(tempValue);

                char[] checkSymbols = new char[1] { chkSymbol };
                return checkSymbols;
            }
            else
                return null;
        }

        /// <summary>
        /// Returns data unchanged. GetCheckSumSymbols then packs the result with GetDataToEncode,
        /// so an override should return unpacked digits with FNC1 chars.
        /// </summary>
        internal protected virtual string GetDataForChecksum()
        {
            return data;
        }

        /// <summary>
        /// Walks the input two chars at a time and emits one char per digit pair plus one char per
        /// FNC1, e.g. "12" + FNC1 + "345" gives chars 12, 240, 3, 45. Empty input gives an empty
        /// string.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder sb = new StringBuilder();
            // Works on a local copy because zeros may be inserted while i indexes into it. The
            // caller's string is not changed.
            string testString = originalData;

            for (int i = 0; i < testString.Length; i += 2)
            {
                // FNC1 is a symbol of its own and takes a single char.
                if (testString[i] == (Char)240)
                {
                    sb.Append(testString[i]);
                    // The loop adds 2, so stepping back by one moves i forward by a single char,
                    // to the one just after FNC1.
                    i--;
                    continue;
                }
                // A run of digits with an odd count gets a leading zero, so the numeric value is
                // kept and every digit symbol holds exactly two digits.
                int runEnd = testString.IndexOf((Char)240, i);
                // The run is measured from i to the next FNC1 or to the end. In "12" + FNC1 +
                // "345" the run at index 3 is "345", which is odd, so it becomes "0345" and packs
                // to 03 and 45.
                if (((runEnd < 0 ? testString.Length : runEnd) - i) % 2 == 1) // odd
                {
                    // The zero goes in at the start of the run, so "345" is read as 3 and 45, not
                    // 34 and 5.
                    testString = testString.Insert(i, "0");
                }
                // After the padding, the remaining run from i has an even length, so two chars
                // always exist here.
                string substr = testString.Substring(i, 2);
                // Int32.Parse throws on non-digit pairs, so only digit pairs and FNC1 get through.
                char currChar = (Char)Int32.Parse(substr);

                sb.Append(currChar);
            }

            return sb.ToString();
        }
    }

}
