using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Decoded image pixels for rendering, sized for the given number of pixels at four bytes
    /// each.
    /// </summary>
    internal class PdfArgbStream : PdfMemoryStream
    {
        internal PdfArgbStream(int pixelCount)
            : base(checked(pixelCount * 4))
        {
        }
    }
}
