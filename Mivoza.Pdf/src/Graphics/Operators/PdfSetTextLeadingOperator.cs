using System.IO;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'TL' set text leading operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetTextLeadingOperator : PdfContentStreamOperator
	{
		#region Private fields
		private double leading;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetTextLeadingOperator() : base(PdfContentStreamOperatorType.SetTextLeading)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="textLeading">The value of the text leading.</param>
		public PdfSetTextLeadingOperator(double textLeading) : base(PdfContentStreamOperatorType.SetTextLeading)
		{
			leading = textLeading;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The value of the text leading.
		/// </summary>
		public double TextLeading
		{
			get
			{
				return leading;
			}
			set
			{
				// Any value is accepted, including negative ones.
				leading = value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// The single operand is followed by the keyword.
			PdfTokenWriter.WriteNumbers(stream, new double[] { leading });
			base.Write(stream);
		}
		#endregion
	}
}
