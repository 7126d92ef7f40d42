/*
 * Groups the font, outline pen and fill brush used when drawing text.
 */
using System.Xml.Schema;

namespace Mivoza.Pdf.Graphics
{
	public class PdfStringAppearanceOptions
	{
		#region Private fields

		private PdfFont font;
		private PdfPen pen;
		private PdfBrush brush;

		#endregion Private fields

		#region Constructors

		/// <summary>
		/// No font or pen by default; the brush fills black.
		/// </summary>
		public PdfStringAppearanceOptions()
		{
			font = null;
			pen = null;
			brush = new PdfBrush(new PdfRgbColor(0,0,0));
		}

		/// <summary>
		/// Keeps the given objects by reference without copying; nulls are accepted.
		/// </summary>
		public PdfStringAppearanceOptions(PdfFont font, PdfPen pen, PdfBrush brush)
		{
			this.font = font;
			this.pen = pen;
			this.brush = brush;
		}

		#endregion Constructors

		#region Public properties

		public PdfFont Font
		{
			get
			{
				return font;
			}

			set
			{
				font = value;
			}
		}

		public PdfPen Pen
		{
			get
			{
				return pen;
			}

			set
			{
				pen = value;
			}
		}

		public PdfBrush Brush
		{
			get
			{
				return brush;
			}

			set
			{
				brush = value;
			}
		}

		#endregion Public properties
	}
}
