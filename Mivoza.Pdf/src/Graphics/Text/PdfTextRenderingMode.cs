/*
 * Text rendering modes; the values 0 to 7 match the PDF Tr operator operands, and Default is -1,
 * outside that range.
 */
namespace Mivoza.Pdf.Graphics.Text
{
    public enum PdfTextRenderingMode
    {
        Default = -1,
        FillText = 0,
        StrokeText = 1,
        FillStrokeText = 2,
        NoFillNoStrokeText = 3,
        FillAndClipText = 4,
        StrokeAndClipText = 5,
        FillStrokeAndClipText = 6,
        ClipText = 7
    }
}
