using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a text note annotation.
    /// </summary>
    public class PdfTextAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfTextAnnotation"/> class.
        /// </summary>
        public PdfTextAnnotation()
            : base()
        {
            this.AnnotationDictionary[PdfNames.Subtype] = PdfNames.GetMatchingName("/Text");
            this.annotationType = PdfAnnotationType.Text;
        }

        internal PdfTextAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            this.annotationType = PdfAnnotationType.Text;
        }
    }
}
