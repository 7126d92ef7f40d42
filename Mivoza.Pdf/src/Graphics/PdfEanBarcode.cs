using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents an EAN-13 barcode: 12 data digits and a check digit, the first digit given by
    /// the parity pattern of the left half. Base class of the EAN-based barcodes (UPC, ISBN,
    /// ISSN, ISMN, JAN).
    /// </summary>
    public class PdfEanBarcode : Pdf1DBarcode
    {
        private static readonly string[] Parities = { "LLLLLL", "LLGLGG", "LLGGLG", "LLGGGL", "LGLLGG", "LGGLLG", "LGGGLL", "LGLGLG", "LGLGGL", "LGGLGL" };

        private static readonly string[] Widths = { "3211", "2221", "2122", "1411", "1132", "1231", "1114", "1312", "1213", "3112" };

        /// <summary>
        /// Whether the check digit is shown apart from the data.
        /// </summary>
        protected bool separateCheckDigit;

        /// <summary>
        /// Whether the data is shown in the two halves of the symbol.
        /// </summary>
        protected bool splitData;

        /// <summary>
        /// Digits encoded in each half.
        /// </summary>
        protected int groupEncodeCount;

        /// <summary>
        /// Digits shown under each half.
        /// </summary>
        protected int groupDisplayCount;

        /// <summary>
        /// Initializes a new instance of the PdfEanBarcode class.
        /// </summary>
        public PdfEanBarcode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfEanBarcode class with the data to encode.
        /// </summary>
        public PdfEanBarcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Digits 0-9 use the L set, a-j the G set and A-J the R set; '[' and ']' are the normal
        /// guards and '|' the centre guard. A set that starts with a space gets a zero-width first
        /// bar.
        /// </summary>
        protected override void Initialize()
        {
            allowedSymbols = "0123456789";
            requiredLength = new int[] { 12 };
            enableCheckSum = true;
            showCheckSum = true;
            intercharacterGapSize = 0;
            separateCheckDigit = false;
            splitData = true;
            groupEncodeCount = 6;
            groupDisplayCount = 6;
            for (int digit = 0; digit < 10; digit++)
            {
                byte[] w = new byte[4];
                for (int i = 0; i < 4; i++)
                {
                    w[i] = (byte)(Widths[digit][i] - '0');
                }
                symbolTable[(char)('0' + digit)] = new BarcodeSymbol((char)('0' + digit), digit, new byte[] { 0, w[0], w[1], w[2], w[3] });
                symbolTable[(char)('a' + digit)] = new BarcodeSymbol((char)('a' + digit), digit + 10, new byte[] { 0, w[3], w[2], w[1], w[0] });
                symbolTable[(char)('A' + digit)] = new BarcodeSymbol((char)('A' + digit), digit + 20, new byte[] { w[0], w[1], w[2], w[3] });
            }
            symbolTable['['] = new BarcodeSymbol('[', 30, new byte[] { 1, 1, 1 });
            symbolTable[']'] = new BarcodeSymbol(']', 31, new byte[] { 1, 1, 1 });
            symbolTable['|'] = new BarcodeSymbol('|', 32, new byte[] { 0, 1, 1, 1, 1, 1 });
        }

        /// <summary>
        /// Digits put before the data when it is encoded (none here).
        /// </summary>
        protected virtual string GetDataPrefix()
        {
            return "";
        }

        /// <summary>
        /// The EAN check digit of the prefixed data: weights 3 and 1 from the right.
        /// </summary>
        protected internal override char[] GetCheckSumSymbols()
        {
            if (!enableCheckSum || data == null)
            {
                return null;
            }
            return GetCheckSumSymbols(GetDataPrefix() + data);
        }

        /// <summary>
        /// The EAN check digit of the given digits.
        /// </summary>
        protected char[] GetCheckSumSymbols(string digits)
        {
            int sum = 0;
            for (int i = digits.Length - 1, weight = 3; i >= 0; i--, weight = 4 - weight)
            {
                sum += (digits[i] - '0') * weight;
            }
            return new char[] { (char)('0' + (10 - sum % 10) % 10) };
        }

        protected override string GetBarcodeText()
        {
            char[] checkSum = GetCheckSumSymbols();
            return GetDataPrefix() + data + (checkSum != null ? new string(checkSum) : "");
        }

        protected override string GetBarcodeSymbols()
        {
            return GetDataToEncode(GetBarcodeText());
        }

        /// <summary>
        /// Encodes 13 digits: the first selects the parities of the left half.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            string digits = originalData.PadLeft(13, '0');
            string parity = Parities[digits[0] - '0'];
            char[] result = new char[15];
            int n = 0;
            result[n++] = '[';
            for (int i = 1; i <= 6; i++)
            {
                result[n++] = parity[i - 1] == 'L' ? digits[i] : (char)('a' + digits[i] - '0');
            }
            result[n++] = '|';
            for (int i = 7; i <= 12; i++)
            {
                result[n++] = (char)('A' + digits[i] - '0');
            }
            result[n] = ']';
            return new string(result);
        }
    }
}
