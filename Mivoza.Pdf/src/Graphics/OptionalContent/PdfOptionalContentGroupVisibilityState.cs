/*
 * When an optional content group is visible; VisibleWhenOn is 0, the default.
 */
namespace Mivoza.Pdf.Graphics.OptionalContent
{
    public enum PdfOptionalContentGroupVisibilityState
    {
        VisibleWhenOn,
        AlwaysVisible,
        NeverVisible
    }
}
