/*
 * Push button highlight modes; None is 0, the default value.
 */
namespace Mivoza.Pdf.Forms
{
    public enum PdfPushButtonHighlightMode
    {
        None,
        Invert,
        Outline,
        Push,
    }
}
