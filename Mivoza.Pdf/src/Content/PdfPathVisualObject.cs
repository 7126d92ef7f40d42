/*
 * Describes a drawn path as its ordered items plus the fill mode, pen, brush and clipping flag. It
 * renders those items either as readable text or as PDF path operators, one per line.
 */
using System.Text;

using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Content
{
	public class PdfPathVisualObject
		: PdfVisualObject
	{
		internal PdfPathVisualObject()
		{
		}

		private PdfPathItemCollection pathItems;
		private PdfFillMode fillMode;
		private PdfPen pen;
		private PdfBrush brush;
		private bool isClippingPath;

		public PdfPathItemCollection PathItems
		{
			get { return pathItems; }

			internal set { pathItems = value; }
		}

		public PdfFillMode FillMode
		{
			get { return fillMode; }

			internal set { fillMode = value; }
		}

		public PdfPen Pen
		{
			get { return pen; }

			internal set { pen = value; }
		}

		public PdfBrush Brush
		{
			get { return brush; }

			internal set { brush = value; }
		}

		public bool IsClippingPath
		{
			get { return isClippingPath; }

			internal set { isClippingPath = value; }
		}

		/// <summary>
		/// Joins each item's description and puts a CRLF after every item; an empty collection
		/// gives an empty string, and PathItems must be set first.
		/// </summary>
		public override string ToString()
		{
			var result = new StringBuilder();

			for (int i = 0; i < pathItems.Count;
				i++)
			{
				result.Append(
					pathItems[i].ToString()
					+ "\r\n");
			}

			return result.ToString();
		}

		/// <summary>
		/// Same layout as ToString, but built from each item's content operator.
		/// </summary>
		internal string ToContentOperators()
		{
			var result = new StringBuilder();

			for (int i = 0; i < pathItems.Count;
				i++)
			{
				result.Append(
					pathItems[i].ToContentOperator()
					+ "\r\n");
			}

			return result.ToString();
		}
	}
}
