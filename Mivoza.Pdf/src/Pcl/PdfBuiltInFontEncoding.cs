using Mivoza.Pdf.Core.Encodings;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Encoding of text extraction: single-byte codes of a simple font with a built-in encoding. The codes map to text through the table inherited
    /// from PdfEncoding.
    /// </summary>
    internal class PdfBuiltInFontEncoding : PdfEncoding
    {
    }
}
