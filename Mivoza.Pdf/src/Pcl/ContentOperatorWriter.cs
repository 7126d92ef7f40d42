using System;
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// Static helper that writes page content operators as text into the stream it is given, and
	/// supplies the point, matrix and polygon maths those operators need. It keeps no state, so
	/// every method works only on its arguments.
	/// </summary>
	internal class ContentOperatorWriter
	{
		public ContentOperatorWriter()
		{
		}

		/// <summary>
		/// Rotates the point (x, y) about the pivot (pivotX, pivotY) by
		/// rotation degrees and returns the result in rotatedX and rotatedY. Y
		/// grows downward here, so the Y difference is taken as pivot minus point and the sine term
		/// is subtracted. Example: pivot (0,0), point (10,0), 90 degrees gives distance 10 and
		/// start angle 0, so the result is (0,-10). A positive angle therefore moves the point
		/// toward smaller Y.
		/// </summary>
		internal static void RotatePoint(double pivotX, double pivotY, double x, double y, double rotation, out double rotatedX, out double rotatedY)
		{
			// These assignments are overwritten below. They only exist because out parameters must
			// be assigned.
			rotatedX = x;
			rotatedY = y;
			// Polar form: the distance from the pivot, plus the angle in degrees below. A point
			// that sits on the pivot has distance 0 and stays where it is.
			double distance = Math.Sqrt((x - pivotX) * (x - pivotX) + (y - pivotY) * (y - pivotY));
			double angle = Math.Atan2(pivotY - y, x - pivotX) * 180 / 3.1415926535897931;
			angle = angle + rotation;
			rotatedX = pivotX + distance * Math.Cos(angle * 3.1415926535897931 / 180);
			rotatedY = pivotY - distance * Math.Sin(angle * 3.1415926535897931 / 180);
		}

		internal static double Determinant(double[] elements)
		{
			PdfMatrix matrix = new PdfMatrix(elements);
			return matrix.Determinant;
		}

		/// <summary>
		/// Builds a six-number matrix (a b c d e f) that moves a page box with the given rotation
		/// to the origin. It reads boundingBox[0] to boundingBox[3] as the box's corner coordinates.
		/// Only 0, 90, 180 and 270 are handled; any other value, including -90, returns null.
		/// </summary>
		internal static double[] BuildPageRotationMatrix(double[] boundingBox, int pageRotation)
		{
			double[] matrix = null;
			int rotation = pageRotation;
			switch (rotation)
			{
				case 0:
				{
					matrix = new double[] { 1, 0, 0, 1, -boundingBox[0], -boundingBox[1] };
					break;
				}
				case 90:
				{
					matrix = new double[] { 0, 1, -1, 0, boundingBox[3], -boundingBox[0] };
					break;
				}
				case 180:
				{
					matrix = new double[] { -1, 0, 0, -1, boundingBox[2], boundingBox[3] };
					break;
				}
				case 270:
				{
					matrix = new double[] { 0, -1, 1, 0, -boundingBox[1], boundingBox[2] };
					break;
				}
			}
			return matrix;
		}

		/// <summary>
		/// True when every point lies inside the rectangle, as tested by IsPointInRectangle. An
		/// empty array gives true. Once one point fails, the later checks are skipped.
		/// </summary>
		internal static bool AllPointsInRectangle(PdfStandardRectangle rectangle, PdfPoint[] points)
		{
			bool allInside = true;
			for (int i = 0; i < points.Length; i++)
			{
				allInside = (!allInside ? false : rectangle.IsPointInRectangle(points[i]));
			}
			return allInside;
		}

		/// <summary>
		/// True when the rectangle's Transform returns at least one point for this polygon.
		/// </summary>
		internal static bool RectangleIntersectsPolygon(PdfStandardRectangle rectangle, PdfPoint[] polygon)
		{
			PdfPoint[] array = rectangle.Transform(polygon);
			return array.Length > 0;
		}

		/// <summary>
		/// Clips the polygon against the box given by two corners, one edge at a
		/// time, in the Sutherland–Hodgman manner. corners[0] is the lower corner (X and Y are
		/// kept at or above it) and corners[1] is the upper corner (kept at or below it). Each
		/// pass takes the previous pass's output, so the order of the passes does not change the
		/// final region. An empty polygon, or one that falls wholly outside, gives an empty array.
		/// </summary>
		internal static PdfPoint[] ClipPolygon(PdfPoint[] corners, PdfPoint[] polygon)
		{
			List<PdfPoint> points = ContentOperatorWriter.ClipToMaxY(corners[1].Y, new List<PdfPoint>(polygon));
			points = ContentOperatorWriter.ClipToMaxX(corners[1].X, points);
			points = ContentOperatorWriter.ClipToMinY(corners[0].Y, points);
			points = ContentOperatorWriter.ClipToMinX(corners[0].X, points);
			return points.ToArray();
		}

		/// <summary>
		/// Keeps the part of the polygon with Y at or below maxY. The last vertex pairs with
		/// the first, so the closing edge is clipped too.
		/// </summary>
		private static List<PdfPoint> ClipToMaxY(double maxY, List<PdfPoint> polygon)
		{
			List<PdfPoint> result = new List<PdfPoint>();
			for (int i = 0; i < polygon.Count; i++)
			{
				PdfPoint current = polygon[i];
				PdfPoint next = (i == polygon.Count - 1 ? polygon[0] : polygon[i + 1]);
				// A vertex exactly on the edge is kept. The crossing test below uses strict
				// comparisons, so such a vertex never adds a second, duplicate intersection.
				if (current.Y <= maxY)
				{
					result.Add(current);
				}
				if (current.Y < maxY && next.Y > maxY || current.Y > maxY && next.Y < maxY)
				{
					// A vertical edge has no finite slope, so its crossing is taken directly at
					// the same X.
					if (current.X != next.X)
					{
						PdfPoint intersection = ContentOperatorWriter.IntersectHorizontal(maxY, current, next);
						result.Add(intersection);
					}
					else
					{
						result.Add(new PdfPoint(current.X, maxY));
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Keeps the part of the polygon with X at or below maxX. It mirrors ClipToMaxY with
		/// the axes swapped.
		/// </summary>
		private static List<PdfPoint> ClipToMaxX(double maxX, List<PdfPoint> polygon)
		{
			List<PdfPoint> result = new List<PdfPoint>();
			for (int i = 0; i < polygon.Count; i++)
			{
				PdfPoint current = polygon[i];
				PdfPoint next = (i == polygon.Count - 1 ? polygon[0] : polygon[i + 1]);
				if (current.X <= maxX)
				{
					result.Add(current);
				}
				if (current.X < maxX && next.X > maxX || current.X > maxX && next.X < maxX)
				{
					// A horizontal edge crossing a vertical line meets it at its own Y, so the
					// line equation is not needed.
					if (current.Y != next.Y)
					{
						PdfPoint intersection = ContentOperatorWriter.IntersectVertical(maxX, current, next);
						result.Add(intersection);
					}
					else
					{
						result.Add(new PdfPoint(maxX, current.Y));
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Keeps the part of the polygon with Y at or above minY. The boundary rules are the
		/// same as in ClipToMaxY.
		/// </summary>
		private static List<PdfPoint> ClipToMinY(double minY, List<PdfPoint> polygon)
		{
			List<PdfPoint> result = new List<PdfPoint>();
			for (int i = 0; i < polygon.Count; i++)
			{
				PdfPoint current = polygon[i];
				PdfPoint next = (i == polygon.Count - 1 ? polygon[0] : polygon[i + 1]);
				if (current.Y >= minY)
				{
					result.Add(current);
				}
				if (current.Y > minY && next.Y < minY || current.Y < minY && next.Y > minY)
				{
					if (current.X != next.X)
					{
						PdfPoint intersection = ContentOperatorWriter.IntersectHorizontal(minY, current, next);
						result.Add(intersection);
					}
					else
					{
						result.Add(new PdfPoint(current.X, minY));
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Keeps the part of the polygon with X at or above minX.
		/// </summary>
		private static List<PdfPoint> ClipToMinX(double minX, List<PdfPoint> polygon)
		{
			List<PdfPoint> result = new List<PdfPoint>();
			for (int i = 0; i < polygon.Count; i++)
			{
				PdfPoint current = polygon[i];
				PdfPoint next = (i == polygon.Count - 1 ? polygon[0] : polygon[i + 1]);
				if (current.X >= minX)
				{
					result.Add(current);
				}
				if (current.X < minX && next.X > minX || current.X > minX && next.X < minX)
				{
					if (current.Y != next.Y)
					{
						PdfPoint intersection = ContentOperatorWriter.IntersectVertical(minX, current, next);
						result.Add(intersection);
					}
					else
					{
						result.Add(new PdfPoint(minX, current.Y));
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Finds where the line through the two points meets the vertical line X = x.
		/// Callers only pass edges whose Y values differ.
		/// </summary>
		private static PdfPoint IntersectVertical(double x, PdfPoint start, PdfPoint end)
		{
			double slope;
			double intercept;
			ContentOperatorWriter.GetLineEquation(start, end, out slope, out intercept);
			PdfPoint point = new PdfPoint()
			{
				X = x,
				Y = slope * x + intercept
			};
			return point;
		}

		/// <summary>
		/// Finds where the line through the two points meets the horizontal line Y = y, by
		/// solving y = slope*x + intercept for x. Callers only reach this when the edge strictly
		/// crosses that line, so its Y values differ and the slope is not zero.
		/// </summary>
		private static PdfPoint IntersectHorizontal(double y, PdfPoint start, PdfPoint end)
		{
			double slope;
			double intercept;
			ContentOperatorWriter.GetLineEquation(start, end, out slope, out intercept);
			PdfPoint point = new PdfPoint()
			{
				X = (y - intercept) / slope,
				Y = y
			};
			return point;
		}

		/// <summary>
		/// Returns the slope and Y intercept of the line through the two points. Example: (0,0) and
		/// (2,4) give a slope of 4/2 = 2 and an intercept of (0*2 - 4*0)/2 = 0. The points must
		/// have different X values.
		/// </summary>
		private static void GetLineEquation(PdfPoint start, PdfPoint end, out double slope, out double intercept)
		{
			slope = (end.Y - start.Y) / (end.X - start.X);
			intercept = (start.Y * end.X - end.Y * start.X) / (end.X - start.X);
		}

		/// <summary>
		/// Approximates an elliptical arc with cubic Bezier segments. The ellipse fills the box at
		/// (x, y) of the given width and height. The arc starts at
		/// startDegrees degrees and sweeps sweepDegrees degrees. Each segment takes 8 numbers:
		/// start, first control, second control and end, as x,y pairs.
		/// </summary>
		internal static double[] BuildArcCurves(double x, double y, double width, double height, double startDegrees, double sweepDegrees)
		{
			double sweep;
			int segments;
			// Keeping each segment to 90 degrees or less keeps the Bezier error small. Example: a
			// sweep of 270 gives ceil(270/90) = 3 segments of 90 degrees each. A sweep of 100
			// gives 2 segments of 50 degrees each.
			if (Math.Abs(sweepDegrees) <= 90)
			{
				sweep = sweepDegrees;
				segments = 1;
			}
			else
			{
				segments = (int)Math.Ceiling(Math.Abs(sweepDegrees) / 90);
				sweep = sweepDegrees / segments;
			}
			double[] points = new double[8 * segments];
			double radiusX = width / 2;
			double radiusY = height / 2;
			double halfAngle = sweep * 3.1415926535897931 / 360;
			// Control-arm length for a unit arc, 4/3*(1-cos h)/sin h, where h is half the segment
			// sweep. For a 90 degree segment, h is 45 degrees and the value is about 0.5523. Abs
			// keeps it positive, so direction comes only from the sign branch below.
			double control = Math.Abs(1.3333333333333333 * (1 - Math.Cos(halfAngle)) / Math.Sin(halfAngle));
			for (int i = 0; i < segments; i++)
			{
				double centerX = x + width / 2;
				double centerY = y + height / 2;
				double startAngle = (startDegrees + i * sweep) * 3.1415926535897931 / 180;
				double endAngle = (startDegrees + (i + 1) * sweep) * 3.1415926535897931 / 180;
				double cosStart = Math.Cos(startAngle);
				double cosEnd = Math.Cos(endAngle);
				double sinStart = Math.Sin(startAngle);
				double sinEnd = Math.Sin(endAngle);
				// The control arms point along the tangent in the direction of travel, so their
				// sign flips with the sweep direction. Y is subtracted because angles run
				// counterclockwise in Y-down space.
				if (sweep <= 0)
				{
					points[8 * i] = centerX + radiusX * cosStart;
					points[8 * i + 1] = centerY - radiusY * sinStart;
					points[8 * i + 2] = centerX + radiusX * (cosStart + control * sinStart);
					points[8 * i + 3] = centerY - radiusY * (sinStart - control * cosStart);
					points[8 * i + 4] = centerX + radiusX * (cosEnd - control * sinEnd);
					points[8 * i + 5] = centerY - radiusY * (sinEnd + control * cosEnd);
					points[8 * i + 6] = centerX + radiusX * cosEnd;
					points[8 * i + 7] = centerY - radiusY * sinEnd;
				}
				else
				{
					points[8 * i] = centerX + radiusX * cosStart;
					points[8 * i + 1] = centerY - radiusY * sinStart;
					points[8 * i + 2] = centerX + radiusX * (cosStart - control * sinStart);
					points[8 * i + 3] = centerY - radiusY * (sinStart + control * cosStart);
					points[8 * i + 4] = centerX + radiusX * (cosEnd + control * sinEnd);
					points[8 * i + 5] = centerY - radiusY * (sinEnd - control * cosEnd);
					points[8 * i + 6] = centerX + radiusX * cosEnd;
					points[8 * i + 7] = centerY - radiusY * sinEnd;
				}
			}
			return points;
		}

		/// <summary>
		/// Writes the cm operators that turn a page with the given rotation into Y-down drawing
		/// space: a translation, then a quarter-turn matrix where needed, then a Y flip. Operators
		/// applied later act first on user coordinates, so this order matters. Rotations other than
		/// 0, 90, 180, 270 or -90 write nothing.
		/// </summary>
		internal static void WritePageRotation(Stream output, double llx, double lly, double urx, double ury, int rotation)
		{
			if (rotation == 0)
			{
				PdfTokenWriter.WriteText(output, "1 0 0 1 ");
				PdfTokenWriter.WriteNumbers(output, new double[] { llx, ury });
				PdfTokenWriter.WriteText(output, "cm\n");
				PdfTokenWriter.WriteText(output, "1 0 0 -1 0 0 cm\n");
			}
			if (rotation == 90)
			{
				PdfTokenWriter.WriteText(output, "1 0 0 1 ");
				PdfTokenWriter.WriteNumbers(output, new double[] { llx, lly });
				PdfTokenWriter.WriteText(output, "cm\n");
				PdfTokenWriter.WriteText(output, "0 1 -1 0 0 0 cm\n");
				PdfTokenWriter.WriteText(output, "1 0 0 -1 0 0 cm\n");
			}
			if (rotation == 180)
			{
				PdfTokenWriter.WriteText(output, "1 0 0 1 ");
				PdfTokenWriter.WriteNumbers(output, new double[] { urx, lly });
				PdfTokenWriter.WriteText(output, "cm\n");
				PdfTokenWriter.WriteText(output, "-1 0 0 1 0 0 cm\n");
			}
			if (rotation == 270 || rotation == -90)
			{
				PdfTokenWriter.WriteText(output, "1 0 0 1 ");
				PdfTokenWriter.WriteNumbers(output, new double[] { urx, ury });
				PdfTokenWriter.WriteText(output, "cm\n");
				PdfTokenWriter.WriteText(output, "0 -1 1 0 0 0 cm\n");
				PdfTokenWriter.WriteText(output, "1 0 0 -1 0 0 cm\n");
			}
		}

		internal static void SetLineWidth(Stream output, double width)
		{
			PdfTokenWriter.WriteNumbers(output, new double[] { width });
			PdfTokenWriter.WriteText(output, "w\n");
		}

		internal static void SetMiterLimit(Stream output, double limit)
		{
			PdfTokenWriter.WriteNumbers(output, new double[] { limit });
			PdfTokenWriter.WriteText(output, "M\n");
		}

		internal static void SetLineCap(Stream output, int cap)
		{
			PdfTokenWriter.WriteNumbers(output, new double[] { cap });
			PdfTokenWriter.WriteText(output, "J\n");
		}

		internal static void SetLineJoin(Stream output, int join)
		{
			PdfTokenWriter.WriteNumbers(output, new double[] { join });
			PdfTokenWriter.WriteText(output, "j\n");
		}

		/// <summary>
		/// Sets the dash pattern. A null array writes the empty pattern with phase 0, which draws
		/// solid lines.
		/// </summary>
		internal static void SetDashPattern(Stream output, double[] dashes, double phase)
		{
			if (dashes == null)
			{
				PdfTokenWriter.WriteText(output, "[] 0 d\n");
				return;
			}
			PdfTokenWriter.WriteText(output, "[");
			PdfTokenWriter.WriteNumbers(output, dashes);
			PdfTokenWriter.WriteText(output, "] ");
			PdfTokenWriter.WriteNumbers(output, new double[] { phase });
			PdfTokenWriter.WriteText(output, "d\n");
		}

		internal static void ConcatMatrix(Stream output, double a, double b, double c, double d, double e, double f)
		{
			PdfTokenWriter.WriteNumbers(output, new double[] { a, b, c, d, e, f });
			PdfTokenWriter.WriteText(output, "cm\n");
		}

		internal static void SetGraphicsState(Stream output, string name)
		{
			PdfTokenWriter.WriteText(output, name);
			PdfTokenWriter.WriteText(output, " gs\n");
		}

		/// <summary>
		/// q must be balanced by a later Q from RestoreGraphicsState, or every state change after it spills
		/// into the rest of the page.
		/// </summary>
		internal static void SaveGraphicsState(Stream output)
		{
			PdfTokenWriter.WriteText(output, "q\n");
		}

		internal static void RestoreGraphicsState(Stream output)
		{
			PdfTokenWriter.WriteText(output, "Q\n");
		}

		/// <summary>
		/// Clips to the current path with the nonzero rule, and n then ends the path without
		/// painting it.
		/// </summary>
		internal static void ClipNonZero(Stream output)
		{
			PdfTokenWriter.WriteText(output, "W\nn\n");
		}

		/// <summary>
		/// Same as ClipNonZero, but with the even-odd rule.
		/// </summary>
		internal static void ClipEvenOdd(Stream output)
		{
			PdfTokenWriter.WriteText(output, "W*\nn\n");
		}

		internal static void SetStrokeColorSpace(Stream output, string name)
		{
			PdfTokenWriter.WriteText(output, name);
			PdfTokenWriter.WriteText(output, " CS\n");
		}

		internal static void SetFillColorSpace(Stream output, string name)
		{
			PdfTokenWriter.WriteText(output, name);
			PdfTokenWriter.WriteText(output, " cs\n");
		}

		/// <summary>
		/// Sets the stroking colour: the component values, then the operator text that the colour
		/// space supplies. SetFillColor does the same for the fill colour.
		/// </summary>
		internal static void SetStrokeColor(Stream output, PdfColorSpace colorSpace, double[] components, int offset, int count)
		{
			PdfTokenWriter.WriteNumbers(output, components, offset, count);
			PdfTokenWriter.WriteText(output, string.Concat(colorSpace.StrokeOperator, "\n"));
		}

		/// <summary>
		/// Stroking colour through SCN. The components come first and the pattern name after them,
		/// as the operator needs. Either part may be null and is then left out.
		/// </summary>
		internal static void SetStrokeColorN(Stream output, PdfColorSpace colorSpace, string patternName, double[] components, int offset, int count)
		{
			if (components != null)
			{
				PdfTokenWriter.WriteNumbers(output, components, offset, count);
			}
			if (patternName != null)
			{
				PdfTokenWriter.WriteText(output, string.Concat(patternName, " "));
			}
			PdfTokenWriter.WriteText(output, "SCN\n");
		}

		internal static void SetFillColor(Stream output, PdfColorSpace colorSpace, double[] components, int offset, int count)
		{
			PdfTokenWriter.WriteNumbers(output, components, offset, count);
			PdfTokenWriter.WriteText(output, string.Concat(colorSpace.FillOperator, "\n"));
		}

		/// <summary>
		/// Same as SetStrokeColorN, but for the fill colour through scn.
		/// </summary>
		internal static void SetFillColorN(Stream output, PdfColorSpace colorSpace, string patternName, double[] components, int offset, int count)
		{
			if (components != null)
			{
				PdfTokenWriter.WriteNumbers(output, components, offset, count);
			}
			if (patternName != null)
			{
				PdfTokenWriter.WriteText(output, string.Concat(patternName, " "));
			}
			PdfTokenWriter.WriteText(output, "scn\n");
		}

		internal static void StrokePath(Stream output)
		{
			PdfTokenWriter.WriteText(output, "S\n");
		}

		internal static void FillPath(Stream output)
		{
			PdfTokenWriter.WriteText(output, "f\n");
		}

		internal static void FillPathEvenOdd(Stream output)
		{
			PdfTokenWriter.WriteText(output, "f*\n");
		}

		internal static void FillStrokePath(Stream output)
		{
			PdfTokenWriter.WriteText(output, "B\n");
		}

		internal static void FillStrokePathEvenOdd(Stream output)
		{
			PdfTokenWriter.WriteText(output, "B*\n");
		}

		internal static void EndPath(Stream output)
		{
			PdfTokenWriter.WriteText(output, "n\n");
		}

		internal static void PaintShading(Stream output, string name)
		{
			PdfTokenWriter.WriteText(output, name);
			PdfTokenWriter.WriteText(output, " sh\n");
		}

		internal static void ClosePath(Stream output)
		{
			PdfTokenWriter.WriteText(output, "h\n");
		}

		internal static void MoveTo(Stream output, double x, double y)
		{
			PdfTokenWriter.WriteNumbers(output, new double[] { x, y });
			PdfTokenWriter.WriteText(output, "m\n");
		}

		internal static void LineTo(Stream output, double x, double y)
		{
			PdfTokenWriter.WriteNumbers(output, new double[] { x, y });
			PdfTokenWriter.WriteText(output, "l\n");
		}

		internal static void CurveTo(Stream output, double x1, double y1, double x2, double y2, double x3, double y3)
		{
			PdfTokenWriter.WriteNumbers(output, new double[] { x1, y1, x2, y2, x3, y3 });
			PdfTokenWriter.WriteText(output, "c\n");
		}

		internal static void CurveToV(Stream output, double x2, double y2, double x3, double y3)
		{
			PdfTokenWriter.WriteNumbers(output, new double[] { x2, y2, x3, y3 });
			PdfTokenWriter.WriteText(output, "v\n");
		}

		internal static void CurveToY(Stream output, double x1, double y1, double x3, double y3)
		{
			PdfTokenWriter.WriteNumbers(output, new double[] { x1, y1, x3, y3 });
			PdfTokenWriter.WriteText(output, "y\n");
		}

		/// <summary>
		/// A single straight segment: moveto, then lineto. It is not closed or painted.
		/// </summary>
		internal static void DrawLine(Stream output, double x1, double y1, double x2, double y2)
		{
			ContentOperatorWriter.MoveTo(output, x1, y1);
			ContentOperatorWriter.LineTo(output, x2, y2);
		}

		/// <summary>
		/// Outlines a rectangle at (x, y) of the given width and
		/// height, rotated by rotation degrees about that first corner, and closes
		/// it. The first corner is the pivot, so it is written unrotated.
		/// </summary>
		internal static void DrawRotatedRectangle(Stream output, double x, double y, double width, double height, double rotation)
		{
			double x1;
			double y1;
			ContentOperatorWriter.RotatePoint(x, y, x + width, y, rotation, out x1, out y1);
			double x2;
			double y2;
			ContentOperatorWriter.RotatePoint(x, y, x + width, y + height, rotation, out x2, out y2);
			double x3;
			double y3;
			ContentOperatorWriter.RotatePoint(x, y, x, y + height, rotation, out x3, out y3);
			ContentOperatorWriter.MoveTo(output, x, y);
			ContentOperatorWriter.LineTo(output, x1, y1);
			ContentOperatorWriter.LineTo(output, x2, y2);
			ContentOperatorWriter.LineTo(output, x3, y3);
			ContentOperatorWriter.ClosePath(output);
		}

		/// <summary>
		/// Rounded rectangle drawn with straight sides and y curves. The box is x,
		/// y, width, height. Each corner takes ellipseWidth / 2 horizontally
		/// and ellipseHeight / 2 vertically. Every point is rotated by rotation degrees about
		/// the top-left corner.
		/// </summary>
		internal static void DrawRoundedRectangleYCurves(Stream output, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight, double rotation)
		{
			double x0 = x;
			double y0 = y;
			double x1 = x + width;
			double y1 = y;
			double x2 = x + width;
			double y2 = y + height;
			double x3 = x;
			double y3 = y + height;
			double x4 = x0 + ellipseWidth / 2;
			double y4 = y0;
			double x5 = x1 - ellipseWidth / 2;
			double y5 = y1;
			double x6 = x1;
			double y6 = y1 + ellipseHeight / 2;
			double x7 = x2;
			double y7 = y2 - ellipseHeight / 2;
			double x8 = x2 - ellipseWidth / 2;
			double y8 = y2;
			double x9 = x3 + ellipseWidth / 2;
			double y9 = y3;
			double x10 = x3;
			double y10 = y3 - ellipseHeight / 2;
			double x11 = x0;
			double y11 = y0 + ellipseHeight / 2;
			ContentOperatorWriter.RotatePoint(x, y, x1, y1, rotation, out x1, out y1);
			ContentOperatorWriter.RotatePoint(x, y, x2, y2, rotation, out x2, out y2);
			ContentOperatorWriter.RotatePoint(x, y, x3, y3, rotation, out x3, out y3);
			ContentOperatorWriter.RotatePoint(x, y, x4, y4, rotation, out x4, out y4);
			ContentOperatorWriter.RotatePoint(x, y, x5, y5, rotation, out x5, out y5);
			ContentOperatorWriter.RotatePoint(x, y, x6, y6, rotation, out x6, out y6);
			ContentOperatorWriter.RotatePoint(x, y, x7, y7, rotation, out x7, out y7);
			ContentOperatorWriter.RotatePoint(x, y, x8, y8, rotation, out x8, out y8);
			ContentOperatorWriter.RotatePoint(x, y, x9, y9, rotation, out x9, out y9);
			ContentOperatorWriter.RotatePoint(x, y, x10, y10, rotation, out x10, out y10);
			ContentOperatorWriter.RotatePoint(x, y, x11, y11, rotation, out x11, out y11);
			// The path starts after the first horizontal inset. Each y curve uses a rotated box
			// corner as its only control point and ends on the next side. The last curve returns
			// to the start, and no close operator is written.
			ContentOperatorWriter.MoveTo(output, x4, y4);
			ContentOperatorWriter.LineTo(output, x5, y5);
			ContentOperatorWriter.CurveToY(output, x1, y1, x6, y6);
			ContentOperatorWriter.LineTo(output, x7, y7);
			ContentOperatorWriter.CurveToY(output, x2, y2, x8, y8);
			ContentOperatorWriter.LineTo(output, x9, y9);
			ContentOperatorWriter.CurveToY(output, x3, y3, x10, y10);
			ContentOperatorWriter.LineTo(output, x11, y11);
			ContentOperatorWriter.CurveToY(output, x0, y0, x4, y4);
		}

		/// <summary>
		/// Rounded rectangle built from cubic curves. kappa 0.55 approximates a quarter ellipse;
		/// with a 10 by 10 corner the arm is 0.55 * 5 = 2.75. The parameters match DrawRoundedRectangleYCurves,
		/// and the rotation is about the top-left corner.
		/// </summary>
		internal static void DrawRoundedRectangle(Stream output, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight, double rotation)
		{
			double kappa = 0.55;
			double radiusX = ellipseWidth / 2;
			double radiusY = ellipseHeight / 2;
			double x0 = x + radiusX;
			double y0 = y;
			double x1 = x + width - radiusX;
			double y1 = y;
			double x2 = x1 + kappa * radiusX;
			double y2 = y;
			double x3 = x + width;
			double y3 = y + radiusY - kappa * radiusY;
			double x4 = x + width;
			double y4 = y + radiusY;
			double x5 = x + width;
			double y5 = y + height - radiusY;
			double x6 = x + width;
			double y6 = y5 + kappa * radiusY;
			double x7 = x + width - radiusX + kappa * radiusX;
			double y7 = y + height;
			double x8 = x + width - radiusX;
			double y8 = y + height;
			double x9 = x + radiusX;
			double y9 = y + height;
			double x10 = x9 - kappa * radiusX;
			double y10 = y + height;
			double x11 = x;
			double y11 = y + height - radiusY + kappa * radiusY;
			double x12 = x;
			double y12 = y + height - radiusY;
			double x13 = x;
			double y13 = y + radiusY;
			double x14 = x;
			double y14 = y + radiusY - kappa * radiusY;
			double x15 = x + radiusX - kappa * radiusX;
			double y15 = y;
			// The last curve ends back on the start point, so the outline closes without h.
			double x16 = x0;
			double y16 = y0;
			ContentOperatorWriter.RotatePoint(x, y, x0, y0, rotation, out x0, out y0);
			ContentOperatorWriter.RotatePoint(x, y, x1, y1, rotation, out x1, out y1);
			ContentOperatorWriter.RotatePoint(x, y, x2, y2, rotation, out x2, out y2);
			ContentOperatorWriter.RotatePoint(x, y, x3, y3, rotation, out x3, out y3);
			ContentOperatorWriter.RotatePoint(x, y, x4, y4, rotation, out x4, out y4);
			ContentOperatorWriter.RotatePoint(x, y, x5, y5, rotation, out x5, out y5);
			ContentOperatorWriter.RotatePoint(x, y, x6, y6, rotation, out x6, out y6);
			ContentOperatorWriter.RotatePoint(x, y, x7, y7, rotation, out x7, out y7);
			ContentOperatorWriter.RotatePoint(x, y, x8, y8, rotation, out x8, out y8);
			ContentOperatorWriter.RotatePoint(x, y, x9, y9, rotation, out x9, out y9);
			ContentOperatorWriter.RotatePoint(x, y, x10, y10, rotation, out x10, out y10);
			ContentOperatorWriter.RotatePoint(x, y, x11, y11, rotation, out x11, out y11);
			ContentOperatorWriter.RotatePoint(x, y, x12, y12, rotation, out x12, out y12);
			ContentOperatorWriter.RotatePoint(x, y, x13, y13, rotation, out x13, out y13);
			ContentOperatorWriter.RotatePoint(x, y, x14, y14, rotation, out x14, out y14);
			ContentOperatorWriter.RotatePoint(x, y, x15, y15, rotation, out x15, out y15);
			ContentOperatorWriter.RotatePoint(x, y, x16, y16, rotation, out x16, out y16);
			ContentOperatorWriter.MoveTo(output, x0, y0);
			ContentOperatorWriter.LineTo(output, x1, y1);
			ContentOperatorWriter.CurveTo(output, x2, y2, x3, y3, x4, y4);
			ContentOperatorWriter.LineTo(output, x5, y5);
			ContentOperatorWriter.CurveTo(output, x6, y6, x7, y7, x8, y8);
			ContentOperatorWriter.LineTo(output, x9, y9);
			ContentOperatorWriter.CurveTo(output, x10, y10, x11, y11, x12, y12);
			ContentOperatorWriter.LineTo(output, x13, y13);
			ContentOperatorWriter.CurveTo(output, x14, y14, x15, y15, x16, y16);
		}

		/// <summary>
		/// Polygon from a flat x,y list: a moveto from the first pair, a lineto for each later
		/// pair, then a close. The length must be even and at least 2.
		/// </summary>
		internal static void DrawPolygon(Stream output, double[] points)
		{
			ContentOperatorWriter.MoveTo(output, points[0], points[1]);
			for (int i = 2; i < points.Length; i = i + 2)
			{
				ContentOperatorWriter.LineTo(output, points[i], points[i + 1]);
			}
			ContentOperatorWriter.ClosePath(output);
		}

		/// <summary>
		/// Writes every polygon as its own closed subpath of one path, so a later fill or clip
		/// treats them together.
		/// </summary>
		internal static void DrawPolygons(Stream output, double[][] polygons)
		{
			for (int i = 0; i < polygons.Length; i++)
			{
				ContentOperatorWriter.DrawPolygon(output, polygons[i]);
			}
		}

		/// <summary>
		/// Ellipse inside the box at (x, y) of the given width and
		/// height, rotated by rotation degrees about that corner. It starts at the
		/// middle of the right side and uses four curves with kappa 0.55. It is not closed.
		/// </summary>
		internal static void DrawEllipse(Stream output, double x, double y, double width, double height, double rotation)
		{
			double kappa = 0.55;
			double halfWidth = width / 2;
			double halfHeight = height / 2;
			double x0 = x + width;
			double y0 = y + halfHeight;
			double x1 = x + width;
			double y1 = y + halfHeight + kappa * halfHeight;
			double x2 = x + halfWidth + kappa * halfWidth;
			double y2 = y + height;
			double x3 = x + halfWidth;
			double y3 = y + height;
			double x4 = x + halfWidth - kappa * halfWidth;
			double y4 = y + height;
			double x5 = x;
			double y5 = y + halfHeight + kappa * halfHeight;
			double x6 = x;
			double y6 = y + halfHeight;
			double x7 = x;
			double y7 = y + halfHeight - kappa * halfHeight;
			double x8 = x + halfWidth - kappa * halfWidth;
			double y8 = y;
			double x9 = x + halfWidth;
			double y9 = y;
			double x10 = x + halfWidth + kappa * halfWidth;
			double y10 = y;
			double x11 = x + width;
			double y11 = y + halfHeight - kappa * halfHeight;
			double x12 = x + width;
			double y12 = y + halfHeight;
			ContentOperatorWriter.RotatePoint(x, y, x0, y0, rotation, out x0, out y0);
			ContentOperatorWriter.RotatePoint(x, y, x1, y1, rotation, out x1, out y1);
			ContentOperatorWriter.RotatePoint(x, y, x2, y2, rotation, out x2, out y2);
			ContentOperatorWriter.RotatePoint(x, y, x3, y3, rotation, out x3, out y3);
			ContentOperatorWriter.RotatePoint(x, y, x4, y4, rotation, out x4, out y4);
			ContentOperatorWriter.RotatePoint(x, y, x5, y5, rotation, out x5, out y5);
			ContentOperatorWriter.RotatePoint(x, y, x6, y6, rotation, out x6, out y6);
			ContentOperatorWriter.RotatePoint(x, y, x7, y7, rotation, out x7, out y7);
			ContentOperatorWriter.RotatePoint(x, y, x8, y8, rotation, out x8, out y8);
			ContentOperatorWriter.RotatePoint(x, y, x9, y9, rotation, out x9, out y9);
			ContentOperatorWriter.RotatePoint(x, y, x10, y10, rotation, out x10, out y10);
			ContentOperatorWriter.RotatePoint(x, y, x11, y11, rotation, out x11, out y11);
			ContentOperatorWriter.RotatePoint(x, y, x12, y12, rotation, out x12, out y12);
			ContentOperatorWriter.MoveTo(output, x0, y0);
			ContentOperatorWriter.CurveTo(output, x1, y1, x2, y2, x3, y3);
			ContentOperatorWriter.CurveTo(output, x4, y4, x5, y5, x6, y6);
			ContentOperatorWriter.CurveTo(output, x7, y7, x8, y8, x9, y9);
			ContentOperatorWriter.CurveTo(output, x10, y10, x11, y11, x12, y12);
		}

		/// <summary>
		/// Arc, pie or chord inside a box rotated by rotation degrees about its top-left
		/// corner. The start angle is startDegrees and the sweep is sweepDegrees, both in degrees,
		/// and the segment split follows BuildArcCurves. arcType 0 leaves the arc open, 1 adds
		/// lines from the centre and closes them as a pie, and 2 closes the chord. Other values
		/// draw curves with no moveto.
		/// </summary>
		internal static void DrawArc(Stream output, double x, double y, double width, double height, double startDegrees, double sweepDegrees, double rotation, int arcType)
		{
			double sweep;
			int segments;
			if (Math.Abs(sweepDegrees) <= 90)
			{
				sweep = sweepDegrees;
				segments = 1;
			}
			else
			{
				segments = (int)Math.Ceiling(Math.Abs(sweepDegrees) / 90);
				sweep = sweepDegrees / segments;
			}
			double radiusX = width / 2;
			double radiusY = height / 2;
			double halfAngle = sweep * 3.1415926535897931 / 360;
			double control = Math.Abs(1.3333333333333333 * (1 - Math.Cos(halfAngle)) / Math.Sin(halfAngle));
			bool first = true;
			for (int i = 0; i < segments; i++)
			{
				double centerX = x + width / 2;
				double centerY = y + height / 2;
				double startAngle = (startDegrees + i * sweep) * 3.1415926535897931 / 180;
				double endAngle = (startDegrees + (i + 1) * sweep) * 3.1415926535897931 / 180;
				double cosStart = Math.Cos(startAngle);
				double cosEnd = Math.Cos(endAngle);
				double sinStart = Math.Sin(startAngle);
				double sinEnd = Math.Sin(endAngle);
				double[] points = null;
				if (sweep > 0)
				{
					points = new double[] { centerX + radiusX * cosStart, centerY - radiusY * sinStart, centerX + radiusX * (cosStart - control * sinStart), centerY - radiusY * (sinStart + control * cosStart), centerX + radiusX * (cosEnd + control * sinEnd), centerY - radiusY * (sinEnd - control * cosEnd), centerX + radiusX * cosEnd, centerY - radiusY * sinEnd };
				}
				else
				{
					points = new double[] { centerX + radiusX * cosStart, centerY - radiusY * sinStart, centerX + radiusX * (cosStart + control * sinStart), centerY - radiusY * (sinStart - control * cosStart), centerX + radiusX * (cosEnd - control * sinEnd), centerY - radiusY * (sinEnd + control * cosEnd), centerX + radiusX * cosEnd, centerY - radiusY * sinEnd };
				}
				// The centre is rotated together with the points so that the pie lines meet the
				// rotated arc.
				ContentOperatorWriter.RotatePoint(x, y, centerX, centerY, rotation, out centerX, out centerY);
				ContentOperatorWriter.RotatePoint(x, y, points[0], points[1], rotation, out points[0], out points[1]);
				ContentOperatorWriter.RotatePoint(x, y, points[2], points[3], rotation, out points[2], out points[3]);
				ContentOperatorWriter.RotatePoint(x, y, points[4], points[5], rotation, out points[4], out points[5]);
				ContentOperatorWriter.RotatePoint(x, y, points[6], points[7], rotation, out points[6], out points[7]);
				// Only the first segment begins the path. Later segments go on from the previous
				// end point.
				if (first)
				{
					switch (arcType)
					{
						case 0:
						case 2:
						{
							ContentOperatorWriter.MoveTo(output, points[0], points[1]);
							break;
						}
						case 1:
						{
							ContentOperatorWriter.MoveTo(output, centerX, centerY);
							ContentOperatorWriter.LineTo(output, points[0], points[1]);
							break;
						}
					}
					first = false;
				}
				ContentOperatorWriter.CurveTo(output, points[2], points[3], points[4], points[5], points[6], points[7]);
			}
			if (arcType == 1 || arcType == 2)
			{
				ContentOperatorWriter.ClosePath(output);
			}
		}

		/// <summary>
		/// A single cubic Bezier: moveto the first point, then c through the remaining three pairs.
		/// </summary>
		internal static void DrawBezier(Stream output, double startX, double startY, double x1, double y1, double x2, double y2, double x3, double y3)
		{
			ContentOperatorWriter.MoveTo(output, startX, startY);
			ContentOperatorWriter.CurveTo(output, x1, y1, x2, y2, x3, y3);
		}

		/// <summary>
		/// Flat list of a start x,y, then 6 numbers per curve, closed at the end. The length must
		/// be 2 + 6n.
		/// </summary>
		internal static void DrawBeziers(Stream output, double[] points)
		{
			ContentOperatorWriter.MoveTo(output, points[0], points[1]);
			for (int i = 2; i < points.Length; i = i + 6)
			{
				ContentOperatorWriter.CurveTo(output, points[i], points[i + 1], points[i + 2], points[i + 3], points[i + 4], points[i + 5]);
			}
			ContentOperatorWriter.ClosePath(output);
		}

		/// <summary>
		/// Places an XObject within its own q/Q. The first cm rotates by rotation degrees and
		/// moves to the chosen anchor. The second scales by width (scaleX) and height
		/// (scaleY). verticalFlip and horizontalFlip are used as -1 to mirror. The height is
		/// negated so the image stands upright in Y-down space.
		/// </summary>
		internal static void DrawXObject(Stream output, string name, double x, double y, double width, double height, double rotation, double scaleX, double scaleY, int verticalFlip, int horizontalFlip)
		{
			// The angle is negated once here and negated back in the rotation calls below, so
			// those calls turn the anchor the same way as the cm matrix.
			rotation = -rotation;
			double sin = Math.Sin(3.1415926535897931 * rotation / 180);
			double cos = Math.Cos(3.1415926535897931 * rotation / 180);
			// By default the anchor is moved down by height along the rotated vertical
			// axis. The mirror branches below shift it to the corner that the flipped scale needs
			// instead.
			double offsetX = x - height * sin;
			double offsetY = y + height * cos;
			if (verticalFlip == -1 && horizontalFlip == -1)
			{
				ContentOperatorWriter.RotatePoint(x, y, x + width, y, -rotation, out offsetX, out offsetY);
			}
			else if (verticalFlip == -1)
			{
				offsetX = x;
				offsetY = y;
			}
			else if (horizontalFlip == -1)
			{
				ContentOperatorWriter.RotatePoint(x, y, x + width, y + height, -rotation, out offsetX, out offsetY);
			}
			PdfTokenWriter.WriteText(output, "q\n");
			PdfTokenWriter.WriteNumbers(output, new double[] { cos, sin, -sin, cos, offsetX, offsetY });
			PdfTokenWriter.WriteText(output, "cm\n");
			PdfTokenWriter.WriteNumbers(output, new double[] { scaleX * horizontalFlip, 0, 0, -scaleY * verticalFlip, 0, 0 });
			PdfTokenWriter.WriteText(output, "cm\n");
			PdfTokenWriter.WriteText(output, string.Concat(name, " Do\nQ\n"));
		}

		/// <summary>
		/// Writes a full text object: BT with the matrix and render mode, then the font, then the
		/// already encoded glyph bytes, then ET. Tf must come before TJ.
		/// </summary>
		internal static void WriteTextObject(Stream output, byte[] content, string fontName, double fontSize, int renderingMode, double x, double y, double rotation)
		{
			ContentOperatorWriter.BeginText(output, renderingMode, x, y, rotation);
			ContentOperatorWriter.SetFont(output, fontName, fontSize);
			ContentOperatorWriter.ShowTextArray(output, content);
			ContentOperatorWriter.EndText(output);
		}

		/// <summary>
		/// Opens a text block. The text matrix includes a Y flip (sin, -cos) that undoes the
		/// flipped page space, so glyphs come out upright. rotation is the rotation in
		/// degrees, and renderingMode is the render mode.
		/// </summary>
		internal static void BeginText(Stream output, int renderingMode, double x, double y, double rotation)
		{
			rotation = -rotation;
			double sin = Math.Sin(3.1415926535897931 * rotation / 180);
			double cos = Math.Cos(3.1415926535897931 * rotation / 180);
			PdfTokenWriter.WriteText(output, "BT\n");
			PdfTokenWriter.WriteNumbers(output, new double[] { cos, sin, sin, -cos, x, y });
			PdfTokenWriter.WriteText(output, "Tm\n");
			PdfTokenWriter.WriteText(output, string.Concat(renderingMode, " Tr\n"));
		}

		internal static void SetTextRenderingMode(Stream output, int mode)
		{
			PdfTokenWriter.WriteIntegers(output, new long[] { mode });
			PdfTokenWriter.WriteText(output, "Tr\n");
		}

		/// <summary>
		/// Writes the bytes as they are between the brackets of TJ. 91 is ASCII '['. The caller
		/// must supply properly formed array contents.
		/// </summary>
		internal static void ShowTextArray(Stream output, byte[] content)
		{
			output.WriteByte(91);
			output.Write(content, 0, content.Length);
			PdfTokenWriter.WriteText(output, "] TJ\n");
		}

		internal static void SetWordSpacing(Stream output, double spacing)
		{
			PdfTokenWriter.WriteNumbers(output, new double[] { spacing });
			PdfTokenWriter.WriteText(output, "Tw\n");
		}

		internal static void MoveTextPosition(Stream output, double x, double y)
		{
			PdfTokenWriter.WriteNumbers(output, new double[] { x, y });
			PdfTokenWriter.WriteText(output, "Td\n");
		}

		internal static void SetFont(Stream output, string fontName, double size)
		{
			PdfTokenWriter.WriteText(output, string.Concat(fontName, " "));
			PdfTokenWriter.WriteNumbers(output, new double[] { size });
			PdfTokenWriter.WriteText(output, "Tf\n");
		}

		internal static void EndText(Stream output)
		{
			PdfTokenWriter.WriteText(output, "ET\n");
		}

		internal static void SetCharacterSpacing(Stream output, double spacing)
		{
			PdfTokenWriter.WriteNumbers(output, new double[] { spacing });
			PdfTokenWriter.WriteText(output, "Tc\n");
		}

		internal static void SetHorizontalScaling(Stream output, double scale)
		{
			PdfTokenWriter.WriteNumbers(output, new double[] { scale });
			PdfTokenWriter.WriteText(output, "Tz\n");
		}

		/// <summary>
		/// Opens marked content. The tag gets a leading slash handled through
		/// PdfSyntaxHelper.EscapeName, and every call must be paired with EndMarkedContent.
		/// </summary>
		internal static void BeginMarkedContent(Stream output, string tagName)
		{
			string tag = PdfSyntaxHelper.EscapeName(tagName, tagName.StartsWith("/"));
			PdfTokenWriter.WriteText(output, string.Concat(tag, " BMC\n"));
		}

		/// <summary>
		/// Marked content with an inline properties dictionary, written by the dictionary itself
		/// between the tag and BDC.
		/// </summary>
		internal static void BeginMarkedContent(Stream output, string tagName, Core.Cos.PdfCosDictionary properties)
		{
			string tag = PdfSyntaxHelper.EscapeName(tagName, tagName.StartsWith("/"));
			PdfTokenWriter.WriteText(output, string.Concat(tag, " "));
			SaveContext context = new SaveContext(0, output, new PdfNoSecurityHandler(), false);
			properties.WriteTo(context, 0L);
			PdfTokenWriter.WriteText(output, " BDC\n");
		}

		/// <summary>
		/// Marks optional content. propertiesName must already be a properties resource name.
		/// </summary>
		internal static void BeginOptionalContent(Stream output, string propertiesName)
		{
			PdfTokenWriter.WriteText(output, string.Concat("/OC ", propertiesName, " BDC\n"));
		}

		/// <summary>
		/// Closes the most recently opened BMC or BDC.
		/// </summary>
		internal static void EndMarkedContent(Stream output)
		{
			PdfTokenWriter.WriteText(output, "EMC\n");
		}
	}
}
