using System.IO;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'Tz' set text horizontal scaling operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetTextHorizontalScalingOperator : PdfContentStreamOperator
	{
		#region Private fields
		private double scaling;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetTextHorizontalScalingOperator() : base(PdfContentStreamOperatorType.SetTextHorizontalScaling)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="horizontalScaling">The value of the horizontal scaling.</param>
		public PdfSetTextHorizontalScalingOperator(double horizontalScaling) : base(PdfContentStreamOperatorType.SetTextHorizontalScaling)
		{
			scaling = horizontalScaling;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The value of the horizontal scaling.
		/// </summary>
		public double HorizontalScaling
		{
			get
			{
				return scaling;
			}
			set
			{
				// No range check; the value is written as given, and 100 stands for normal width.
				scaling = value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// The operand goes before the keyword, which the base writes.
			PdfTokenWriter.WriteNumbers(stream, new double[] { scaling });
			base.Write(stream);
		}
		#endregion
	}
}
