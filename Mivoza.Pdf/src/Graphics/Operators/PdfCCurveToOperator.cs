/*
 * Stores the two control points and the end point of a cubic curve segment as plain doubles with
 * no range checks. Write emits them as operands ahead of the base-class output.
 */
using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfCCurveToOperator : PdfContentStreamOperator
	{
		public PdfCCurveToOperator()
			: base(PdfContentStreamOperatorType.CCurveTo)
		{
		}

		public PdfCCurveToOperator(double x1, double y1, double x2, double y2, double x3, double y3)
			: base(PdfContentStreamOperatorType.CCurveTo)
		{
			_x1 = x1;
			_y1 = y1;

			_x2 = x2;
			_y2 = y2;

			_x3 = x3;
			_y3 = y3;
		}

		private double _x1;
		private double _y1;

		private double _x2;
		private double _y2;

		private double _x3;
		private double _y3;

		public double X1
		{
			get
			{
				return _x1;
			}
			set
			{
				_x1 = value;
			}
		}

		public double Y1
		{
			get
			{
				return _y1;
			}
			set
			{
				_y1 = value;
			}
		}

		public double X2
		{
			get
			{
				return _x2;
			}
			set
			{
				_x2 = value;
			}
		}

		public double Y2
		{
			get
			{
				return _y2;
			}
			set
			{
				_y2 = value;
			}
		}

		public double X3
		{
			get
			{
				return _x3;
			}
			set
			{
				_x3 = value;
			}
		}

		public double Y3
		{
			get
			{
				return _y3;
			}
			set
			{
				_y3 = value;
			}
		}

		internal override void Write(System.IO.Stream stream)
		{
			// The array order is the operand order in the stream: x1 y1 x2 y2 x3 y3. Swapping
			// entries would swap the control points and change the shape of the curve.
			PdfTokenWriter.WriteNumbers(stream, new double[] { _x1, _y1, _x2, _y2, _x3, _y3 });

			base.Write(stream);
		}
	}
}
