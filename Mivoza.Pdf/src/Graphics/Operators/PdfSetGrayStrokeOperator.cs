using System.IO;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'G' gray color operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetGrayStrokeOperator : PdfContentStreamOperator
	{
		#region Private fields
		private double grayLevel;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetGrayStrokeOperator() : base(PdfContentStreamOperatorType.SetGrayStroke)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="g">The level of gray value from 0.0 (black) to 1.0 (white).</param>
		public PdfSetGrayStrokeOperator(double g) : base(PdfContentStreamOperatorType.SetGrayStroke)
		{
			// Uses the clamping setter, so a value of 2 is stored as 1.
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
				return this.grayLevel;
			}
			set
			{ 
				// Clamps into 0..1, so the value read back may differ from the value set: -3 reads
				// back as 0.
				this.grayLevel = value < 0d ? 0d : value > 1d ? 1d : value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// The operand must be written before the base call appends the operator keyword.
			PdfTokenWriter.WriteNumbers(stream, new double[] { this.grayLevel });
			base.Write(stream);
		}
		#endregion
	}
}
