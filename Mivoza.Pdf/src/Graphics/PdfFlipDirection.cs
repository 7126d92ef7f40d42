/*
 * Flip flags: NoFlip 0, VerticalFlip 1, HorizontalFlip 2; OR-ing both gives 3.
 */
namespace Mivoza.Pdf.Graphics
{
    [System.Flags]
    public enum PdfFlipDirection
    {
        NoFlip,
        VerticalFlip,
        HorizontalFlip
    }
}
