/*
 * Kinds of path construction items, one per path step, plus CloseSubpath.
 */
namespace Mivoza.Pdf.Content
{
    public enum PdfPathItemType
    {
        MoveTo,
        LineTo,
        Rectangle,
        CCurveTo,
        VCurveTo,
        YCurveTo,
        CloseSubpath
    }
}
