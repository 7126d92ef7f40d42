using Mivoza.Pdf.Core.Encodings;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Encoding of text extraction: one- or two-byte codes of a Type 3 font (bytes from 128 start a two-byte code). The codes map to text through the table inherited
    /// from PdfEncoding.
    /// </summary>
    internal class PdfType3FontEncoding : PdfEncoding
    {
    }
}
