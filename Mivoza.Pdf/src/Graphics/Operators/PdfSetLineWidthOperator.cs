using System.IO;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'w' line width operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetLineWidthOperator : PdfContentStreamOperator
	{
		#region Private fields
		private double lineWidth;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetLineWidthOperator() : base(PdfContentStreamOperatorType.SetLineWidth)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="w">The line width.</param>
		public PdfSetLineWidthOperator(double w) : base(PdfContentStreamOperatorType.SetLineWidth)
		{
			lineWidth = w;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The line width.
		/// </summary>
		public double W
		{
			get
			{
				return lineWidth;
			}
			set
			{
				// No range check; a negative or zero width is stored and written as given.
				lineWidth = value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// The operand comes first, then the base call appends the operator keyword.
			PdfTokenWriter.WriteNumbers(stream, new double[] { lineWidth });
			base.Write(stream);
		}
		#endregion
	}
}
