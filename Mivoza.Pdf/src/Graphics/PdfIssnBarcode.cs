/*
 * Sets up the EAN base for ISSN input of nine digits, with GetDataPrefix returning the fixed
 * prefix "977".
 */
namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents ISSN barcode.
    /// </summary>
    public class PdfIssnBarcode : PdfEanBarcode
    {
        public PdfIssnBarcode()
        {
        }

        public PdfIssnBarcode(string data)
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
            this.requiredLength = new int[]{ 9 };
            this.groupEncodeCount = 6;
            this.groupDisplayCount = 6;
        }

        protected override string GetDataPrefix()
        {
            return "977";
        }
    }
}
