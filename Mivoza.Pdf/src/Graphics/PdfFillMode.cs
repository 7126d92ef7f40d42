/*
 * Path fill rules; the values are 2 and 1, so the default 0 is neither.
 */
namespace Mivoza.Pdf.Graphics
{
    public enum PdfFillMode
    {
        NonZeroWinding = 2,
        EvenOdd = 1,
    }
}
