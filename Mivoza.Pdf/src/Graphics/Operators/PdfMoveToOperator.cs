/*
 * Holds the start point of a new subpath and, on Write, emits X and Y as two number operands
 * before calling the base Write.
 */
using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Starts a new subpath at x y.
	/// </summary>
	public class PdfMoveToOperator : PdfContentStreamOperator
	{
		/// <summary>
		/// Both coordinates keep their default of 0, so this form writes 0 0 as the operands.
		/// </summary>
		public PdfMoveToOperator()
			: base(PdfContentStreamOperatorType.MoveTo)
		{
		}

		public PdfMoveToOperator(double x, double y)
			: base(PdfContentStreamOperatorType.MoveTo)
		{
			_x = x;
			_y = y;
		}

		private double _x;
		private double _y;

		public double X
		{
			get
			{
				return _x;
			}
			set
			{
				_x = value;
			}
		}

		public double Y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
			}
		}

		internal override void Write(System.IO.Stream stream)
		{
			// Writes "x y" before the keyword.
			PdfTokenWriter.WriteNumbers(stream, new double[] { _x, _y });
			
			base.Write(stream);
		}
	}
}
