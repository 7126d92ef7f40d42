namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents KIX barcode.
    /// </summary>
    public class PdfKixBarcode : PdfRm4sccBarcode
    {
        public PdfKixBarcode()
        {
        }

        public PdfKixBarcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            
            // KIX doesn't use the start/stop symbols of RM4SCC
            this.startSymbol = '\0'; 
            // Clearing both symbols means no start or stop bars are output.
            this.stopSymbol = '\0';
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            // KIX doesn't use check sum
            return null;
        }
    }
}
