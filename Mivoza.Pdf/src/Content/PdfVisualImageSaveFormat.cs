/*
 * Formats a visual image can be saved as; Native is 0, the default.
 */
namespace Mivoza.Pdf.Content
{
    public enum PdfVisualImageSaveFormat
    {
        Native,
        Raw,
        Tiff,
        Png
    }
}
