using System.IO;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'g' gray color operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetGrayFillOperator : PdfContentStreamOperator
	{
		#region Private fields
		private double grayLevel;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetGrayFillOperator() : base(PdfContentStreamOperatorType.SetGrayFill)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="g">The level of gray value from 0.0 (black) to 1.0 (white).</param>
		public PdfSetGrayFillOperator(double g) : base(PdfContentStreamOperatorType.SetGrayFill)
		{
			// Goes through the property so the constructor clamps to 0..1 as well.
			G = g;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The level of gray value from 0.0 (black) to 1.0 (white).
		/// </summary>
		public double G
		{
			get
			{
				return grayLevel;
			}
			set
			{ 
				// Out-of-range input is clamped, not rejected: -0.5 is stored as 0 and 1.7 as 1.
				grayLevel = value < 0d ? 0d : value > 1d ? 1d : value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// The operand goes out before the base writes the keyword, because content streams put
			// operands first.
			PdfTokenWriter.WriteNumbers(stream, new double[] { grayLevel });
			base.Write(stream);
		}
		#endregion
	}
}
