using System.IO;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'd0' set type 3  glyph width operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetType3GlyphWidthOperator : PdfContentStreamOperator
	{
		#region Private fields
		private double widthX;
		private double widthY;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetType3GlyphWidthOperator() : base(PdfContentStreamOperatorType.SetType3GlyphWidth)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="wx">Glyph width X.</param>
		/// <param name="wy">Glyph width Y.</param>
		public PdfSetType3GlyphWidthOperator(double wx, double wy) : base(PdfContentStreamOperatorType.SetType3GlyphWidth)
		{
			// The values are stored as given; nothing checks them.
			widthX	= wx;
			widthY	    = wy;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Glyph width X.
		/// </summary>
		public double WX
		{
			get
			{
				return widthX;
			}
			set
			{
				// Any value is accepted, including negative ones.
				widthX = value;
			}
		}

		/// <summary>
		/// Glyph width Y.
		/// </summary>
		public double WY
		{
			get
			{
				return widthY;
			}
			set
			{
				widthY = value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// The order is wx then wy, followed by the keyword.
			PdfTokenWriter.WriteNumbers(stream, new double[] { widthX, widthY });
			base.Write(stream);
		}
		#endregion
	}
}
