/*
 * Describes a form XObject placed on a page: the constructor marks its type, and internal setters
 * let the library fill in its resource name, size, nested visual objects, corner points and
 * transparency group, while callers only read them.
 */
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Content
{
	public class PdfFormXObjectVisualObject
        : PdfVisualObject
	{
		internal PdfFormXObjectVisualObject()
		{
			type = PdfVisualObjectType.FormXObject;
		}

		private string formXObjectID;
		private double width;
		private double height;

		/// <summary>
		/// Content drawn inside the form, kept as its own read-only collection of visual objects.
		/// </summary>
		private PdfVisualObjectCollection visualObjects;
		private PdfPoint[] formXObjectCorners;
		private PdfGroupXObject transparencyGroup;

		public string FormXObjectID
		{
			get { return formXObjectID; }

			internal set { formXObjectID = value; }
		}

		public double Width
		{
			get { return width; }

			internal set { width = value; }
		}

		public double Height
		{
			get { return height; }

			internal set { height = value; }
		}

		public PdfVisualObjectCollection VisualObjects
		{
			get { return visualObjects; }

			internal set { visualObjects = value; }
		}

		public PdfPoint[] FormXObjectCorners
		{
			get { return formXObjectCorners; }

			internal set { formXObjectCorners = value; }
		}

		public PdfGroupXObject TransparencyGroup
		{
			get { return transparencyGroup; }

			internal set { transparencyGroup = value; }
		}
	}
}
