using System;
using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'ri' rendering intent operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetRenderingIntentOperator : PdfContentStreamOperator
	{
		#region Private fields
		private PdfCosName intentName;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetRenderingIntentOperator() : base(PdfContentStreamOperatorType.SetRenderingIntent)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="renderingIntent">Rendering intent ID.</param>
		public PdfSetRenderingIntentOperator(PdfCosName renderingIntent) : base(PdfContentStreamOperatorType.SetRenderingIntent)
		{
			// May store null, unlike the setter; in that case the print method writes nothing.
			intentName	= renderingIntent;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The rendering intent.
		/// </summary>
		public PdfCosName RenderingIntent
		{
			get
			{
				return intentName;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("RenderingIntent");
				}
				intentName = value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// With a null intent the whole instruction, keyword included, is left out.
			if (intentName != null)
			{
				PdfTokenWriter.WriteText(stream, intentName.Value);
				// The space keeps the name token apart from the following 'ri' keyword.
				stream.WriteByte((byte)' ');
				base.Write(stream);
			}
		}
		#endregion
	}
}
