/*
 * Bundles the font, brush and transparency state for watermark drawing, with fixed indentation
 * constants shared by every instance. Instances come only from Create, which pairs the given font
 * with a default brush and partial transparency.
 */
using Mivoza.Pdf.Graphics;

namespace Velsara.Pdf.Watermark
{
    public class WatermarkPageSettings
    {
        public const int IndentationLeft = 10;
        public const int IndentationRight = 10;
        public const int IndentationTop = 10;
        public const int IndentationBottom = 10;
        
        public readonly PdfUnicodeTrueTypeFont Font;
        public readonly PdfBrush Brush;
        public readonly PdfExtendedGraphicState GraphicState;

        private WatermarkPageSettings(PdfUnicodeTrueTypeFont font, PdfBrush brush, PdfExtendedGraphicState graphicState)
        {
            Font = font;
            Brush = brush;
            GraphicState = graphicState;
        }

        public static WatermarkPageSettings Create(PdfUnicodeTrueTypeFont font)
        {
            // With fill alpha 0.2 and stroke alpha 0.3 the text is mostly transparent, so the page
            // content beneath stays visible.
            var graphicState = new PdfExtendedGraphicState
            {
                FillAlpha = 0.2,
                StrokeAlpha = 0.3
            };
            return new WatermarkPageSettings(font, new PdfBrush(), graphicState);
        }
    }
}
