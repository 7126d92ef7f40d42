using System.IO;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'M' miter limit operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetMiterLimitOperator : PdfContentStreamOperator
	{
		#region Private fields
		private double miterLimit;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetMiterLimitOperator() : base(PdfContentStreamOperatorType.SetMiterLimit)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="m">The miter limit.</param>
		public PdfSetMiterLimitOperator(double m) : base(PdfContentStreamOperatorType.SetMiterLimit)
		{
			miterLimit = m;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The miter limit.
		/// </summary>
		public double M
		{
			get
			{
				return miterLimit;
			}
			set
			{
				// Unlike the colour operators, nothing is clamped here; the stored value is
				// written as is.
				miterLimit = value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// The single operand has to come before the keyword the base writes.
			PdfTokenWriter.WriteNumbers(stream, new double[] { miterLimit });
			base.Write(stream);
		}
		#endregion
	}
}
