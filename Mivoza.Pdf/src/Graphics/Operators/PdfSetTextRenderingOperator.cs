using System.IO;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'Tr' set text rendering operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetTextRenderingOperator : PdfContentStreamOperator
	{
		#region Private fields
		private int renderingMode;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetTextRenderingOperator() : base(PdfContentStreamOperatorType.SetTextRendering)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="textRendering">The text rendering mode.</param>
		public PdfSetTextRenderingOperator(int textRendering) : base(PdfContentStreamOperatorType.SetTextRendering)
		{
			// The constructor skips the clamp, so values outside 0..7 can still be written.
			renderingMode = textRendering;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The text rendering mode.
		/// </summary>
		public int TextRendering
		{
			get
			{
				return renderingMode;
			}
			set
			{
				// The setter clamps to the eight valid modes: -1 becomes 0 and 9 becomes 7.
				renderingMode = value < 0 ? 0 : value > 7 ? 7 : value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// The mode is written as an integer operand.
			PdfTokenWriter.WriteIntegers(stream, new long[] { renderingMode });
			base.Write(stream);
		}
		#endregion
	}
}
