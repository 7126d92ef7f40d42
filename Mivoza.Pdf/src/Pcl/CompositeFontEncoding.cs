using Mivoza.Pdf.Core.Encodings;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Encoding of text extraction: two-byte codes of a CMap-based composite font. The codes map to text through the table inherited
    /// from PdfEncoding.
    /// </summary>
    internal class CompositeFontEncoding : PdfEncoding
    {
    }
}
