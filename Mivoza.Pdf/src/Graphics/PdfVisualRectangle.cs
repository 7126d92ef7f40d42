/*
 * Holds a rectangle as a left and top corner with a nonnegative width and height. It tests overlap
 * and point containment with inclusive edges.
 */
using System;
using System.Globalization;

namespace Mivoza.Pdf.Graphics
{
	public class PdfVisualRectangle
	{
		private double left;

		private double top;

		private double width;

		private double height;

		public PdfVisualRectangle()
		{
		}

		public PdfVisualRectangle(double left, double top, double width, double height)
		{
			this.left = left;
			this.top = top;
			// Width and Height go through their setters so negative sizes throw, while left and
			// top accept any value.
			Width = width;
			Height = height;
		}

		public PdfVisualRectangle(PdfVisualRectangle source)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			left = source.left;
			top = source.top;
			width = source.width;
			height = source.height;
		}

		public double Left
		{
			get
			{
				return left;
			}
			set
			{
				left = value;
			}
		}

		public double Top
		{
			get
			{
				return top;
			}
			set
			{
				top = value;
			}
		}

		public double Width
		{
			get
			{
				return width;
			}
			set
			{
				if (value < 0.0)
				{
					throw new ArgumentOutOfRangeException("Width cannot be less than zero.");
				}
				width = value;
			}
		}

		public double Height
		{
			get
			{
				return height;
			}
			set
			{
				if (value < 0.0)
				{
					throw new ArgumentOutOfRangeException("Height cannot be less than zero.");
				}
				height = value;
			}
		}

		public bool IntersectsWith(PdfVisualRectangle visualRectangle)
		{
			bool result = false;
			if (visualRectangle != null)
			{
				// Edges are inclusive, so rectangles that only touch count as intersecting:
				// (0,0,10,10) and (10,5,5,5) give 10 <= 10, 15 >= 0, 5 <= 10 and 10 >= 0, hence
				// true. A null argument returns false.
				result = visualRectangle.Left <= Left + Width && visualRectangle.Left + visualRectangle.Width >= Left && visualRectangle.Top <= Top + Height && visualRectangle.Top + visualRectangle.Height >= Top;
			}
			return result;
		}

		public bool IsPointInRectangle(PdfPoint point)
		{
			if (point == null)
			{
				throw new ArgumentNullException("point");
			}
			return IsPointInRectangle(point.X, point.Y);
		}

		public bool IsPointInRectangle(double x, double y)
		{
			// Points on the border count as inside; for (0,0,10,10), the point (10,10) returns
			// true.
			return x >= left && x <= left + width && y >= top && y <= top + height;
		}

		public override string ToString()
		{
			// Uses invariant culture with up to six decimals and no trailing zeros: (1.5, 0, 10,
			// 2.25) prints [L:1.5 T:0 W:10 H:2.25].
			return string.Format(CultureInfo.InvariantCulture, "[L:{0:0.######} T:{1:0.######} W:{2:0.######} H:{3:0.######}]", left, top, width, height);
		}
	}
}
