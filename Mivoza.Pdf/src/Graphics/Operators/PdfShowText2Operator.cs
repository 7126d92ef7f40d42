using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'TJ' serialized array of text blocks operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfShowText2Operator : PdfContentStreamOperator
	{
		#region Private fields
		private PdfCosArray textArray;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfShowText2Operator() : base(PdfContentStreamOperatorType.ShowText2)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="text">Serialized array of text blocks.</param>
		public PdfShowText2Operator(PdfCosArray text) : base(PdfContentStreamOperatorType.ShowText2)
		{
			textArray = text;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets text block.
		/// </summary>
		public PdfCosArray Text
		{
			get
			{
				return textArray;
			}
			set
			{
				textArray = value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// A null array leaves the whole instruction out.
			if (textArray != null)
			{
				stream.WriteByte((byte)'[');

				for (int i = 0; i < textArray.Length; i++)
				{
					// Only numbers and strings are written; elements of any other type are skipped
					// silently.
					if (textArray[i].Type == PdfCosObjectType.Number)
					{
						PdfTokenWriter.WriteNumbers(stream, new double[] { (textArray[i] as PdfCosNumber).Value });
					}
					else if (textArray[i].Type == PdfCosObjectType.String)
					{
						PdfCosString textString = textArray[i] as PdfCosString;
						// Raw bytes take priority; when they are absent, the bytes are produced
						// from the text value.
						byte[] bytes = textString.BinaryValue != null ? textString.BinaryValue : PdfValueConverter.TextToBytes(textString.Value);
						textString.WriteEscaped(stream, bytes);
					}
				}

				// The closing bracket has to come before the keyword.
				stream.WriteByte((byte)']');
				base.Write(stream);
			}
		}
		#endregion
	}
}
