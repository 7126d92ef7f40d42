/*
 * Sets up the interleaved 2 of 5 base for 11-digit Identcode input with the check digit shown. It
 * computes that digit from alternating weights of 4 and 9, and regroups the base barcode text with
 * dots and spaces.
 */
namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents Identcode (Deutsche Post AG) barcode.
    /// </summary>
    public class PdfIdentcodeBarcode : PdfCode25InterleavedBarcode
    {
        public PdfIdentcodeBarcode()
        {
        }

        public PdfIdentcodeBarcode(string data)
            : base (data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            this.requiredLength = new int[] { 11 };
            this.showCheckSum = true;
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            var result = new char[1];

            var sum = 0;
            var multipliers = new int[]{ 4,9 };

            // Weights run 4, 9, 4, ... from the leftmost digit. For "01234567890" the sum is 305,
            // so the check is (10 - 5) % 10 = 5; the outer % 10 turns a zero remainder into check
            // 0.
            for (int i = 0; i < data.Length; i++)
            {
                sum += (data[i] - '0') * multipliers[i%2];
            }

            sum = sum % 10;
            sum = (10 - sum) % 10;
            result[0] = (char)('0' + sum);

            return result;
        }

        protected override string GetBarcodeText()
        {
            var text = base.GetBarcodeText();

            // The text needs at least 12 characters or Substring throws; "012345678905" becomes
            // "01.234 567.890 5".
            text = text.Substring(0, 2) + "." + text.Substring(2, 3) + " " +
                text.Substring(5, 3) + "." + text.Substring(8, 3) + " " + text.Substring(11, 1);

            return text;
        }
    }
}
