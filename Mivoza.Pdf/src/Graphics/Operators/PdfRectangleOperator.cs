/*
 * Holds a rectangle as a corner x, y plus a width and a height. Write emits the four values in
 * that order ahead of the base-class output.
 */
using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfRectangleOperator : PdfContentStreamOperator
	{
		public PdfRectangleOperator()
			: base(PdfContentStreamOperatorType.Rectangle)
		{
		}

		public PdfRectangleOperator(double x, double y, double width, double height)
			: base(PdfContentStreamOperatorType.Rectangle)
		{
			_x = x;
			_y = y;
			_width = width;
			_height = height;
		}

		private double _x;
		private double _y;
		private double _width;
		private double _height;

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

		public double Width
		{
			get
			{
				return _width;
			}
			set
			{
				_width = value;
			}
		}

		public double Height
		{
			get
			{
				return _height;
			}
			set
			{
				_height = value;
			}
		}

		internal override void Write(System.IO.Stream stream)
		{
			// Width and height are written as given. A call such as (10, 20, -5, 0) keeps the
			// negative width and the zero height in the operands.
			PdfTokenWriter.WriteNumbers(stream, new double[] { _x, _y, _width, _height });

			base.Write(stream);
		}
	}
}
