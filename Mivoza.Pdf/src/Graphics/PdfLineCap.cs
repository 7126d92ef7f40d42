/*
 * Stroke line end caps; Flat is 0, the default value.
 */
namespace Mivoza.Pdf.Graphics
{
    public enum PdfLineCap
    {
        Flat,
        Round,
        Square
    }
}
