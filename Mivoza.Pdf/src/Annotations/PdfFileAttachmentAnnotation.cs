using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a file attachment annotation.
    /// </summary>
    public class PdfFileAttachmentAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFileAttachmentAnnotation"/> class.
        /// </summary>
        public PdfFileAttachmentAnnotation()
            : base()
        {
            this.AnnotationDictionary[PdfNames.Subtype] = PdfNames.GetMatchingName("/FileAttachment");
            this.annotationType = PdfAnnotationType.FileAttachment;
        }

        internal PdfFileAttachmentAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            this.annotationType = PdfAnnotationType.FileAttachment;
        }
    }
}
