/*
 * Formats of image data held by a visual image; Raw is 0.
 */
namespace Mivoza.Pdf.Content
{
    public enum PdfVisualImageFormat
    {
        Raw,
        Jpeg,
        Jpeg2000
    }
}
