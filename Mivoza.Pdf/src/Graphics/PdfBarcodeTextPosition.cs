/*
 * Where barcode text sits relative to the bars; None is 0.
 */
namespace Mivoza.Pdf.Graphics
{
    public enum PdfBarcodeTextPosition
    {
        None,
        Top,
        TopEmbedded,
        Bottom,
        BottomEmbedded
    }
}
