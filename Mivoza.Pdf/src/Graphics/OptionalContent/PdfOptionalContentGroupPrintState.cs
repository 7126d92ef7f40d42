/*
 * When an optional content group prints; PrintWhenVisible is 0, the default.
 */
namespace Mivoza.Pdf.Graphics.OptionalContent
{
    public enum PdfOptionalContentGroupPrintState
    {
        PrintWhenVisible,
        AlwaysPrint,
        NeverPrint
    }
}
