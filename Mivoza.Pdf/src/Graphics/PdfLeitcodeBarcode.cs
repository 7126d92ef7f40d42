/*
 * Sets up the interleaved 2 of 5 base for 13-digit Leitcode input with the check digit shown. It
 * computes that digit from alternating weights of 4 and 9, and regroups the base barcode text with
 * dots and spaces.
 */
namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents Leitcode (Deutsche Post AG) barcode.
    /// </summary>
    public class PdfLeitcodeBarcode : PdfCode25InterleavedBarcode
    {
        public PdfLeitcodeBarcode()
        {
        }

        public PdfLeitcodeBarcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            this.requiredLength = new int[] { 13 };
            this.showCheckSum = true;
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            var result = new char[1];

            var sum = 0;
            var multipliers = new int[] { 4, 9 };

            // Weights run 4, 9, 4, ... from the leftmost digit. For "0123456789012" the sum is
            // 322, so the check is (10 - 2) % 10 = 8.
            for (int i = 0; i < data.Length; i++)
            {
                sum += (data[i] - '0') * multipliers[i % 2];
            }

            sum = sum % 10;
            sum = (10 - sum) % 10;
            result[0] = (char)('0' + sum);

            return result;
        }

        protected override string GetBarcodeText()
        {
            var text = base.GetBarcodeText();

            // The text needs at least 14 characters or Substring throws; "01234567890128" becomes
            // "01234.567 890.12 8".
            text = text.Substring(0, 5) + "." + text.Substring(5, 3) + " " +
                text.Substring(8, 3) + "." + text.Substring(11, 2) + " " + text.Substring(13, 1);

            return text;
        }
    }
}
