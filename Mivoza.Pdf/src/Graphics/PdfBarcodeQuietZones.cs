namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// The blank margins around a barcode, as multiples of the bar width.
    /// </summary>
    public class PdfBarcodeQuietZones
    {
        public double Left { get; set; }

        public double Right { get; set; }

        public double Top { get; set; }

        public double Bottom { get; set; }
    }
}
