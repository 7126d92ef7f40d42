/*
 * Writes tx then ty ahead of the base-class output, exactly like the plain move-text-position
 * operator. Only the operator type given to the base constructor differs. Neither value is
 * checked, so zero or negative offsets are kept as given.
 */
using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfMoveTextPositionSetLeadingOperator : PdfContentStreamOperator
	{
		public PdfMoveTextPositionSetLeadingOperator()
			: base(PdfContentStreamOperatorType.MoveTextPositionSetLeading)
		{
		}

		public PdfMoveTextPositionSetLeadingOperator(double tx, double ty)
			: base(PdfContentStreamOperatorType.MoveTextPositionSetLeading)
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
