/*
 * Holds the end point of a straight line segment and writes x then y as operands ahead of the
 * base-class output. Neither value is validated.
 */
using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfLineToOperator : PdfContentStreamOperator
	{
		public PdfLineToOperator()
			: base(PdfContentStreamOperatorType.LineTo)
		{
		}

		public PdfLineToOperator(double x, double y)
			: base(PdfContentStreamOperatorType.LineTo)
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
			PdfTokenWriter.WriteNumbers(stream, new double[] { _x, _y });
			
			base.Write(stream);
		}
	}
}
