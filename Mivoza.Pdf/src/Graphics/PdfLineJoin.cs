/*
 * Stroke line join styles; Miter is 0, the default value.
 */
namespace Mivoza.Pdf.Graphics
{
    public enum PdfLineJoin
    {
        Miter,
        Round,
        Bevel
    }
}
