using System.IO;
using Mivoza.Pdf.Pcl;


namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Represents 'd' line dash pattern operator. This operator is used in PDF content streams.
	/// </summary>
	public class PdfSetLineDashPatternOperator : PdfContentStreamOperator
	{
		#region Private fields
		private double[] dashLengths;
		private double phase;
		#endregion

		#region Operator
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfSetLineDashPatternOperator() : base(PdfContentStreamOperatorType.SetLineDashPattern)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="dashArray">The dash array. It is an array of numbers that specify the lengths of alternating dashes and gaps; the numbers shall be nonnegative and not all zero.</param>
		/// <param name="dashPhase">The dash phase. It specifies the distance into the dash pattern at which to start the dash.</param>
		public PdfSetLineDashPatternOperator(double[] dashArray, double dashPhase) : base(PdfContentStreamOperatorType.SetLineDashPattern)
		{
			dashLengths = dashArray;
			phase = dashPhase;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The dash array. It is an array of numbers that specify the lengths of alternating dashes and gaps; the numbers shall be nonnegative and not all zero.
		/// </summary>
		public double[] DashArray
		{
			get
			{
				return dashLengths;
			}
			set
			{
				// The array is stored by reference, so later changes by the caller show up in the
				// output.
				dashLengths = value;
			}
		}

		/// <summary>
		/// The dash phase. It specifies the distance into the dash pattern at which to start the dash.
		/// </summary>
		public double DashPhase
		{
			get
			{
				return phase;
			}
			set
			{
				phase = value;
			}
		}
		#endregion

		#region Methods
		internal override void Write(Stream stream)
		{
			// The brackets are always written, so a null array produces an empty "[]", which means
			// a solid line.
			stream.WriteByte((byte)'[');

			if (dashLengths != null)
			{
				// The values are written as given; nonnegative or not-all-zero lengths are not
				// checked here.
				PdfTokenWriter.WriteNumbers(stream, dashLengths);
			}

			stream.WriteByte((byte)']');
			stream.WriteByte((byte)' ');

			// The phase always follows the array, then the base writes the 'd' keyword. Example:
			// [3 2] 0 d.
			PdfTokenWriter.WriteNumbers(stream, new double[] { phase});
			base.Write(stream);
		}
		#endregion
	}
}
