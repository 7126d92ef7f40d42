/*
 * Holds a text-position offset and writes tx then ty as operands ahead of the base-class output.
 * Both are plain doubles stored without checks, so negative or zero offsets pass through
 * unchanged.
 */
using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfMoveTextPositionOperator : PdfContentStreamOperator
	{
		public PdfMoveTextPositionOperator()
			: base(PdfContentStreamOperatorType.MoveTextPosition)
		{
		}

		public PdfMoveTextPositionOperator(double tx, double ty)
			: base(PdfContentStreamOperatorType.MoveTextPosition)
		{
			_tx = tx;
			_ty = ty;
		}

		private double _tx;
		private double _ty;

		public double TX
		{
			get
			{
				return _tx;
			}
			set
			{
				_tx = value;
			}
		}

		public double TY
		{
			get
			{
				return _ty;
			}
			set
			{
				_ty = value;
			}
		}

		internal override void Write(System.IO.Stream stream)
		{
			PdfTokenWriter.WriteNumbers(stream, new double[] { _tx, _ty });
			
			base.Write(stream);
		}
	}
}
