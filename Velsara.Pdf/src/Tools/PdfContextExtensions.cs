/*
 * Chainable helpers that put the title and watermark options under fixed keys; calling either one
 * twice on one context throws on the repeated key.
 */
using Velsara.Pdf.Watermark;

namespace Velsara.Pdf.Tools
{
    public static class PdfContextExtensions
    {
        public static PdfContext AddTitle(this PdfContext pdfContext, string title)
        {
            pdfContext.Add("Title", title);
            return pdfContext;
        }

        public static PdfContext AddWatermarkOptions(this PdfContext pdfContext, WatermarkOptions watermarkOptions)
        {
            pdfContext.Add("WatermarkOptions", watermarkOptions);
            return pdfContext;
        }
    }
}
