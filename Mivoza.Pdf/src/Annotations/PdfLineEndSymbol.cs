/*
 * Symbols drawn at a line end; Circle is 0, so the default is Circle, not None.
 */
namespace Mivoza.Pdf.Annotations
{
    public enum PdfLineEndSymbol
    {
        Circle,
        OpenArrow,
        ClosedArrow,
        None
    }
}
