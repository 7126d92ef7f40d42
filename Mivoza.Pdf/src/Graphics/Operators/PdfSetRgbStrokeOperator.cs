using System.IO;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'RG' RGB color operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetRgbStrokeOperator : PdfContentStreamOperator
	{
		#region Private fields
		private double red;
		private double green;
		private double blue;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetRgbStrokeOperator() : base(PdfContentStreamOperatorType.SetRgbStroke)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="r">The amount of red (R) from 0.0 (minimum) to 1.0 (maximum).</param>
		/// <param name="g">The amount of green (G) from 0.0 (minimum) to 1.0 (maximum).</param>
		/// <param name="b">The amount of blue (B) from 0.0 (minimum) to 1.0 (maximum).</param>
		public PdfSetRgbStrokeOperator(double r, double g, double b) : base(PdfContentStreamOperatorType.SetRgbStroke)
		{
			// Goes through the setters, so each channel is clamped to 0..1 at construction.
			R = r;
			G = g;
			B = b;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The amount of red (R) from 0.0 (minimum) to 1.0 (maximum).
		/// </summary>
		public double R
		{
			get
			{
				return red;
			}
			set
			{ 
				red = value < 0d ? 0d : value > 1d ? 1d : value;
			}
		}

		/// <summary>
		/// The amount of green (G) from 0.0 (minimum) to 1.0 (maximum).
		/// </summary>
		public double G
		{
			get
			{
				return green;
			}
			set
			{ 
				// Clamping keeps the value in range, so a round trip is lossy: setting 5 reads
				// back 1.
				green = value < 0d ? 0d : value > 1d ? 1d : value;
			}
		}

		/// <summary>
		/// The amount of blue (B) from 0.0 (minimum) to 1.0 (maximum).
		/// </summary>
		public double B
		{
			get
			{
				return blue;
			}
			set
			{ 
				blue = value < 0d ? 0d : value > 1d ? 1d : value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// The operands go in R G B order, then the base writes the 'RG' keyword.
			PdfTokenWriter.WriteNumbers(stream, new double[] { red, green, blue });
			base.Write(stream);
		}
		#endregion
	}
}
