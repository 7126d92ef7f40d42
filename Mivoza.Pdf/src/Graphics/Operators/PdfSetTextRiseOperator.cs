using System.IO;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'Ts' set text rise operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetTextRiseOperator : PdfContentStreamOperator
	{
		#region Private fields
		private double rise;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetTextRiseOperator() : base(PdfContentStreamOperatorType.SetTextRise)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="textRise">The amount in unscaled text space units.</param>
		public PdfSetTextRiseOperator(double textRise) : base(PdfContentStreamOperatorType.SetTextRise)
		{
			rise = textRise;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The amount in unscaled text space units.
		/// </summary>
		public double TextRendering
		{
			get
			{
				return rise;
			}
			set
			{
				rise = value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// The rise operand comes before the keyword.
			PdfTokenWriter.WriteNumbers(stream, new double[] { rise });
			base.Write(stream);
		}
		#endregion
	}
}
