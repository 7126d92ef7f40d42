using Mivoza.Pdf;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Uncolored tiling pattern class.
    /// </summary>
    public class PdfUncoloredTilingPattern : PdfTilingPattern
    {
        /// <summary>
        /// Uncolored tiling pattern class constructor.
        /// </summary>
        /// <param name="width">Tile width in user space units.</param>
        /// <param name="height">Tile height in user space units.</param>
        public PdfUncoloredTilingPattern(double width, double height) : base(width, height)
        {
            // PaintType 2 marks an uncolored pattern, which takes its color from where it is used
            // and not from the tile.
            patternContainer.ContentStreamContainer[PdfNames.PaintType] = new PdfCosNumber(2);
        }
    }
}
