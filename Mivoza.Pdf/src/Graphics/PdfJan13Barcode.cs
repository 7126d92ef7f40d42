/*
 * Sets up the EAN base for 13-digit JAN input of ten digits, with GetDataPrefix returning the
 * fixed prefix "49".
 */
namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents 13-digit JAN barcode.
    /// </summary>
    public class PdfJan13Barcode : PdfEanBarcode
    {
        public PdfJan13Barcode()
        {
        }

        public PdfJan13Barcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The check digit is not set apart, and data is split with groups of six for both
            // encoding and display.
            this.separateCheckDigit = false;
            this.splitData = true;
            this.requiredLength = new int[] { 10 };
            this.groupEncodeCount = 6;
            this.groupDisplayCount = 6;
        }

        protected override string GetDataPrefix()
        {
            return "49";
        }
    }
}
