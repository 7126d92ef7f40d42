using System.IO;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'J' line cap operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetLineCapOperator : PdfContentStreamOperator
	{
		#region Private fields
		private PdfLineCap capStyle;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetLineCapOperator() : base(PdfContentStreamOperatorType.SetLineCap)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="lineCap">Line cap style.</param>
		public PdfSetLineCapOperator(PdfLineCap lineCap) : base(PdfContentStreamOperatorType.SetLineCap)
		{
			capStyle = lineCap;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The line cap style.
		/// </summary>
		public PdfLineCap LineCap
		{
			get
			{
				return capStyle;
			}
			set
			{
				// Any enum value is accepted, including ones outside the defined members; it is
				// written out as its number.
				capStyle = value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// The enum is cast to its integer value, so the stream gets the numeric cap style and
			// not the enum member name.
			PdfTokenWriter.WriteIntegers(stream, new long[] { (int)capStyle });
			base.Write(stream);
		}
		#endregion
	}
}
