/*
 * Base for the visual object kinds: subclass constructors such as the image and text objects set
 * the protected type field, and the library assigns the CTM and graphics state.
 */
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Content
{
	public abstract class PdfVisualObject
    {
		protected PdfVisualObjectType type;

        private PdfMatrix ctm;
		private PdfVisualObjectGraphicsState graphicsState;

		public PdfVisualObject()
		{
		}

		public PdfVisualObjectType Type
		{
			get { return type; }
		}

		public PdfMatrix CTM
		{
			get { return ctm; }

			internal set { ctm = value; }
		}

		public PdfVisualObjectGraphicsState GraphicsState
		{
			get { return graphicsState; }

			internal set { graphicsState = value; }
		}
    }
}
