/*
 * Horizontal text alignment; Left is 0, the default value.
 */
namespace Mivoza.Pdf.Graphics
{
    public enum PdfStringHorizontalAlign
    {
        Left,
        Center,
        Right,
        Justified
    }
}
