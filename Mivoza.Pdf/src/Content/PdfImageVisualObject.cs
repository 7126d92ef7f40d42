/*
 * Wraps a decoded image as a visual object; the image is fixed at construction and exposed
 * read-only.
 */
namespace Mivoza.Pdf.Content
{
    public class PdfImageVisualObject
        : PdfVisualObject
    {
        private PdfVisualImage image;

		internal PdfImageVisualObject(PdfVisualImage image)
		{
			this.image = image;
			type = PdfVisualObjectType.Image;
		}

		public PdfVisualImage Image
		{
			get { return image; }
		}
    }
}
