using System.IO;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'd1' set type 3  glyph width and bounding box operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetType3GlyphWidthAndBoundingBoxOperator : PdfContentStreamOperator
	{
		#region Private fields
		/// <summary>
		/// All six fields default to zero after the parameterless constructor.
		/// </summary>
		private double widthX;
		private double widthY;
		private double lowerLeftX;
		private double lowerLeftY;
		private double upperRightX;
		private double upperRightY;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetType3GlyphWidthAndBoundingBoxOperator() : base(PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="wx">Glyph width X.</param>
		/// <param name="wy">Glyph width Y.</param>
		/// <param name="llx">Lower left corner of bounding box X.</param>
		/// <param name="lly">Lower left corner of bounding box Y.</param>
		/// <param name="urx">Upper right corner of bounding box X.</param>
		/// <param name="ury">Upper right corner of bounding box Y.</param>
		public PdfSetType3GlyphWidthAndBoundingBoxOperator(double wx, double wy, double llx, double lly, double urx, double ury) : base(PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
		{
			// No check that the lower-left corner really lies below and to the left of the
			// upper-right corner.
			widthX	= wx;
			widthY	    = wy;
			lowerLeftX = llx;
			lowerLeftY		= lly;
			upperRightX		= urx;
			upperRightY		= ury;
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
				// Values are stored as given, without validation.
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

		/// <summary>
		/// Lower left corner of bounding box X.
		/// </summary>
		public double LLX
		{
			get
			{
				return lowerLeftX;
			}
			set
			{
				lowerLeftX = value;
			}
		}

		/// <summary>
		/// Lower left corner of bounding box Y.
		/// </summary>
		public double LLY
		{
			get
			{
				return lowerLeftY;
			}
			set
			{
				lowerLeftY = value;
			}
		}

		/// <summary>
		/// Upper right corner of bounding box X.
		/// </summary>
		public double URX
		{
			get
			{
				return upperRightX;
			}
			set
			{
				upperRightX = value;
			}
		}

		/// <summary>
		/// Upper right corner of bounding box Y.
		/// </summary>
		public double URY
		{
			get
			{
				return upperRightY;
			}
			set
			{
				upperRightY = value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// The order must be wx wy llx lly urx ury.
			PdfTokenWriter.WriteNumbers(stream, new double[] { widthX, widthY, lowerLeftX, lowerLeftY, upperRightX, upperRightY });
			// The keyword follows all six operands.
			base.Write(stream);
		}
		#endregion
	}
}
