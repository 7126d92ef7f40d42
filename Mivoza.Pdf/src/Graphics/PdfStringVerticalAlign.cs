/*
 * Vertical text alignment; Top is 0, the default value.
 */
namespace Mivoza.Pdf.Graphics
{
    public enum PdfStringVerticalAlign
    {
        Top,
        Middle,
        Bottom
    }
}
