using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a polyline annotation.
    /// </summary>
    public class PdfPolylineAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPolylineAnnotation"/> class.
        /// </summary>
        public PdfPolylineAnnotation()
            : base()
        {
            this.AnnotationDictionary[PdfNames.Subtype] = PdfNames.GetMatchingName("/PolyLine");
            this.annotationType = PdfAnnotationType.Polyline;
        }

        internal PdfPolylineAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            this.annotationType = PdfAnnotationType.Polyline;
        }
    }
}
