using System;
using System.Text;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Encodes only digit pairs, one symbol per pair, with start symbol START C and a modulo-103
    /// check symbol.
    /// </summary>
    public class PdfCode128CBarcode : PdfCode128Barcode
    {

        /// <summary>
        /// Shares its value with the CODE A entry in the symbol table.
        /// </summary>
        internal const char timerID = (Char)250;
        /// <summary>
        /// Shares its value with the CODE B entry in the symbol table.
        /// </summary>
        internal const char generatorInstance = (Char)251;
        public PdfCode128CBarcode()
        {

        }

        public PdfCode128CBarcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            // The base setup runs first so the Code 128 C start symbol, allowed set and table
            // entries set below replace whatever it assigns.
            base.Initialize();
            startSymbol = (Char)254;	// START C
            // Char 240 is admitted so FNC1 can appear in the data; it is keyed by char rather than
            // by pair value.
            allowedSymbols = "0123456789" + (Char)240;

            // The table is keyed by the pair's numeric value as a char (0-99), which is what
            // GetDataToEncode produces, so both must keep the same keying.
            outputCount[(Char)0] = new ProcessType((Char)0, 0, new byte[] { 2, 1, 2, 2, 2, 2 });
            outputCount[(Char)1] = new ProcessType((Char)1, 1, new byte[] { 2, 2, 2, 1, 2, 2 });
            outputCount[(Char)2] = new ProcessType((Char)2, 2, new byte[] { 2, 2, 2, 2, 2, 1 });
            outputCount[(Char)3] = new ProcessType((Char)3, 3, new byte[] { 1, 2, 1, 2, 2, 3 });
            outputCount[(Char)4] = new ProcessType((Char)4, 4, new byte[] { 1, 2, 1, 3, 2, 2 });
            outputCount[(Char)5] = new ProcessType((Char)5, 5, new byte[] { 1, 3, 1, 2, 2, 2 });
            outputCount[(Char)6] = new ProcessType((Char)6, 6, new byte[] { 1, 2, 2, 2, 1, 3 });
            outputCount[(Char)7] = new ProcessType((Char)7, 7, new byte[] { 1, 2, 2, 3, 1, 2 });
            outputCount[(Char)8] = new ProcessType((Char)8, 8, new byte[] { 1, 3, 2, 2, 1, 2 });
            outputCount[(Char)9] = new ProcessType((Char)9, 9, new byte[] { 2, 2, 1, 2, 1, 3 });
            outputCount[(Char)10] = new ProcessType((Char)10, 10, new byte[] { 2, 2, 1, 3, 1, 2 });
            outputCount[(Char)11] = new ProcessType((Char)11, 11, new byte[] { 2, 3, 1, 2, 1, 2 });
            outputCount[(Char)12] = new ProcessType((Char)12, 12, new byte[] { 1, 1, 2, 2, 3, 2 });
            outputCount[(Char)13] = new ProcessType((Char)13, 13, new byte[] { 1, 2, 2, 1, 3, 2 });
            outputCount[(Char)14] = new ProcessType((Char)14, 14, new byte[] { 1, 2, 2, 2, 3, 1 });
            outputCount[(Char)15] = new ProcessType((Char)15, 15, new byte[] { 1, 1, 3, 2, 2, 2 });
            outputCount[(Char)16] = new ProcessType((Char)16, 16, new byte[] { 1, 2, 3, 1, 2, 2 });
            outputCount[(Char)17] = new ProcessType((Char)17, 17, new byte[] { 1, 2, 3, 2, 2, 1 });
            outputCount[(Char)18] = new ProcessType((Char)18, 18, new byte[] { 2, 2, 3, 2, 1, 1 });
            outputCount[(Char)19] = new ProcessType((Char)19, 19, new byte[] { 2, 2, 1, 1, 3, 2 });
            outputCount[(Char)20] = new ProcessType((Char)20, 20, new byte[] { 2, 2, 1, 2, 3, 1 });
            outputCount[(Char)21] = new ProcessType((Char)21, 21, new byte[] { 2, 1, 3, 2, 1, 2 });
            outputCount[(Char)22] = new ProcessType((Char)22, 22, new byte[] { 2, 2, 3, 1, 1, 2 });
            outputCount[(Char)23] = new ProcessType((Char)23, 23, new byte[] { 3, 1, 2, 1, 3, 1 });
            outputCount[(Char)24] = new ProcessType((Char)24, 24, new byte[] { 3, 1, 1, 2, 2, 2 });
            outputCount[(Char)25] = new ProcessType((Char)25, 25, new byte[] { 3, 2, 1, 1, 2, 2 });
            outputCount[(Char)26] = new ProcessType((Char)26, 26, new byte[] { 3, 2, 1, 2, 2, 1 });
            outputCount[(Char)27] = new ProcessType((Char)27, 27, new byte[] { 3, 1, 2, 2, 1, 2 });
            outputCount[(Char)28] = new ProcessType((Char)28, 28, new byte[] { 3, 2, 2, 1, 1, 2 });
            outputCount[(Char)29] = new ProcessType((Char)29, 29, new byte[] { 3, 2, 2, 2, 1, 1 });
            outputCount[(Char)30] = new ProcessType((Char)30, 30, new byte[] { 2, 1, 2, 1, 2, 3 });
            outputCount[(Char)31] = new ProcessType((Char)31, 31, new byte[] { 2, 1, 2, 3, 2, 1 });
            outputCount[(Char)32] = new ProcessType((Char)32, 32, new byte[] { 2, 3, 2, 1, 2, 1 });
            outputCount[(Char)33] = new ProcessType((Char)33, 33, new byte[] { 1, 1, 1, 3, 2, 3 });
            outputCount[(Char)34] = new ProcessType((Char)34, 34, new byte[] { 1, 3, 1, 1, 2, 3 });
            outputCount[(Char)35] = new ProcessType((Char)35, 35, new byte[] { 1, 3, 1, 3, 2, 1 });
            outputCount[(Char)36] = new ProcessType((Char)36, 36, new byte[] { 1, 1, 2, 3, 1, 3 });
            outputCount[(Char)37] = new ProcessType((Char)37, 37, new byte[] { 1, 3, 2, 1, 1, 3 });
            outputCount[(Char)38] = new ProcessType((Char)38, 38, new byte[] { 1, 3, 2, 3, 1, 1 });
            outputCount[(Char)39] = new ProcessType((Char)39, 39, new byte[] { 2, 1, 1, 3, 1, 3 });
            outputCount[(Char)40] = new ProcessType((Char)40, 40, new byte[] { 2, 3, 1, 1, 1, 3 });
            outputCount[(Char)41] = new ProcessType((Char)41, 41, new byte[] { 2, 3, 1, 3, 1, 1 });
            outputCount[(Char)42] = new ProcessType((Char)42, 42, new byte[] { 1, 1, 2, 1, 3, 3 });
            outputCount[(Char)43] = new ProcessType((Char)43, 43, new byte[] { 1, 1, 2, 3, 3, 1 });
            outputCount[(Char)44] = new ProcessType((Char)44, 44, new byte[] { 1, 3, 2, 1, 3, 1 });
            outputCount[(Char)45] = new ProcessType((Char)45, 45, new byte[] { 1, 1, 3, 1, 2, 3 });
            outputCount[(Char)46] = new ProcessType((Char)46, 46, new byte[] { 1, 1, 3, 3, 2, 1 });
            outputCount[(Char)47] = new ProcessType((Char)47, 47, new byte[] { 1, 3, 3, 1, 2, 1 });
            outputCount[(Char)48] = new ProcessType((Char)48, 48, new byte[] { 3, 1, 3, 1, 2, 1 });
            outputCount[(Char)49] = new ProcessType((Char)49, 49, new byte[] { 2, 1, 1, 3, 3, 1 });
            outputCount[(Char)50] = new ProcessType((Char)50, 50, new byte[] { 2, 3, 1, 1, 3, 1 });
            outputCount[(Char)51] = new ProcessType((Char)51, 51, new byte[] { 2, 1, 3, 1, 1, 3 });
            outputCount[(Char)52] = new ProcessType((Char)52, 52, new byte[] { 2, 1, 3, 3, 1, 1 });
            outputCount[(Char)53] = new ProcessType((Char)53, 53, new byte[] { 2, 1, 3, 1, 3, 1 });
            outputCount[(Char)54] = new ProcessType((Char)54, 54, new byte[] { 3, 1, 1, 1, 2, 3 });
            outputCount[(Char)55] = new ProcessType((Char)55, 55, new byte[] { 3, 1, 1, 3, 2, 1 });
            outputCount[(Char)56] = new ProcessType((Char)56, 56, new byte[] { 3, 3, 1, 1, 2, 1 });
            outputCount[(Char)57] = new ProcessType((Char)57, 57, new byte[] { 3, 1, 2, 1, 1, 3 });
            outputCount[(Char)58] = new ProcessType((Char)58, 58, new byte[] { 3, 1, 2, 3, 1, 1 });
            outputCount[(Char)59] = new ProcessType((Char)59, 59, new byte[] { 3, 3, 2, 1, 1, 1 });
            outputCount[(Char)60] = new ProcessType((Char)60, 60, new byte[] { 3, 1, 4, 1, 1, 1 });
            outputCount[(Char)61] = new ProcessType((Char)61, 61, new byte[] { 2, 2, 1, 4, 1, 1 });
            outputCount[(Char)62] = new ProcessType((Char)62, 62, new byte[] { 4, 3, 1, 1, 1, 1 });
            outputCount[(Char)63] = new ProcessType((Char)63, 63, new byte[] { 1, 1, 1, 2, 2, 4 });
            outputCount[(Char)64] = new ProcessType((Char)64, 64, new byte[] { 1, 1, 1, 4, 2, 2 });
            outputCount[(Char)65] = new ProcessType((Char)65, 65, new byte[] { 1, 2, 1, 1, 2, 4 });
            outputCount[(Char)66] = new ProcessType((Char)66, 66, new byte[] { 1, 2, 1, 4, 2, 1 });
            outputCount[(Char)67] = new ProcessType((Char)67, 67, new byte[] { 1, 4, 1, 1, 2, 2 });
            outputCount[(Char)68] = new ProcessType((Char)68, 68, new byte[] { 1, 4, 1, 2, 2, 1 });
            outputCount[(Char)69] = new ProcessType((Char)69, 69, new byte[] { 1, 1, 2, 2, 1, 4 });
            outputCount[(Char)70] = new ProcessType((Char)70, 70, new byte[] { 1, 1, 2, 4, 1, 2 });
            outputCount[(Char)71] = new ProcessType((Char)71, 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            outputCount[(Char)72] = new ProcessType((Char)72, 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            outputCount[(Char)73] = new ProcessType((Char)73, 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            outputCount[(Char)74] = new ProcessType((Char)74, 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            outputCount[(Char)75] = new ProcessType((Char)75, 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            outputCount[(Char)76] = new ProcessType((Char)76, 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            outputCount[(Char)77] = new ProcessType((Char)77, 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            outputCount[(Char)78] = new ProcessType((Char)78, 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            outputCount[(Char)79] = new ProcessType((Char)79, 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            outputCount[(Char)80] = new ProcessType((Char)80, 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            outputCount[(Char)81] = new ProcessType((Char)81, 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            outputCount[(Char)82] = new ProcessType((Char)82, 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            outputCount[(Char)83] = new ProcessType((Char)83, 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            outputCount[(Char)84] = new ProcessType((Char)84, 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            outputCount[(Char)85] = new ProcessType((Char)85, 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            outputCount[(Char)86] = new ProcessType((Char)86, 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            outputCount[(Char)87] = new ProcessType((Char)87, 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            outputCount[(Char)88] = new ProcessType((Char)88, 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            outputCount[(Char)89] = new ProcessType((Char)89, 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            outputCount[(Char)90] = new ProcessType((Char)90, 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            outputCount[(Char)91] = new ProcessType((Char)91, 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            outputCount[(Char)92] = new ProcessType((Char)92, 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            outputCount[(Char)93] = new ProcessType((Char)93, 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            outputCount[(Char)94] = new ProcessType((Char)94, 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            outputCount[(Char)95] = new ProcessType((Char)95, 95, new byte[] { 1, 1, 4, 1, 1, 3 });
            outputCount[(Char)96] = new ProcessType((Char)96, 96, new byte[] { 1, 1, 4, 3, 1, 1 });
            outputCount[(Char)97] = new ProcessType((Char)97, 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            outputCount[(Char)98] = new ProcessType((Char)98, 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            outputCount[(Char)99] = new ProcessType((Char)99, 99, new byte[] { 1, 1, 3, 1, 4, 1 });
            // The second argument is the symbol's check value, which differs from its char key for
            // these control symbols, e.g. FNC1 is keyed 240 but counts as 102.
            outputCount[(Char)240] = new ProcessType((Char)240, 102, new byte[] { 4, 1, 1, 1, 3, 1 });		// FNC1
            outputCount[(Char)250] = new ProcessType((Char)250, 101, new byte[] { 3, 1, 1, 1, 4, 1 });		// CODE A
            outputCount[(Char)251] = new ProcessType((Char)251, 100, new byte[] { 1, 1, 4, 1, 3, 1 });		// CODE B
            outputCount[(Char)254] = new ProcessType((Char)254, 105, new byte[] { 2, 1, 1, 2, 3, 2 });		// START C
            // STOP has seven elements and no check value, so it must never be reached by
            // GetSymbolByValue.
            outputCount[(Char)255] = new ProcessType((Char)255, -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });	// STOP
        }

        /// <summary>
        /// Returns a single weighted modulo-103 check symbol, or null when checksums are off.
        /// </summary>
        internal protected override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                ProcessType currProcessType;
                currProcessType = outputCount[startSymbol];

                // The start symbol's value seeds the sum with weight 1, e.g. 105 for START C.
                int tempValue = currProcessType.UncheckFile; // start symbol value
                string checkString = GetDataForChecksum();

                // Builds the symbols the same way GetDataToEncode does, so the weighted symbols
                // match the encoded symbols.
                checkString = GetDataToEncode(checkString);

                // iterate
                for (int i = 0; i < checkString.Length; i++)
                {
                    // Each symbol is weighted by its position counted from 1, e.g. "1234" gives 105
                    // + 12*1 + 34*2 = 185, and 185 % 103 = 82.
                    currProcessType = outputCount[checkString[i]];
                    // Symbols with no table entry are left out of the sum rather than failing.
                    if (currProcessType != null)
                        tempValue += currProcessType.UncheckFile * (i + 1);
                }

                tempValue %= 103;
                char chkSymbol = GetSymbolByValue(tempValue);

                char[] checkSymbols = new char[1] { chkSymbol };
                return checkSymbols;
            }
            else
                return null;
        }

        /// <summary>
        /// Subclasses can override this to change which text is checksummed without altering what
        /// is encoded.
        /// </summary>
        internal protected virtual string GetDataForChecksum()
        {
            return data;
        }

        /// <summary>
        /// Turns each two-digit pair into one char whose code is the pair value, e.g. "123" becomes
        /// "0123" and then chars 1 and 23.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder sb = new StringBuilder();
            string testString = originalData;

            for (int i = 0; i < testString.Length; i += 2)
            {
                // FNC1 is a symbol of its own and takes a single char.
                if (testString[i] == (Char)240)
                {
                    sb.Append(testString[i]);
                    i--;
                    continue;
                }
                // A run of digits with an odd count gets a leading zero, so the numeric value is
                // kept and every digit symbol holds exactly two digits.
                int runEnd = testString.IndexOf((Char)240, i);
                if (((runEnd < 0 ? testString.Length : runEnd) - i) % 2 == 1) // odd
                {
                    testString = testString.Insert(i, "0");
                }
                string substr = testString.Substring(i, 2);
                // Int32.Parse throws on non-digit pairs, so only digit pairs and FNC1 get through.
                char currChar = (Char)Int32.Parse(substr);

                sb.Append(currChar);
            }

            return sb.ToString();
        }
    }

}
