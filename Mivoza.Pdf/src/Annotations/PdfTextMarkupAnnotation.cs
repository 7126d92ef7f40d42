using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a text markup (highlight, underline, squiggly or strike-out) annotation.
    /// </summary>
    public class PdfTextMarkupAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfTextMarkupAnnotation"/> class.
        /// </summary>
        public PdfTextMarkupAnnotation()
            : base()
        {
            this.AnnotationDictionary[PdfNames.Subtype] = PdfNames.GetMatchingName("/Highlight");
            this.annotationType = PdfAnnotationType.TextMarkup;
        }

        internal PdfTextMarkupAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            this.annotationType = PdfAnnotationType.TextMarkup;
        }
    }
}
