/*
 * Highlight styles for link annotations; None is 0, the default.
 */
namespace Mivoza.Pdf.Annotations
{
    public enum PdfLinkAnnotationHighlightStyle
    {
        None,
        Invert,
        Outline,
        Push,
    }
}
