/*
 * Holds the six coefficients of a transformation matrix and writes them as operands ahead of the
 * base-class output. No checks are made on their values.
 */
using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfConcatenateMatrixOperator : PdfContentStreamOperator
	{
		public PdfConcatenateMatrixOperator()
			: base(PdfContentStreamOperatorType.ConcatenateMatrix)
		{
		}

		public PdfConcatenateMatrixOperator(double m11, double m12, double m21, double m22, double dx, double dy)
			: base(PdfContentStreamOperatorType.ConcatenateMatrix)
		{
			_m11 = m11;
			_m12 = m12;
			_m21 = m21;
			_m22 = m22;
			_dx = dx;
			_dy = dy;
		}

		private double _m11;
		private double _m12;
		private double _m21;
		private double _m22;
		private double _dx;
		private double _dy;

		public double M11
		{
			get
			{
				return _m11;
			}
			set
			{
				_m11 = value;
			}
		}

		public double M12
		{
			get
			{
				return _m12;
			}
			set
			{
				_m12 = value;
			}
		}

		public double M21
		{
			get
			{
				return _m21;
			}
			set
			{
				_m21 = value;
			}
		}

		public double M22
		{
			get
			{
				return _m22;
			}
			set
			{
				_m22 = value;
			}
		}

		public double DX
		{
			get
			{
				return _dx;
			}
			set
			{
				_dx = value;
			}
		}

		public double DY
		{
			get
			{
				return _dy;
			}
			set
			{
				_dy = value;
			}
		}

		internal override void Write(System.IO.Stream stream)
		{
			// The operands follow the PDF a b c d e f order: M11, M12, M21 and M22, then the
			// translation DX and DY. For example, 1 0 0 1 10 20 shifts everything by 10
			// horizontally and 20 vertically.
			PdfTokenWriter.WriteNumbers(stream, new double[] { _m11, _m12, _m21, _m22, _dx, _dy });

			base.Write(stream);
		}
	}
}
