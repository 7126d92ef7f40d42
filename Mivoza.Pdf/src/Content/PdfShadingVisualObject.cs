/*
 * Represents a shading painted on the page, pairing its ShadingID with the PdfShading definition;
 * the constructor sets its type.
 */
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Content
{
	public class PdfShadingVisualObject
        : PdfVisualObject
    {
		internal PdfShadingVisualObject()
		{
			type = PdfVisualObjectType.Shading;
		}

		private string shadingID;
		private PdfShading shading;

		public string ShadingID
		{
			get { return shadingID; }

			internal set { shadingID = value; }
		}

		public PdfShading Shading
		{
			get { return shading; }

			internal set { shading = value; }
		}
	}
}
