/*
 * Check mark styles; Unknown is 0, so a default value names no style.
 */
namespace Mivoza.Pdf.Forms
{
    public enum PdfCheckStyle
    {
        Unknown,
        Check,
        Circle,
        Cross,
        Diamond,
        Square,
        Star
    }
}
