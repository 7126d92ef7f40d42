using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents "'" ShowText operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfShowText3Operator : PdfContentStreamOperator
	{
		#region Private fields
		private PdfCosString textString;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfShowText3Operator() : base(PdfContentStreamOperatorType.ShowText3)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="text">String for text rendering.</param>
		public PdfShowText3Operator(PdfCosString text) : base(PdfContentStreamOperatorType.ShowText3)
		{
			textString = text;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets text string.
		/// </summary>
		public PdfCosString Text
		{
			get
			{
				return textString;
			}
			set
			{
				textString = value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// A null string leaves the whole instruction out.
			if (textString != null)
			{
				// Raw binary bytes are used in preference to the text value, when present.
				byte[] bytes = textString.BinaryValue != null ? textString.BinaryValue : PdfValueConverter.TextToBytes(textString.Value);
				textString.WriteEscaped(stream, bytes);
				// The keyword is written after the string operand.
				base.Write(stream);
			}
		}
		#endregion
	}
}
