/*
 * Represents one step of a drawing path as a type plus its points, and turns it into either a
 * readable description or the matching PDF path operator. Both formatters use the invariant
 * culture and the 0.###### pattern, so numbers always use a dot, keep at most six decimals and
 * drop trailing zeros; for example, 2.5000001 prints as 2.5.
 */
using System;
using System.Globalization;

using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Content
{
	public class PdfPathItem
	{
		internal PdfPathItem(PdfPathItemType type)
		{
			this.type = type;
		}

		/// <summary>
		/// Copy constructor that builds new PdfPoint instances from each source coordinate in a new
		/// array, so the copy does not share point objects with the source; a null Points array
		/// stays null.
		/// </summary>
		internal PdfPathItem(PdfPathItem source)
		{
			this.type = source.Type;

			if (source.Points != null)
			{
				points = new PdfPoint[source.Points.Length];

				for (int i = 0; i < points.Length; i++)
				{
					this.points[i] = new PdfPoint(
						source.Points[i].X, source.Points[i].Y);
				}
			}
		}

		private PdfPathItemType type;
		private PdfPoint[] points;

		public PdfPathItemType Type
		{
			get { return type; }
		}

		public PdfPoint[] Points
		{
			get { return points; }

			internal set { points = value; }
		}

		/// <summary>
		/// Returns a readable description of the item; a type not handled by the switch leaves the
		/// result null.
		/// </summary>
		public override string ToString()
		{
			var result = default(string);

			var itemType = type;

			switch (itemType)
			{
				case PdfPathItemType.MoveTo:
					result = string.Format(CultureInfo.InvariantCulture,
						"Move to X: {0:0.######} Y: {1:0.######}",
						points[0].X, points[0].Y);
					break;

				case PdfPathItemType.LineTo:
					result = string.Format(CultureInfo.InvariantCulture,
						"Line to X: {0:0.######} Y: {1:0.######}",
						points[0].X, points[0].Y);
					break;

				// The points hold opposite corners, so width and height are derived: corners (10,
				// 20) and (40, 70) give W: 30 H: 50.
				case PdfPathItemType.Rectangle:
					result = string.Format(CultureInfo.InvariantCulture,
						"Rectangle to X: {0:0.######} Y: {1:0.######} W: {2:0.######} H: {3:0.######}",
						points[0].X, points[0].Y,
						points[1].X - points[0].X,
						points[1].Y - points[0].Y);
					break;

				case PdfPathItemType.CCurveTo:
					result = string.Format(CultureInfo.InvariantCulture,
						"Curve to X1: {0:0.######} Y1: {1:0.######} X2: {2:0.######} Y2: {3:0.######} X3: {4:0.######} Y3: {5:0.######}",
						points[0].X, points[0].Y,
						points[1].X, points[1].Y,
						points[2].X, points[2].Y);
					break;

				// V and Y curves carry only two points, because their remaining control point
				// comes from the current point or the end point.
				case PdfPathItemType.VCurveTo:
					result = string.Format(CultureInfo.InvariantCulture,
						"Curve to X2: {0:0.######} Y2: {1:0.######} X3: {2:0.######} Y3: {3:0.######}",
						points[0].X, points[0].Y,
						points[1].X, points[1].Y);
					break;

				case PdfPathItemType.YCurveTo:
					result = string.Format(CultureInfo.InvariantCulture,
						"Curve to X1: {0:0.######} Y1: {1:0.######} X3: {2:0.######} Y3: {3:0.######}",
						points[0].X, points[0].Y,
						points[1].X, points[1].Y);
					break;

				case PdfPathItemType.CloseSubpath:
					result = "Close subpath";
					break;
			}

		    return result;
		}

		/// <summary>
		/// Emits the PDF content-stream operator for the item, with operands first. For example, a
		/// LineTo at (3, 4.25) yields "3 4.25 l", and CloseSubpath needs no operands.
		/// </summary>
		internal string ToContentOperator()
		{
			var result = default(string);

		    var itemType = type;

			switch (itemType)
			{
				case PdfPathItemType.MoveTo:
					result = string.Format(CultureInfo.InvariantCulture,
						"{0:0.######} {1:0.######} m",
						points[0].X, points[0].Y);
					break;

				case PdfPathItemType.LineTo:
					result = string.Format(CultureInfo.InvariantCulture,
						"{0:0.######} {1:0.######} l", points[0].X,
						points[0].Y);
					break;

				case PdfPathItemType.Rectangle:
					result = string.Format(CultureInfo.InvariantCulture,
						"{0:0.######} {1:0.######} {2:0.######} {3:0.######} re",
						points[0].X, points[0].Y,
						points[1].X - points[0].X,
						points[1].Y - points[0].Y);
					break;

				case PdfPathItemType.CCurveTo:
					result = string.Format(CultureInfo.InvariantCulture,
						"{0:0.######} {1:0.######} {2:0.######} {3:0.######} {4:0.######} {5:0.######} c",
						points[0].X, points[0].Y,
						points[1].X, points[1].Y,
						points[2].X, points[2].Y);
					break;

				// In PDF, v takes its first control point from the current point, so only the
				// second control point and the end point are written.
				case PdfPathItemType.VCurveTo:
					result = string.Format(CultureInfo.InvariantCulture,
						"{0:0.######} {1:0.######} {2:0.######} {3:0.######} v",
						points[0].X, points[0].Y,
						points[1].X, points[1].Y);
					break;

				case PdfPathItemType.YCurveTo:
					result = string.Format(CultureInfo.InvariantCulture,
						"{0:0.######} {1:0.######} {2:0.######} {3:0.######} y",
						points[0].X, points[0].Y,
						points[1].X, points[1].Y);
					break;

				case PdfPathItemType.CloseSubpath:
					result = "h";
					break;
			}

			return result;
		}
	}
}
