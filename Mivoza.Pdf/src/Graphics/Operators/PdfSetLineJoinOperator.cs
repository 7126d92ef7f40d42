using System.IO;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'j' line join operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetLineJoinOperator : PdfContentStreamOperator
	{
		#region Private fields
		private PdfLineJoin joinStyle;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetLineJoinOperator() : base(PdfContentStreamOperatorType.SetLineJoin)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="lineJoin">Line join style.</param>
		public PdfSetLineJoinOperator(PdfLineJoin lineJoin) : base(PdfContentStreamOperatorType.SetLineJoin)
		{
			joinStyle = lineJoin;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The line join style.
		/// </summary>
		public PdfLineJoin LineJoin
		{
			get
			{
				return joinStyle;
			}
			set
			{
				// The enum value is not checked against the defined members.
				joinStyle = value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// The join style goes out as its integer value, before the keyword the base writes.
			PdfTokenWriter.WriteIntegers(stream, new long[] { (int)joinStyle });
			base.Write(stream);
		}
		#endregion
	}
}
