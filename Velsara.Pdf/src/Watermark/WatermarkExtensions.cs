/*
 * Tiles semi-transparent text over every page of a document. The public entry returns the document
 * untouched when there are no options or the text is blank. Otherwise it measures the text once,
 * and for each page it saves the graphics state, applies the alpha state and draws a grid of
 * copies. The grid is driven by a WatermarkTextPosition over two Axis ranges, and restoring the
 * state afterwards keeps the transparency from affecting later drawing on that page.
 */
using Velsara.Pdf.Tools;
using Mivoza.Pdf;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;

namespace Velsara.Pdf.Watermark
{
    public static class WatermarkExtensions
    {
        public static PdfFixedDocument DrawWatermark(this PdfFixedDocument pdfDocument, WatermarkOptions watermarkOptions, WatermarkPageSettings watermarkPageSettings)
        {
            
            if (watermarkOptions == null || string.IsNullOrWhiteSpace(watermarkOptions.Text))
            {
                return pdfDocument;
            }
            
            return DrawWatermarkToPages(pdfDocument, watermarkOptions, watermarkPageSettings);
        }

        private static PdfFixedDocument DrawWatermarkToPages(this PdfFixedDocument pdfDocument, WatermarkOptions watermarkOptions, WatermarkPageSettings watermarkPageSettings)
        {
            var text = watermarkOptions.Text;
            // The size is measured once and reused for every page's grid spacing.
            var textSize = PdfTextEngine.MeasureString(text, watermarkPageSettings.Font);
            foreach (var page in pdfDocument.Pages)
            {
                var graphics = page.Graphics;
                graphics.SaveGraphicsState();
                graphics.SetExtendedGraphicState(watermarkPageSettings.GraphicState);
                graphics.DrawWatermark(watermarkPageSettings, textSize, text);
                graphics.RestoreGraphicsState();
            }
            return pdfDocument;
        }

        private static PdfPageGraphics DrawWatermark(this PdfPageGraphics pdfPage, WatermarkPageSettings watermarkPageSettings, PdfSize textSize, string text)
        {
            // Both axes start at 10 and stop 10 short of the page size, and each page gets fresh
            // axes, so every grid starts from the same corner.
            var axisX = new Axis(WatermarkPageSettings.IndentationBottom, Velsara.Pdf.Settings.PageSettings.Width - WatermarkPageSettings.IndentationTop);
            var axisY = new Axis(WatermarkPageSettings.IndentationBottom, Velsara.Pdf.Settings.PageSettings.Height - WatermarkPageSettings.IndentationTop);
            var position = new WatermarkTextPosition(axisX, axisY);
            // Rows and columns step by twice the text size, leaving a text-sized gap between
            // copies. With width 50, X takes 10, 110 and so on up to 510; 610 exceeds 584.72, so a
            // row holds six copies. The do-while loops draw at least one copy even when the text
            // is wider than the page, and a copy starting near Max can run past the edge.
            do
            {
                do
                {
                    DrawWatermarkText(pdfPage, text, watermarkPageSettings, position);
                } while (position.ShiftRight(textSize.Width * 2));
                position.ShiftLeftToStart();
            } while (position.ShiftDown(textSize.Height * 2));
            return pdfPage;
        }

        private static PdfPageGraphics DrawWatermarkText(this PdfPageGraphics pdfPage, string text, WatermarkPageSettings watermarkPageSettings, WatermarkTextPosition watermarkTextPosition)
        {
            pdfPage.DrawString(text, watermarkPageSettings.Font, watermarkPageSettings.Brush, watermarkTextPosition.X, watermarkTextPosition.Y);
            return pdfPage;
        }
    }
}
