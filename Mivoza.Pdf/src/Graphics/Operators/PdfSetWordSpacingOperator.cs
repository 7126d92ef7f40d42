using System.IO;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'Tw' set word spacing operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetWordSpacingOperator : PdfContentStreamOperator
	{
		#region Private fields
		private double spacing;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetWordSpacingOperator() : base(PdfContentStreamOperatorType.SetWordSpacing)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="wordSpacing">The spacing added to the glyph displacement.</param>
		public PdfSetWordSpacingOperator(double wordSpacing) : base(PdfContentStreamOperatorType.SetWordSpacing)
		{
			spacing = wordSpacing;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The spacing added to the glyph displacement.
		/// </summary>
		public double WordSpacing
		{
			get
			{
				return spacing;
			}
			set
			{
				// Any value is accepted, negative included.
				spacing = value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// The operand comes before the keyword the base writes.
			PdfTokenWriter.WriteNumbers(stream, new double[] { spacing });
			base.Write(stream);
		}
		#endregion
	}
}
