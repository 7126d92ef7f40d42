/*
 * Text markup kinds; Highlight is 0, the default value.
 */
namespace Mivoza.Pdf.Annotations
{
    public enum PdfTextMarkupAnnotationType
    {
        Highlight,
        Underline,
        Squiggly,
        StrikeOut
    }
}
