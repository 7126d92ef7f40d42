using System.IO;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'rg' RGB color operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetRgbFillOperator : PdfContentStreamOperator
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
		public PdfSetRgbFillOperator() : base(PdfContentStreamOperatorType.SetRgbFill)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="r">The amount of red (R) from 0.0 (minimum) to 1.0 (maximum).</param>
		/// <param name="g">The amount of green (G) from 0.0 (minimum) to 1.0 (maximum).</param>
		/// <param name="b">The amount of blue (B) from 0.0 (minimum) to 1.0 (maximum).</param>
		public PdfSetRgbFillOperator(double r, double g, double b) : base(PdfContentStreamOperatorType.SetRgbFill)
		{
			// Assigning through the properties clamps each channel at construction: (1.2, -1, 0.5)
			// becomes (1, 0, 0.5).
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
				// Values above 1 become 1 and values below 0 become 0; no exception is thrown.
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
			// The order must be red, green, blue, with the keyword after them.
			PdfTokenWriter.WriteNumbers(stream, new double[] { red, green, blue });
			base.Write(stream);
		}
		#endregion
	}
}
