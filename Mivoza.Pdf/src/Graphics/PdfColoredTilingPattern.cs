using Mivoza.Pdf;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Colored tiling pattern class.
    /// </summary>
    public class PdfColoredTilingPattern : PdfTilingPattern
    {
        /// <summary>
        /// Colored tiling pattern class constructor.
        /// </summary>
        /// <param name="width">Tile width in user space units.</param>
        /// <param name="height">Tile height in user space units.</param>
        public PdfColoredTilingPattern(double width, double height) : base(width, height)
        {
            // PaintType 1 marks a colored pattern, in which the tile content sets its own colors.
            patternContainer.ContentStreamContainer[PdfNames.PaintType] = new PdfCosNumber(1);
        }
    }
}
