using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents a series of connected lines and curves, specified by sets of coordinates in a two-dimensional plane. 
	/// </summary>
    public class PdfPath
    {
        private double minX;
        private double minY;
        private double maxX;
        private double maxY;

        private PdfBlockStream path;

        private PdfPoint start;
        private PdfPoint curr;
        private PdfPoint c1;

        /// <summary>
        /// Initializes new instance of Path class with default parameters. 
        /// </summary>
        public PdfPath()
        {
            this.path = new PdfBlockStream();
            this.curr = new PdfPoint();
            this.start = new PdfPoint();
            c1 = null;

            // The bounds start inverted so that the first point sets both min and max. With no
            // points added, OuterRect yields a rectangle with a huge negative width and height.
            this.minX = double.MaxValue;
            this.minY = double.MaxValue;

            this.maxX = double.MinValue;
            this.maxY = double.MinValue;
        }

        internal PdfBlockStream InternalStream
        {
            get { return path; }
        }

        internal PdfPoint Current
        {
            get { return curr; }
        }

        /// <summary>
        /// Returns the smallest rectangle that completely encloses the path.
        /// </summary>
        internal PdfVisualRectangle OuterRect
        {
            // The rectangle is built from min and max, for example points (1,2) and (4,7) give
            // origin (1,2) with size 3 by 5.
            get { return new PdfVisualRectangle(this.minX, this.minY, this.maxX - minX, this.maxY - this.minY); }
        }

        private void SetMinMax(double x, double y)
        {
            if (x < this.minX)
            {
                this.minX = x;
            }

            if (y < this.minY)
            {
                this.minY = y;
            }

            if (x > this.maxX)
            {
                this.maxX = x;
            }

            if (y > this.maxY)
            {
                this.maxY = y;
            }
        }

        /// <summary>
        /// Move to point and set it as a current point.
        /// </summary>
        /// <param name="x">X-offset of the start point.</param>
        /// <param name="y">Y-offset of the start point.</param>
        public void StartSubpath(double x, double y)
        {
            this.curr.X = x;
            this.curr.Y = y;
            this.start.X = x;
            this.start.Y = y;
            ContentOperatorWriter.MoveTo(path, x, y);
            // Clearing c1 stops a later smooth curve from reflecting a control point from the
            // previous subpath.
            c1 = null;

            this.SetMinMax(x, y);
        }

        internal void StartSubpathRelative(double dx, double dy)
        {
            // The offset is relative to the current point, and the result also becomes the new
            // subpath start.
            this.curr.X += dx;
            this.curr.Y += dy;
            this.start.X = this.curr.X;
            this.start.Y = this.curr.Y;
            ContentOperatorWriter.MoveTo(path, this.curr.X, this.curr.Y);
            c1 = null;

            this.SetMinMax(this.curr.X, this.curr.Y);
        }

        /// <summary>
        /// Add line from current point to new point and set it as a current point.
        /// </summary>
        /// <param name="x">X-offset of the end point.</param>
        /// <param name="y">Y-offset of the end point.</param>
        public void AddLineTo(double x, double y)
        {
            this.curr.X = x;
            this.curr.Y = y;
            ContentOperatorWriter.LineTo(path, x, y);
            c1 = null;
            
            this.SetMinMax(this.curr.X, this.curr.Y);
        }

        internal void AddLineToRelative(double dx, double dy)
        {
            this.curr.X += dx;
            this.curr.Y += dy;
            ContentOperatorWriter.LineTo(path, this.curr.X, this.curr.Y);
            c1 = null;

            this.SetMinMax(this.curr.X, this.curr.Y);
        }

        /// <summary>
        /// Add line from current point to each point define in the specified array.
        /// </summary>
        /// <param name="points">Points.</param>
        public void AddPolyLineTo(PdfPoint[] points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points", "points cannot be null.");
            }

            // An empty array passes the null check, but the index after the loop then throws
            // IndexOutOfRangeException.
            for (int i = 0; i < points.Length; i++)
            {
                ContentOperatorWriter.LineTo(path, points[i].X, points[i].Y);
                this.SetMinMax(points[i].X, points[i].Y);
            }

            this.curr.X = points[points.Length - 1].X;
            this.curr.Y = points[points.Length - 1].Y;
            c1 = null;
        }

        /// <summary>
        /// Adds polygon.
        /// </summary>
        /// <param name="points">Array of points which define polygon.</param>
        public void AddPolygon(PdfPoint[] points)
        {
            if (points == null || points.Length == 0)
            {
                throw new ArgumentNullException("points", "points cannot be null or empty.");
            }

            // The first point starts a new subpath, but start is not updated, so CloseSubpath
            // returns to the older start point.
            ContentOperatorWriter.MoveTo(path, points[0].X, points[0].Y);
            this.SetMinMax(points[0].X, points[0].Y);
            for (int i = 1; i < points.Length; i++)
            {
                ContentOperatorWriter.LineTo(path, points[i].X, points[i].Y);
                this.SetMinMax(points[i].X, points[i].Y);
            }

            ContentOperatorWriter.ClosePath(path);
            this.curr.X = points[points.Length - 1].X;
            this.curr.Y = points[points.Length - 1].Y;
            c1 = null;
        }

        /// <summary>
        /// Adds rectangle.
        /// </summary>
        /// <param name="left">X-offset of the start point.</param>
        /// <param name="top">Y-offset of the start point.</param>
        /// <param name="width">width of the rectangle.</param>
        /// <param name="height">height of the rectangle.</param>
        public void AddRectangle(double left, double top, double width, double height)
        {
            // Only the bounds change; curr and c1 are left as they were.
            ContentOperatorWriter.DrawRotatedRectangle(path, left, top, width, height, 0);
            this.SetMinMax(left, top);
            this.SetMinMax(left + width, top + height);
        }

        /// <summary>
        /// Adds round rectangle.
        /// </summary>
        /// <param name="left">X-offset of the start point.</param>
        /// <param name="top">Y-offset of the start point.</param>
        /// <param name="width">width of the rectangle.</param>
        /// <param name="height">height of the rectangle.</param>
        /// <param name="ellipseWidth">width of the ellipse that defines curve of the rounded rectangle.</param>
        /// <param name="ellipseHeight">height of the ellipse that defines curve of the rounded rectangle.</param>
        public void AddRoundRectangle(double left, double top, double width, double height, double ellipseWidth, double ellipseHeight)
        {
            ContentOperatorWriter.DrawRoundedRectangleYCurves(path, left, top, width, height, ellipseWidth, ellipseHeight, 0);
            this.SetMinMax(left, top);
            this.SetMinMax(left + width, top + height);
        }

        /// <summary>
        /// Adds Bezier curve from current point using 3 additional points for control points.
        /// </summary>
        /// <param name="x1">X-offset of the first control point.</param>
        /// <param name="y1">Y-offset of the first control point.</param>
        /// <param name="x2">X-offset of the second control point.</param>
        /// <param name="y2">Y-offset of the second control point.</param>
        /// <param name="x3">X-offset of the third control point.</param>
        /// <param name="y3">Y-offset of the third control point.</param>
        public void AddBezierTo(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            ContentOperatorWriter.CurveTo(path, x1, y1, x2, y2, x3, y3);
            this.curr.X = x3;
            this.curr.Y = y3;

            // The reflected second control point for smooth continuation, for example x2=3 and
            // x3=5 give 7.
            c1 = new PdfPoint(x3 + (x3 - x2), y3 + (y3 - y2));
            this.SetMinMax(x1, y1);
            this.SetMinMax(x2, y2);
            this.SetMinMax(x3, y3);
        }

        internal void AddBezierToRelative(double dx1, double dy1, double dx2, double dy2, double dx3, double dy3)
        {
            this.AddBezierTo(this.curr.X + dx1, this.curr.Y + dy1,
                             this.curr.X + dx2, this.curr.Y + dy2,
                             this.curr.X + dx3, this.curr.Y + dy3);
        }

        internal void AddSmoothBezierTo(double x2, double y2, double x3, double y3)
        {
            // With no previous curve, the first control point falls back to the current point.
            if (this.c1 != null)
            {
                ContentOperatorWriter.CurveTo(path, this.c1.X, this.c1.Y, x2, y2, x3, y3);
                this.SetMinMax(this.c1.X, this.c1.Y);
            }
            else
            {
                ContentOperatorWriter.CurveTo(path, this.curr.X, this.curr.Y, x2, y2, x3, y3);
                this.SetMinMax(this.curr.X, this.curr.Y);
            }
            this.SetMinMax(x2, y2);
            this.SetMinMax(x3, y3);
            this.curr.X = x3;
            this.curr.Y = y3;
            this.c1 = new PdfPoint(x3 + (x3 - x2), y3 + (y3 - y2));
        }

        internal void AddSmoothBezierToRelative(double dx2, double dy2, double dx3, double dy3)
        {
            this.AddSmoothBezierTo(this.curr.X + dx2, this.curr.Y + dy2, this.curr.X + dx3, this.curr.Y + dy3);
        }

        internal void AddQuadraticBezierTo(double cx, double cy, double x, double y)
        {            
            // Converts a quadratic curve to a cubic: each cubic control point lies two thirds of
            // the way from an end point toward the quadratic control. For example, curr 0 and cx 3
            // give x1 = 2.
            double x1 = (cx * (2.0d / 3.0d)) + (this.curr.X * (1.0d / 3.0d));
            double y1 = (cy * (2.0 / 3.0)) + (this.curr.Y * (1.0 / 3.0));

            double x2 = (cx * (2.0 / 3.0)) + (x * (1.0 / 3.0));
            double y2 = (cy * (2.0 / 3.0)) + (y * (1.0 / 3.0));

            ContentOperatorWriter.CurveTo(path, x1, y1, x2, y2, x, y);
            this.curr.X = x;
            this.curr.Y = y;

            this.SetMinMax(x1, y1);
            this.SetMinMax(x2, y2);
            this.SetMinMax(x, y);
            // Reflects the quadratic control point, not the cubic one, so the next smooth
            // quadratic segment continues the tangent.
            this.c1 = new PdfPoint(x + (x - cx), y + (y - cy));
        }

        internal void AddQuadraticBezierToRelative(double dcx, double dcy, double dx, double dy)
        {
            this.AddQuadraticBezierTo(this.curr.X + dcx, this.curr.Y + dcy, this.curr.X + dx, this.curr.Y + dy);
        }

        internal void AddSmoothQuadraticBezierTo(double x, double y)
        {
            if (this.c1 != null)
            {
                this.AddQuadraticBezierTo(this.c1.X, this.c1.Y, x, y);
            }
            else
            {
                this.AddQuadraticBezierTo(this.curr.X, this.curr.Y, x, y);
            }
        }

        internal void AddSmoothQuadraticBezierToRelative(double dx, double dy)
        {
            this.AddSmoothQuadraticBezierTo(this.curr.X + dx, this.curr.Y + dy);
        }

        /// <summary>
        /// Adds Bezier curve for each set of points define in the specified array.
        /// </summary>
        /// <param name="points">Points. First is a start point while each subsequent point represent endpoint of the bezier curve and points which define curve.</param>
        public void AddPolyBezierTo(PdfPoint[] points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points", "points cannot be null.");
            }
            // The loop reads points in groups of three, so the length must be a multiple of 3.
            // Otherwise the last group indexes past the end of the array and throws.
            if (points.Length < 3)
            {
                throw new ArgumentException("points array must have at least 3 elements.", "points");
            }

            for (int i = 0; i < points.Length; i += 3)
            {
                this.AddBezierTo(points[i].X, points[i].Y, points[i + 1].X, points[i + 1].Y, points[i + 2].X, points[i + 2].Y);
            }
        }

        /// <summary>
        /// Adds ellipse.
        /// </summary>
        /// <param name="left">X-offset of the left side of an ellipse.</param>
        /// <param name="top">Y-offset of the top side of an ellipse.</param>
        /// <param name="width">width of the ellipse.</param>
        /// <param name="height">height of the ellipse.</param>
        public void AddEllipse(double left, double top, double width, double height)
        {
            ContentOperatorWriter.DrawEllipse(path, left, top, width, height, 0);
            this.SetMinMax(left, top);
            this.SetMinMax(left + width, top + height);
        }

        /// <summary>
        /// Closes current subpath by appending straight line segment from the current point to the starting point of the subpath.
        /// </summary>
        public void CloseSubpath()
        {
            // start is set only by StartSubpath and StartSubpathRelative, so closing returns to the
            // most recent of those points.
            this.curr.X = this.start.X;
            this.curr.Y = this.start.Y;

            ContentOperatorWriter.ClosePath(path);
        }
    }
}
