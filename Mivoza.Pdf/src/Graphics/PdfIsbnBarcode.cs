/*
 * Sets up the EAN base for ISBN input of nine digits, with GetDataPrefix returning the fixed
 * prefix "978".
 */
namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents ISBN barcode.
    /// </summary>
    public class PdfIsbnBarcode : PdfEanBarcode
    {
        public PdfIsbnBarcode()
        {
        }

        public PdfIsbnBarcode(string data)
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
            this.requiredLength = new int[] { 9 };
            this.groupEncodeCount = 6;
            this.groupDisplayCount = 6;
        }

        protected override string GetDataPrefix()
        {
            return "978";
        }
    }
}
