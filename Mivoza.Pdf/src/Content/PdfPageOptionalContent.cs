namespace Mivoza.Pdf.Content
{
    using Mivoza.Pdf.Graphics;
    using Mivoza.Pdf.Core.Cos;

    /// <summary>
    /// Represents page content.
    /// </summary>
    public class PdfPageOptionalContent : PdfPageContent
    {
        /// <summary>
        /// Creates a new instance of the PdfPageOptionalContent class.
        /// </summary>
        internal PdfPageOptionalContent(PdfCosDictionary dictionary)
            : base(dictionary)
        {
        }
    }
}
