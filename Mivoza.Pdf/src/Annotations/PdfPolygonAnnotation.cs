using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a polygon annotation.
    /// </summary>
    public class PdfPolygonAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPolygonAnnotation"/> class.
        /// </summary>
        public PdfPolygonAnnotation()
            : base()
        {
            this.AnnotationDictionary[PdfNames.Subtype] = PdfNames.GetMatchingName("/Polygon");
            this.annotationType = PdfAnnotationType.Polygon;
        }

        internal PdfPolygonAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            this.annotationType = PdfAnnotationType.Polygon;
        }
    }
}
