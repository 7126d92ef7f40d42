namespace Mivoza.Pdf.Graphics
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Mivoza.Pdf.Core;
    using Mivoza.Pdf.Core.Cos;
    using Mivoza.Pdf.Graphics.Svg;
    using Mivoza.Pdf.Graphics.FormattedContent;
    using Mivoza.Pdf.Annotations;
    using Mivoza.Pdf.Pcl;

    #endregion

    /// <summary>
    /// Represents object that provides methods for composing high level vector, text and raster graphics.
    /// </summary>
    public class PdfGraphics
    {
        #region Ctors

        internal PdfGraphics(PdfContentStreamContainer contentStreamContainer)
        {
            this.graphicsContainer = contentStreamContainer;

            this.graphicsStates = new Stack<PdfGraphicsState>();

            PdfGraphicsState initialState = new PdfGraphicsState();

            initialState.DashPhase = 99999999d;
            initialState.DashPattern = new double[0];
            initialState.LineCap = (PdfLineCap)99999;
            initialState.LineJoin = (PdfLineJoin)99999;

            this.graphicsStates.Push(initialState);

            this.contentStream = new PdfCosStream();
            this.contentStream.InternalStream = new PdfBlockStream();
            this.contentStream.IsWrittenByLibrary = true;
        }

        #endregion

        #region Public instance methods

        #region Lines drawing

        /// <summary>
        /// Draws a line.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to draw line with (stroke path).
        /// </param>
        /// <param name="x1">
        /// The X-axis coordinate of line starting point.
        /// </param>
        /// <param name="y1">
        /// The Y-axis coordinate of line starting point.
        /// </param>
        /// <param name="x2">
        /// The X-axis coordinate of line ending point.
        /// </param>
        /// <param name="y2">
        /// The Y-axis coordinate of line ending point.
        /// </param>
        public void DrawLine(PdfPen pen, double x1, double y1, double x2, double y2)
        {
            if (pen != null)
            {
                this.graphicsStates.Peek().ApplyPen(this.contentStream.InternalStream, pen, this.graphicsContainer);

                ContentOperatorWriter.DrawLine(this.contentStream.InternalStream, x1, y1, x2, y2);

                ContentOperatorWriter.StrokePath(this.contentStream.InternalStream);
            }
        }

        /// <summary>
        /// Draws a line.
        /// </summary>
        /// <param name="pen">
        /// The PdfPen to draw line with (stroke path).
        /// </param>
        /// <param name="pt1">
        /// Line starting point.
        /// </param>
        /// <param name="pt2">
        /// Line ending point.
        /// </param>
        public void DrawLine(PdfPen pen, PdfPoint pt1, PdfPoint pt2)
        {
            this.DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y);
        }

        #endregion

        #region Rectangle drawing methods

        /// <summary>
        /// Draws a rectangle.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the path.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle.
        /// </param>
        public void DrawRectangle(PdfPen pen, double x, double y, double width, double height)
        {
            this.DrawRectangle(pen, null, x, y, width, height, 0d);
        }

        /// <summary>
        /// Draws a rectangle.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the path.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the rectangle.
        /// </param>
        public void DrawRectangle(PdfPen pen, double x, double y, double width, double height, double rotation)
        {
            this.DrawRectangle(pen, null, x, y, width, height, rotation);
        }

        /// <summary>
        /// Draws a rectangle.
        /// </summary>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the path.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle.
        /// </param>
        public void DrawRectangle(PdfBrush brush, double x, double y, double width, double height)
        {
            this.DrawRectangle(null, brush, x, y, width, height, 0d);
        }

        /// <summary>
        /// Draws a rectangle.
        /// </summary>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the path.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the rectangle.
        /// </param>
        public void DrawRectangle(PdfBrush brush, double x, double y, double width, double height, double rotation)
        {
            this.DrawRectangle(null, brush, x, y, width, height, rotation);
        }

        /// <summary>
        /// Draws a rectangle.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the path.
        /// </param>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the path.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle.
        /// </param>
        public void DrawRectangle(PdfPen pen, PdfBrush brush, double x, double y, double width, double height)
        {
            this.DrawRectangle(pen, brush, x, y, width, height, 0d);
        }

        /// <summary>
        /// Draws a rectangle.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the path.
        /// </param>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the path.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the rectangle.
        /// </param>
        public void DrawRectangle(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double rotation)
        {
            if (pen != null || brush != null)
            {
                this.graphicsStates.Peek().ApplyPen(this.contentStream.InternalStream, pen, this.graphicsContainer);
                this.graphicsStates.Peek().ApplyBrush(this.contentStream.InternalStream, brush, this.graphicsContainer);

                ContentOperatorWriter.DrawRotatedRectangle(this.contentStream.InternalStream, x, y, width, height, rotation);

                if (pen != null && brush != null)
                {
                    ContentOperatorWriter.FillStrokePath(this.contentStream.InternalStream);
                }
                else if (pen != null)
                {
                    ContentOperatorWriter.StrokePath(this.contentStream.InternalStream);
                }
                else
                {
                    ContentOperatorWriter.FillPath(this.contentStream.InternalStream);
                }
            }
        }

        #endregion

        #region Round rectangle drawing methods

        /// <summary>
        /// Draws a rounded rectangle.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the path.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle.
        /// </param>
        /// <param name="ellipseWidth">
        /// The width of the ellipse used to round the corners.
        /// </param>
        /// <param name="ellipseHeight">
        /// The height of the ellipse used to round the corners.
        /// </param>
        public void DrawRoundRectangle(PdfPen pen, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight)
        {
            this.DrawRoundRectangle(pen, null, x, y, width, height, ellipseWidth, ellipseHeight, 0d);
        }

        /// <summary>
        /// Draws a rounded rectangle.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the path.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle.
        /// </param>
        /// <param name="ellipseWidth">
        /// The width of the ellipse used to round the corners.
        /// </param>
        /// <param name="ellipseHeight">
        /// The height of the ellipse used to round the corners.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the rectangle.
        /// </param>
        public void DrawRoundRectangle(PdfPen pen, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight, double rotation)
        {
            this.DrawRoundRectangle(pen, null, x, y, width, height, ellipseWidth, ellipseHeight, rotation);
        }

        /// <summary>
        /// Draws a rounded rectangle.
        /// </summary>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the path.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle.
        /// </param>
        /// <param name="ellipseWidth">
        /// The width of the ellipse used to round the corners.
        /// </param>
        /// <param name="ellipseHeight">
        /// The height of the ellipse used to round the corners.
        /// </param>
        public void DrawRoundRectangle(PdfBrush brush, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight)
        {
            this.DrawRoundRectangle(null, brush, x, y, width, height, ellipseWidth, ellipseHeight, 0d);
        }

        /// <summary>
        /// Draws a rounded rectangle.
        /// </summary>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the path.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle.
        /// </param>
        /// <param name="ellipseWidth">
        /// The width of the ellipse used to round the corners.
        /// </param>
        /// <param name="ellipseHeight">
        /// The height of the ellipse used to round the corners.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the rectangle.
        /// </param>
        public void DrawRoundRectangle(PdfBrush brush, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight, double rotation)
        {
            this.DrawRoundRectangle(null, brush, x, y, width, height, ellipseWidth, ellipseHeight, rotation);
        }

        /// <summary>
        /// Draws a rounded rectangle.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the path.
        /// </param>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the path.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle.
        /// </param>
        /// <param name="ellipseWidth">
        /// The width of the ellipse used to round the corners.
        /// </param>
        /// <param name="ellipseHeight">
        /// The height of the ellipse used to round the corners.
        /// </param>
        public void DrawRoundRectangle(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight)
        {
            this.DrawRoundRectangle(pen, brush, x, y, width, height, ellipseWidth, ellipseHeight, 0d);
        }

        /// <summary>
        /// Draws a rounded rectangle.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the path.
        /// </param>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the path.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle.
        /// </param>
        /// <param name="ellipseWidth">
        /// The width of the ellipse used to round the corners.
        /// </param>
        /// <param name="ellipseHeight">
        /// The height of the ellipse used to round the corners.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the rectangle.
        /// </param>
        public void DrawRoundRectangle(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double ellipseWidth, double ellipseHeight, double rotation)
        {
            if (pen != null || brush != null)
            {
                this.graphicsStates.Peek().ApplyPen(this.contentStream.InternalStream, pen, this.graphicsContainer);
                this.graphicsStates.Peek().ApplyBrush(this.contentStream.InternalStream, brush, this.graphicsContainer);

                ContentOperatorWriter.DrawRoundedRectangle(this.contentStream.InternalStream, x, y, width, height, ellipseWidth, ellipseHeight, rotation);

                if (pen != null && brush != null)
                {
                    ContentOperatorWriter.FillStrokePath(this.contentStream.InternalStream);
                }
                else if (pen != null)
                {
                    ContentOperatorWriter.StrokePath(this.contentStream.InternalStream);
                }
                else
                {
                    ContentOperatorWriter.FillPath(this.contentStream.InternalStream);
                }
            }
        }

        #endregion

        #region Path drawing methods

        /// <summary>
        /// Draws a path.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the path.
        /// </param>
        /// <param name="path">
        /// The path to draw.
        /// </param>
        public void DrawPath(PdfPen pen, PdfPath path)
        {
            this.DrawPath(pen, null, path);
        }

        /// <summary>
        /// Draws a path.
        /// </summary>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the path.
        /// </param>
        /// <param name="path">
        /// The path to draw.
        /// </param>
        public void DrawPath(PdfBrush brush, PdfPath path)
        {
            this.DrawPath(null, brush, path);
        }

        /// <summary>
        /// Draws a path.
        /// </summary>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the path.
        /// </param>
        /// <param name="path">
        /// The path to draw.
        /// </param>
        /// <param name="fillMode">
        /// The <see cref="PdfFillMode"/> used to fill the path.
        /// </param>
        public void DrawPath(PdfBrush brush, PdfPath path, PdfFillMode fillMode)
        {
            this.DrawPath(null, brush, path, fillMode);
        }

        /// <summary>
        /// Draws a path.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the path.
        /// </param>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the path.
        /// </param>
        /// <param name="path">
        /// The path to draw.
        /// </param>
        public void DrawPath(PdfPen pen, PdfBrush brush, PdfPath path)
        {
            this.DrawPath(pen, brush, path, PdfFillMode.NonZeroWinding);
        }

        /// <summary>
        /// Draws a path.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the path.
        /// </param>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the path.
        /// </param>
        /// <param name="path">
        /// The path to draw.
        /// </param>
        /// <param name="fillMode">
        /// The <see cref="PdfFillMode"/> used to fill the path.
        /// </param>
        public void DrawPath(PdfPen pen, PdfBrush brush, PdfPath path, PdfFillMode fillMode)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path", "path cannot be null.");
            }

            if (pen != null || brush != null)
            {
                this.graphicsStates.Peek().ApplyPen(this.contentStream.InternalStream, pen, this.graphicsContainer);
                this.graphicsStates.Peek().ApplyBrush(this.contentStream.InternalStream, brush, this.graphicsContainer);

                path.InternalStream.WriteTo(this.contentStream.InternalStream);

                if (pen != null && brush != null)
                {
                    if (fillMode == PdfFillMode.NonZeroWinding)
                    {
                        ContentOperatorWriter.FillStrokePath(this.contentStream.InternalStream);
                    }
                    else
                    {
                        ContentOperatorWriter.FillStrokePathEvenOdd(this.contentStream.InternalStream);
                    }
                }
                else if (pen != null)
                {
                    ContentOperatorWriter.StrokePath(this.contentStream.InternalStream);
                }
                else
                {
                    if (fillMode == PdfFillMode.NonZeroWinding)
                    {
                        ContentOperatorWriter.FillPath(this.contentStream.InternalStream);
                    }
                    else
                    {
                        ContentOperatorWriter.FillPathEvenOdd(this.contentStream.InternalStream);
                    }
                }
            }
        }

        #endregion

        #region Ellipse drawing methods

        /// <summary>
        /// Draws an ellipse.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the path.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the ellipse.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the ellipse.
        /// </param>
        /// <param name="width">
        /// The width of the ellipse.
        /// </param>
        /// <param name="height">
        /// The height of the ellipse.
        /// </param>
        public void DrawEllipse(PdfPen pen, double x, double y, double width, double height)
        {
            this.DrawEllipse(pen, null, x, y, width, height, 0d);
        }

        /// <summary>
        /// Draws an ellipse.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the path.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the ellipse.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the ellipse.
        /// </param>
        /// <param name="width">
        /// The width of the ellipse.
        /// </param>
        /// <param name="height">
        /// The height of the ellipse.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the ellipse.
        /// </param>
        public void DrawEllipse(PdfPen pen, double x, double y, double width, double height, double rotation)
        {
            this.DrawEllipse(pen, null, x, y, width, height, rotation);
        }

        /// <summary>
        /// Draws an ellipse.
        /// </summary>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the path.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the ellipse.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the ellipse.
        /// </param>
        /// <param name="width">
        /// The width of the ellipse.
        /// </param>
        /// <param name="height">
        /// The height of the ellipse.
        /// </param>
        public void DrawEllipse(PdfBrush brush, double x, double y, double width, double height)
        {
            this.DrawEllipse(null, brush, x, y, width, height, 0d);
        }

        /// <summary>
        /// Draws an ellipse.
        /// </summary>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the path.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the ellipse.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the ellipse.
        /// </param>
        /// <param name="width">
        /// The width of the ellipse.
        /// </param>
        /// <param name="height">
        /// The height of the ellipse.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the ellipse.
        /// </param>
        public void DrawEllipse(PdfBrush brush, double x, double y, double width, double height, double rotation)
        {
            this.DrawEllipse(null, brush, x, y, width, height, rotation);
        }

        /// <summary>
        /// Draws an ellipse.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the path.
        /// </param>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the path.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the ellipse.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the ellipse.
        /// </param>
        /// <param name="width">
        /// The width of the ellipse.
        /// </param>
        /// <param name="height">
        /// The height of the ellipse.
        /// </param>
        public void DrawEllipse(PdfPen pen, PdfBrush brush, double x, double y, double width, double height)
        {
            this.DrawEllipse(pen, brush, x, y, width, height, 0d);
        }

        /// <summary>
        /// Draws an ellipse.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the path.
        /// </param>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the path.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the ellipse.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the ellipse.
        /// </param>
        /// <param name="width">
        /// The width of the ellipse.
        /// </param>
        /// <param name="height">
        /// The height of the ellipse.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the ellipse.
        /// </param>
        public void DrawEllipse(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double rotation)
        {
            if (pen != null || brush != null)
            {
                this.graphicsStates.Peek().ApplyPen(this.contentStream.InternalStream, pen, this.graphicsContainer);
                this.graphicsStates.Peek().ApplyBrush(this.contentStream.InternalStream, brush, this.graphicsContainer);

                ContentOperatorWriter.DrawEllipse(this.contentStream.InternalStream, x, y, width, height, rotation);

                if (pen != null && brush != null)
                {
                    ContentOperatorWriter.FillStrokePath(this.contentStream.InternalStream);
                }
                else if (pen != null)
                {
                    ContentOperatorWriter.StrokePath(this.contentStream.InternalStream);
                }
                else
                {
                    ContentOperatorWriter.FillPath(this.contentStream.InternalStream);
                }
            }
        }

        #endregion

        #region Arc drawing methods

        /// <summary>
        /// Draws an arc.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the arc.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="startAngle">
        /// The angle between the positive X-axis and the starting point of the arc.
        /// </param>
        /// <param name="sweepAngle">
        /// The angle between <paramref name="startAngle"/> starting point and the ending point of the arc.
        /// </param>
        public void DrawArc(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            this.DrawArc(pen, null, x, y, width, height, startAngle, sweepAngle, 0d);
        }

        /// <summary>
        /// Draws an arc.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the arc.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="startAngle">
        /// The angle between the positive X-axis and the starting point of the arc.
        /// </param>
        /// <param name="sweepAngle">
        /// The angle between <paramref name="startAngle"/> starting point and the ending point of the arc.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the ellipse used to draw the arc.
        /// </param>
        public void DrawArc(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
        {
            this.DrawArc(pen, null, x, y, width, height, startAngle, sweepAngle, rotation);
        }

        /// <summary>
        /// Draws an arc.
        /// </summary>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the arc. In this particular case fills the area between arc and its center.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="startAngle">
        /// The angle between the positive X-axis and the starting point of the arc.
        /// </param>
        /// <param name="sweepAngle">
        /// The angle between <paramref name="startAngle"/> starting point and the ending point of the arc.
        /// </param>
        public void DrawArc(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            this.DrawArc(null, brush, x, y, width, height, startAngle, sweepAngle, 0d);
        }

        /// <summary>
        /// Draws an arc.
        /// </summary>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the arc. In this particular case fills the area between arc and its center.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="startAngle">
        /// The angle between the positive X-axis and the starting point of the arc.
        /// </param>
        /// <param name="sweepAngle">
        /// The angle between <paramref name="startAngle"/> starting point and the ending point of the arc.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the ellipse used to draw the arc.
        /// </param>
        public void DrawArc(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
        {
            this.DrawArc(null, brush, x, y, width, height, startAngle, sweepAngle, rotation);
        }

        /// <summary>
        /// Draws an arc.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the arc.
        /// </param>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the arc. In this particular case fills the area between arc and its center.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="startAngle">
        /// The angle between the positive X-axis and the starting point of the arc.
        /// </param>
        /// <param name="sweepAngle">
        /// The angle between <paramref name="startAngle"/> starting point and the ending point of the arc.
        /// </param>
        public void DrawArc(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            this.DrawArc(pen, brush, x, y, width, height, startAngle, sweepAngle, 0d);
        }

        /// <summary>
        /// Draws an arc.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the arc.
        /// </param>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the arc. In this particular case fills the area between arc and its center.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle that defines the ellipse used to draw the arc.
        /// </param>
        /// <param name="startAngle">
        /// The angle between the positive X-axis and the starting point of the arc.
        /// </param>
        /// <param name="sweepAngle">
        /// The angle between <paramref name="startAngle"/> starting point and the ending point of the arc.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the ellipse used to draw the arc.
        /// </param>
        public void DrawArc(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
        {
            if (pen != null || brush != null)
            {
                this.graphicsStates.Peek().ApplyPen(this.contentStream.InternalStream, pen, this.graphicsContainer);
                this.graphicsStates.Peek().ApplyBrush(this.contentStream.InternalStream, brush, this.graphicsContainer);

                ContentOperatorWriter.DrawArc(this.contentStream.InternalStream, x, y, width, height, startAngle, sweepAngle, rotation, 0);

                if (pen != null && brush != null)
                {
                    ContentOperatorWriter.FillStrokePath(this.contentStream.InternalStream);
                }
                else if (pen != null)
                {
                    ContentOperatorWriter.StrokePath(this.contentStream.InternalStream);
                }
                else
                {
                    ContentOperatorWriter.FillPath(this.contentStream.InternalStream);
                }
            }
        }

        #endregion

        #region Pie drawing methods

        /// <summary>
        /// Draws a pie. Fills the interior of an elliptical arc.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the pie.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="startAngle">
        /// The angle between the positive X-axis and the starting point of the pie.
        /// </param>
        /// <param name="sweepAngle">
        /// The angle between <paramref name="startAngle"/> starting point and the ending point of the pie.
        /// </param>
        public void DrawPie(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            this.DrawPie(pen, x, y, width, height, startAngle, sweepAngle, 0d);
        }

        /// <summary>
        /// Draws a pie. Fills the interior of an elliptical arc.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the pie.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="startAngle">
        /// The angle between the positive X-axis and the starting point of the pie.
        /// </param>
        /// <param name="sweepAngle">
        /// The angle between <paramref name="startAngle"/> starting point and the ending point of the pie.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the ellipse used to draw the pie.
        /// </param>
        public void DrawPie(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
        {
            this.DrawPie(pen, null, x, y, width, height, startAngle, sweepAngle, rotation);
        }

        /// <summary>
        /// Draws a pie. Fills the interior of an elliptical arc.
        /// </summary>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the pie.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="startAngle">
        /// The angle between the positive X-axis and the starting point of the pie.
        /// </param>
        /// <param name="sweepAngle">
        /// The angle between <paramref name="startAngle"/> starting point and the ending point of the pie.
        /// </param>
        public void DrawPie(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            this.DrawPie(brush, x, y, width, height, startAngle, sweepAngle, 0d);
        }

        /// <summary>
        /// Draws a pie. Fills the interior of an elliptical arc.
        /// </summary>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the pie.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="startAngle">
        /// The angle between the positive X-axis and the starting point of the pie.
        /// </param>
        /// <param name="sweepAngle">
        /// The angle between <paramref name="startAngle"/> starting point and the ending point of the pie.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the ellipse used to draw the pie.
        /// </param>
        public void DrawPie(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
        {
            this.DrawPie(null, brush, x, y, width, height, startAngle, sweepAngle, rotation);
        }

        /// <summary>
        /// Draws a pie. Fills the interior of an elliptical arc.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the pie.
        /// </param>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the pie.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="startAngle">
        /// The angle between the positive X-axis and the starting point of the pie.
        /// </param>
        /// <param name="sweepAngle">
        /// The angle between <paramref name="startAngle"/> starting point and the ending point of the pie.
        /// </param>
        public void DrawPie(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            this.DrawPie(pen, brush, x, y, width, height, startAngle, sweepAngle, 0d);
        }

        /// <summary>
        /// Draws a pie. Fills the interior of an elliptical arc.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the pie.
        /// </param>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the pie.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle that defines the ellipse used to draw the pie.
        /// </param>
        /// <param name="startAngle">
        /// The angle between the positive X-axis and the starting point of the pie.
        /// </param>
        /// <param name="sweepAngle">
        /// The angle between <paramref name="startAngle"/> starting point and the ending point of the pie.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the ellipse used to draw the pie.
        /// </param>
        public void DrawPie(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
        {
            if (pen != null || brush != null)
            {
                this.graphicsStates.Peek().ApplyPen(this.contentStream.InternalStream, pen, this.graphicsContainer);
                this.graphicsStates.Peek().ApplyBrush(this.contentStream.InternalStream, brush, this.graphicsContainer);

                ContentOperatorWriter.DrawArc(this.contentStream.InternalStream, x, y, width, height, startAngle, sweepAngle, rotation, 1);

                if (pen != null && brush != null)
                {
                    ContentOperatorWriter.FillStrokePath(this.contentStream.InternalStream);
                }
                else if (pen != null)
                {
                    ContentOperatorWriter.StrokePath(this.contentStream.InternalStream);
                }
                else
                {
                    ContentOperatorWriter.FillPath(this.contentStream.InternalStream);
                }
            }
        }

        #endregion

        #region Chord drawing methods

        /// <summary>
        /// Draws a chord. Fills the interior of an elliptical arc, closing it by connecting the ending point with starting point of the arc.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the ellipse.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="startAngle">
        /// The angle between the positive X-axis and the starting point of the chord.
        /// </param>
        /// <param name="sweepAngle">
        /// The angle between <paramref name="startAngle"/> starting point and the ending point of the chord.
        /// </param>
        public void DrawChord(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            this.DrawChord(pen, x, y, width, height, startAngle, sweepAngle, 0d);
        }

        /// <summary>
        /// Draws a chord. Fills the interior of an elliptical arc, closing it by connecting the ending point with starting point of the arc.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the ellipse.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="startAngle">
        /// The angle between the positive X-axis and the starting point of the chord.
        /// </param>
        /// <param name="sweepAngle">
        /// The angle between <paramref name="startAngle"/> starting point and the ending point of the chord.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the ellipse used to draw the chord.
        /// </param>
        public void DrawChord(PdfPen pen, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
        {
            this.DrawChord(pen, null, x, y, width, height, startAngle, sweepAngle, rotation);
        }

        /// <summary>
        /// Draws a chord. Fills the interior of an elliptical arc, closing it by connecting the ending point with starting point of the arc.
        /// </summary>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the chord.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="startAngle">
        /// The angle between the positive X-axis and the starting point of the chord.
        /// </param>
        /// <param name="sweepAngle">
        /// The angle between <paramref name="startAngle"/> starting point and the ending point of the chord.
        /// </param>
        public void DrawChord(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            this.DrawChord(brush, x, y, width, height, startAngle, sweepAngle, 0d);
        }

        /// <summary>
        /// Draws a chord. Fills the interior of an elliptical arc, closing it by connecting the ending point with starting point of the arc.
        /// </summary>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the chord.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="startAngle">
        /// The angle between the positive X-axis and the starting point of the chord.
        /// </param>
        /// <param name="sweepAngle">
        /// The angle between <paramref name="startAngle"/> starting point and the ending point of the chord.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the ellipse used to draw the chord.
        /// </param>
        public void DrawChord(PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
        {
            this.DrawChord(null, brush, x, y, width, height, startAngle, sweepAngle, rotation);
        }

        /// <summary>
        /// Draws a chord. Fills the interior of an elliptical arc, closing it by connecting the ending point with starting point of the arc.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the ellipse.
        /// </param>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the chord.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="startAngle">
        /// The angle between the positive X-axis and the starting point of the chord.
        /// </param>
        /// <param name="sweepAngle">
        /// The angle between <paramref name="startAngle"/> starting point and the ending point of the chord.
        /// </param>
        public void DrawChord(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            this.DrawChord(pen, brush, x, y, width, height, startAngle, sweepAngle, 0d);
        }

        /// <summary>
        /// Draws a chord. Fills the interior of an elliptical arc, closing it by connecting the ending point with starting point of the arc.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> to stroke the ellipse.
        /// </param>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill the chord.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle that defines the ellipse used to draw the chord.
        /// </param>
        /// <param name="startAngle">
        /// The angle between the positive X-axis and the starting point of the chord.
        /// </param>
        /// <param name="sweepAngle">
        /// The angle between <paramref name="startAngle"/> starting point and the ending point of the chord.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the ellipse used to draw the chord.
        /// </param>
        public void DrawChord(PdfPen pen, PdfBrush brush, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation)
        {
            if (pen != null || brush != null)
            {
                this.graphicsStates.Peek().ApplyPen(this.contentStream.InternalStream, pen, this.graphicsContainer);
                this.graphicsStates.Peek().ApplyBrush(this.contentStream.InternalStream, brush, this.graphicsContainer);

                ContentOperatorWriter.DrawArc(this.contentStream.InternalStream, x, y, width, height, startAngle, sweepAngle, rotation, 2);

                if (pen != null && brush != null)
                {
                    ContentOperatorWriter.FillStrokePath(this.contentStream.InternalStream);
                }
                else if (pen != null)
                {
                    ContentOperatorWriter.StrokePath(this.contentStream.InternalStream);
                }
                else
                {
                    ContentOperatorWriter.FillPath(this.contentStream.InternalStream);
                }
            }
        }

        #endregion

        #region Bezier

        /// <summary>
        /// Draws a Bézier curve defined by four points.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> that determines the color, width and style of the curve.
        /// </param>
        /// <param name="pt1">
        /// Starting point.
        /// </param>
        /// <param name="pt2">
        /// Control point 1.
        /// </param>
        /// <param name="pt3">
        /// Control point 2.
        /// </param>
        /// <param name="pt4">
        /// Ending point.
        /// </param>
        public void DrawBezier(PdfPen pen, PdfPoint pt1, PdfPoint pt2, PdfPoint pt3, PdfPoint pt4)
        {
            this.DrawBezier(pen, pt1.X, pt1.Y, pt2.X, pt2.Y, pt3.X, pt3.Y, pt4.X, pt4.Y);
        }

        /// <summary>
        /// Draws a Bézier curve defined by four points.
        /// </summary>
        /// <param name="pen">
        /// The <see cref="PdfPen"/> that determines the color, width and style of the curve.
        /// </param>
        /// <param name="x1">
        /// The x-coordinate of starting point.
        /// </param>
        /// <param name="y1">
        /// The y-coordinate of starting point.
        /// </param>
        /// <param name="x2">
        /// The x-coordinate of control point 1.
        /// </param>
        /// <param name="y2">
        /// The y-coordinate of control point 1.
        /// </param>
        /// <param name="x3">
        /// The x-coordinate of control point 2.
        /// </param>
        /// <param name="y3">
        /// The y-coordinate of control point 2.
        /// </param>
        /// <param name="x4">
        /// The x-coordinate of ending point.
        /// </param>
        /// <param name="y4">
        /// The y-coordinate of ending point.
        /// </param>
        public void DrawBezier(PdfPen pen, double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
        {
            if (pen != null)
            {
                this.graphicsStates.Peek().ApplyPen(this.contentStream.InternalStream, pen, this.graphicsContainer);

                ContentOperatorWriter.DrawBezier(this.contentStream.InternalStream, x1, y1, x2, y2, x3, y3, x4, y4);

                ContentOperatorWriter.StrokePath(this.contentStream.InternalStream);
            }
        }

        #endregion

        #region Image

        /// <summary>
        /// Draws image container by <see cref="PdfImage"/>.
        /// </summary>
        /// <param name="image">
        /// The image container instance.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the image bounding rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the image bounding rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the image bounding rectangle. If width is positive, but height is
        /// zero or negative, then height is computed from the aspect ratio of the original
        /// image and Abs(width).
        /// If both width and height are negative, then the larger of Abs(width) and Abs(height)
        /// determines the size of the image. So, the longer dimension is scaled to its
        /// given absolute measurement, and the shorter dimension is scaled to maintain the
        /// image's aspect ratio.
        /// </param>
        /// <param name="height">
        /// The height of the image bounding rectangle. If height is positive, but width
        /// is zero or negative, then width is computed from the aspect ratio of the original
        /// image and Abs(height).
        /// If both height and width are negative, then the larger of Abs(height) and Abs(width)
        /// determines the size of the image. So, the longer dimension is scaled to its
        /// given absolute measurement, and the shorter dimension is scaled to maintain the
        /// image's aspect ratio.
        /// </param>
        /// <returns>
        /// The actual size of rendered image.
        /// </returns>
        public PdfSize DrawImage(PdfImage image, double x, double y, double width, double height)
        {
            return this.DrawImage(image, x, y, width, height, 0d);
        }

        /// <summary>
        /// Draws image container by <see cref="PdfImage"/>.
        /// </summary>
        /// <param name="image">
        /// The image container instance.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the image bounding rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the image bounding rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the image bounding rectangle. If width is positive, but height is
        /// zero or negative, then height is computed from the aspect ratio of the original
        /// image and Abs(width).
        /// If both width and height are negative, then the larger of Abs(width) and Abs(height)
        /// determines the size of the image. So, the longer dimension is scaled to its
        /// given absolute measurement, and the shorter dimension is scaled to maintain the
        /// image's aspect ratio.
        /// </param>
        /// <param name="height">
        /// The height of the image bounding rectangle. If height is positive, but width
        /// is zero or negative, then width is computed from the aspect ratio of the original
        /// image and Abs(height).
        /// If both height and width are negative, then the larger of Abs(height) and Abs(width)
        /// determines the size of the image. So, the longer dimension is scaled to its
        /// given absolute measurement, and the shorter dimension is scaled to maintain the
        /// image's aspect ratio.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the image.
        /// </param>
        /// <returns>
        /// The actual size of rendered image.
        /// </returns>
        public PdfSize DrawImage(PdfImage image, double x, double y, double width, double height, double rotation)
        {
            return this.DrawImage(image, x, y, width, height, rotation, PdfFlipDirection.NoFlip);
        }

        /// <summary>
        /// Draws image container by <see cref="PdfImage"/>.
        /// </summary>
        /// <param name="image">
        /// The image container instance.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the image bounding rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the image bounding rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the image bounding rectangle. If width is positive, but height is
        /// zero or negative, then height is computed from the aspect ratio of the original
        /// image and Abs(width).
        /// If both width and height are negative, then the larger of Abs(width) and Abs(height)
        /// determines the size of the image. So, the longer dimension is scaled to its
        /// given absolute measurement, and the shorter dimension is scaled to maintain the
        /// image's aspect ratio.
        /// </param>
        /// <param name="height">
        /// The height of the image bounding rectangle. If height is positive, but width
        /// is zero or negative, then width is computed from the aspect ratio of the original
        /// image and Abs(height).
        /// If both height and width are negative, then the larger of Abs(height) and Abs(width)
        /// determines the size of the image. So, the longer dimension is scaled to its
        /// given absolute measurement, and the shorter dimension is scaled to maintain the
        /// image's aspect ratio.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the image.
        /// </param>
        /// <param name="flipDirection">
        /// Specifies what direction of image if flipped.
        /// </param>
        /// <returns>
        /// The actual size of rendered image.
        /// </returns>
        public PdfSize DrawImage(PdfImage image, double x, double y, double width, double height, double rotation, PdfFlipDirection flipDirection)
        {
            if (image == null)
            {
                throw new ArgumentNullException("image", "image cannot be null");
            }

            // Zero width and zero height together leave no dimension to derive the other from, so
            // this is rejected before the aspect ratio is used.
            if (width == 0d && height == 0d)
            {
                throw new ArgumentOutOfRangeException("Image width and image height cannot be both zero");
            }

            // The returned size starts as the requested pair and is overwritten only for the
            // dimensions the sizing rules below recompute.
            PdfSize actualSize = new PdfSize(width, height);

            // Aspect is width over height of the image, e.g. 200 by 100 gives 2.
            double aspect = (double)image.LogicalWidth / (double)image.LogicalHeight;

            // Both negative means fit inside the box Abs(width) by Abs(height) and keep the
            // aspect. For example, a 200x100 image with -300, -100 gives newHeight 150, which is
            // over 100, so width becomes 100 * 2 = 200 and height stays 100.
            if (width < 0d && height < 0d)
            {
                width = -width;
                height = -height;
                actualSize.Width = width;
                actualSize.Height = height;
                
                double newHeight = width / aspect;
                
                if (newHeight > height)
                {
                    width = height * aspect;
                    actualSize.Width = width;
                }
                else
                {
                    height = newHeight;
                    actualSize.Height = height;
                }
            }
            else if (height <= 0d)
            {
                height = width / aspect;
                actualSize.Height = height;
            }
            else if (width <= 0d)
            {
                width = height * aspect;
                actualSize.Width = width;
            }

            // Only top-left oriented images are placed directly. Any other orientation is wrapped
            // in a form XObject and drawn through DrawFormXObject with the already resolved size.
            if (image.Orientation == PdfImageOrientation.TopLeft)
            {
                string imageName = this.graphicsContainer.RegisterXObject(image.CosStream);

                // Each flip flag becomes a -1 or +1 factor, and the two are tested independently
                // so both can apply at once.
                int vflip = (flipDirection & PdfFlipDirection.VerticalFlip) == PdfFlipDirection.VerticalFlip ? -1 : 1;
                int hflip = (flipDirection & PdfFlipDirection.HorizontalFlip) == PdfFlipDirection.HorizontalFlip ? -1 : 1;

                // The resolved width and height are passed twice, as the placement box and as the
                // scale factors.
                ContentOperatorWriter.DrawXObject(this.contentStream.InternalStream, imageName, x, y, width, height, rotation, width, height, vflip, hflip);
            }
            else
            {
                PdfFormXObject formXObject = new PdfFormXObject(image);
                
                this.DrawFormXObject(formXObject, x, y, width, height, rotation, flipDirection);
            }

            return actualSize;
        }

        /// <summary>
        /// Draws stencil mask container by <see cref="PdfStencilMask"/>. The mask will be painted by brush.
        /// </summary>
        /// <param name="stencilMask">
        /// The mask container instance.
        /// </param>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to paint mask.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the image bounding rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the image bounding rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the image bounding rectangle. If width is positive, but height is
        /// zero or negative, then height is computed from the aspect ratio of the original
        /// image and Abs(width).
        /// If both width and height are negative, then the larger of Abs(width) and Abs(height)
        /// determines the size of the image. So, the longer dimension is scaled to its
        /// given absolute measurement, and the shorter dimension is scaled to maintain the
        /// image's aspect ratio.
        /// </param>
        /// <param name="height">
        /// The height of the image bounding rectangle. If height is positive, but width
        /// is zero or negative, then width is computed from the aspect ratio of the original
        /// image and Abs(height).
        /// If both height and width are negative, then the larger of Abs(height) and Abs(width)
        /// determines the size of the image. So, the longer dimension is scaled to its
        /// given absolute measurement, and the shorter dimension is scaled to maintain the
        /// image's aspect ratio.
        /// </param>
        /// <returns>
        /// The actual size of rendered mask.
        /// </returns>
        public PdfSize DrawStencilMask(PdfStencilMask stencilMask, PdfBrush brush, double x, double y, double width, double height)
        {
            return this.DrawStencilMask(stencilMask, brush, x, y, width, height, 0d);
        }

        /// <summary>
        /// Draws stencil mask container by <see cref="PdfStencilMask"/>. The mask will be painted by brush.
        /// </summary>
        /// <param name="stencilMask">
        /// The mask container instance.
        /// </param>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to paint mask.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the image bounding rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the image bounding rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the image bounding rectangle. If width is positive, but height is
        /// zero or negative, then height is computed from the aspect ratio of the original
        /// image and Abs(width).
        /// If both width and height are negative, then the larger of Abs(width) and Abs(height)
        /// determines the size of the image. So, the longer dimension is scaled to its
        /// given absolute measurement, and the shorter dimension is scaled to maintain the
        /// image's aspect ratio.
        /// </param>
        /// <param name="height">
        /// The height of the image bounding rectangle. If height is positive, but width
        /// is zero or negative, then width is computed from the aspect ratio of the original
        /// image and Abs(height).
        /// If both height and width are negative, then the larger of Abs(height) and Abs(width)
        /// determines the size of the image. So, the longer dimension is scaled to its
        /// given absolute measurement, and the shorter dimension is scaled to maintain the
        /// image's aspect ratio.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the image.
        /// </param>
        /// <returns>
        /// The actual size of rendered mask.
        /// </returns>
        public PdfSize DrawStencilMask(PdfStencilMask stencilMask, PdfBrush brush, double x, double y, double width, double height, double rotation)
        {
            return this.DrawStencilMask(stencilMask, brush, x, y, width, height, rotation, PdfFlipDirection.NoFlip);
        }

        /// <summary>
        /// Draws stencil mask container by <see cref="PdfStencilMask"/>. The mask will be painted by brush.
        /// </summary>
        /// <param name="stencilMask">
        /// The mask container instance.
        /// </param>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to paint mask.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the image bounding rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the image bounding rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the image bounding rectangle. If width is positive, but height is
        /// zero or negative, then height is computed from the aspect ratio of the original
        /// image and Abs(width).
        /// If both width and height are negative, then the larger of Abs(width) and Abs(height)
        /// determines the size of the image. So, the longer dimension is scaled to its
        /// given absolute measurement, and the shorter dimension is scaled to maintain the
        /// image's aspect ratio.
        /// </param>
        /// <param name="height">
        /// The height of the image bounding rectangle. If height is positive, but width
        /// is zero or negative, then width is computed from the aspect ratio of the original
        /// image and Abs(height).
        /// If both height and width are negative, then the larger of Abs(height) and Abs(width)
        /// determines the size of the image. So, the longer dimension is scaled to its
        /// given absolute measurement, and the shorter dimension is scaled to maintain the
        /// image's aspect ratio.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the image.
        /// </param>
        /// <param name="flipDirection">
        /// Specifies what direction of image is flipped.
        /// </param>
        /// <returns>
        /// The actual size of rendered mask.
        /// </returns>
        public PdfSize DrawStencilMask(PdfStencilMask stencilMask, PdfBrush brush, double x, double y, double width, double height, double rotation, PdfFlipDirection flipDirection)
        {
            if (stencilMask == null)
            {
                throw new ArgumentNullException("stencilMask", "stencilMask cannot be null");
            }

            // The mask is painted with the brush color, so a brush without a color is rejected
            // just like a null brush.
            if (brush == null || brush.Color == null)
            {
                throw new ArgumentNullException("brush", "brush cannot be null");
            }

            if (width == 0d && height == 0d)
            {
                throw new ArgumentOutOfRangeException("Stencil mask width and stencil mask heigt cannot be both zero");
            }

            PdfCosStream imageStream = stencilMask.GetMaskObject() as PdfCosStream;

            string imageName = this.graphicsContainer.RegisterXObject(imageStream);

            // The mask size is read from its stream dictionary, and 0 is used when the entry is
            // absent.
            double imageWidth = imageStream.GetNumberValue("/Width", 0d);
            double imageHeight = imageStream.GetNumberValue("/Height", 0d);

            PdfSize actualSize = new PdfSize(width, height);

            // This follows the same sizing rules as DrawImage, but the aspect comes from the
            // stream's /Width and /Height.
            double aspect = imageWidth / imageHeight;

            if (width < 0d && height < 0d)
            {
                width = -width;
                height = -height;
                actualSize.Width = width;
                actualSize.Height = height;

                double newHeight = width / aspect;

                if (newHeight > height)
                {
                    width = height * aspect;
                    actualSize.Width = width;
                }
                else
                {
                    height = newHeight;
                    actualSize.Height = height;
                }
            }
            else if (height <= 0d)
            {
                height = width / aspect;
                actualSize.Height = height;
            }
            else if (width <= 0d)
            {
                width = height * aspect;
                actualSize.Width = width;
            }

            int vflip = (flipDirection & PdfFlipDirection.VerticalFlip) == PdfFlipDirection.VerticalFlip ? -1 : 1;
            int hflip = (flipDirection & PdfFlipDirection.HorizontalFlip) == PdfFlipDirection.HorizontalFlip ? -1 : 1;

            // The brush is emitted before the mask is placed, so the mask is painted in the
            // brush's color.
            this.graphicsStates.Peek().ApplyBrush(this.contentStream.InternalStream, brush, this.graphicsContainer);

            // Unlike DrawFormXObject, the scale here is the target size itself and is not divided
            // by a native size.
            ContentOperatorWriter.DrawXObject(this.contentStream.InternalStream, imageName, x, y, width, height, rotation, width, height, vflip, hflip);
            
            return actualSize;
        }

        #endregion

        #region Text rendering methods

        /// <summary>
        /// Draws a text string at specified location with specified color.
        /// </summary>
        /// <param name="s">
        /// The text string to draw.
        /// </param>
        /// <param name="font">
        /// The <see cref="PdfFont"/> to use.
        /// </param>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill text glyphs. 
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the text baseline origin.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the text baseline origin.
        /// </param>
        public void DrawString(string s, PdfFont font, PdfBrush brush, double x, double y)
        {
            PdfStringAppearanceOptions stringAppearanceOptions = new PdfStringAppearanceOptions(font, null, brush);

            PdfStringLayoutOptions stringlayoutOptions = new PdfStringLayoutOptions();

            stringlayoutOptions.X = x;
            stringlayoutOptions.Y = y;

            this.DrawString(s, stringAppearanceOptions, stringlayoutOptions);
        }

        /// <summary>
        /// Draws a text string in a specified rectangle.
        /// </summary>
        /// <param name="s">
        /// The text string to draw.
        /// </param>
        /// <param name="font">
        /// The <see cref="PdfFont"/> to use.
        /// </param>
        /// <param name="brush">
        /// The <see cref="PdfBrush"/> to fill text glyphs.
        /// </param>
        /// <param name="rectangle">
        /// Specifies text bounding rectangle.
        /// </param>
        public void DrawString(string s, PdfFont font, PdfBrush brush, PdfVisualRectangle rectangle)
        {
            if (rectangle == null)
            {
                throw new ArgumentNullException("rectangle");
            }

            PdfStringAppearanceOptions stringAppearanceOptions = new PdfStringAppearanceOptions(font, null, brush);

            PdfStringLayoutOptions stringLayoutOptions = new PdfStringLayoutOptions();

            stringLayoutOptions.X = rectangle.Left;
            stringLayoutOptions.Y = rectangle.Top;
            stringLayoutOptions.Width = rectangle.Width;
            stringLayoutOptions.Height = rectangle.Height;

            this.DrawString(s, stringAppearanceOptions, stringLayoutOptions);
        }

        /// <summary>
        /// Draws a text string by specified text rendering options.
        /// </summary>
        /// <param name="s">
        /// The text string to draw.
        /// </param>
        /// <param name="stringAppearanceOptions">
        /// String appearance options. Specifies string font, line pen, and brush.
        /// </param>
        /// <param name="stringLayoutOptions">
        /// String layout options.
        /// </param>
        public void DrawString(string s, PdfStringAppearanceOptions stringAppearanceOptions, PdfStringLayoutOptions stringLayoutOptions)
        {
            if (s == null)
            {
                throw new ArgumentNullException("s");
            }

            if (stringAppearanceOptions == null)
            {
                throw new ArgumentNullException("stringAppearanceOptions");
            }

            if (stringLayoutOptions == null)
            {
                throw new ArgumentNullException("stringlayoutOptions");
            }

            // A zero or negative layout width means there is no box to wrap into, so the text is
            // drawn as a single point-anchored run. A positive width selects paragraph layout.
            if (stringLayoutOptions.Width <= 0d)
            {
                this.DrawPointText(s, stringAppearanceOptions.Font, stringAppearanceOptions.Pen, stringAppearanceOptions.Brush, stringLayoutOptions.X, stringLayoutOptions.Y, stringLayoutOptions.Rotation, stringLayoutOptions.HorizontalAlign, stringLayoutOptions.VerticalAlign);
            }
            else
            {
                this.DrawParagraphText(s, stringAppearanceOptions, stringLayoutOptions);
            }
        }

        /// <summary>
        /// Renders paragraph of text.
        /// </summary>
        /// <param name="s">
        /// Text string to render.
        /// </param>
        /// <param name="stringAppearanceOptions">
        /// String appearance options. Specifies string font, line pen, and brush.
        /// </param>
        /// <param name="stringLayoutOptions">
        /// String layout options.
        /// </param>
        private void DrawParagraphText(string s, PdfStringAppearanceOptions stringAppearanceOptions, PdfStringLayoutOptions stringLayoutOptions)
        {
            // A Resources dictionary and its Font sub-dictionary are created on first use, so
            // later font registration always has a place to go.
            PdfCosDictionary resourceDictionary = this.graphicsContainer.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

            if (resourceDictionary == null)
            {
                resourceDictionary = new PdfCosDictionary();

                this.graphicsContainer.ContentStreamContainer[PdfNames.Resources] = resourceDictionary;
            }

            PdfCosDictionary fonts = resourceDictionary[PdfNames.Font] as PdfCosDictionary;

            if (fonts == null)
            {
                fonts = new PdfCosDictionary();

                resourceDictionary[PdfNames.Font] = fonts;
            }

            // Pen and brush are emitted only when at least one of them carries a color.
            if ((stringAppearanceOptions.Pen != null && stringAppearanceOptions.Pen.Color != null) ||
                (stringAppearanceOptions.Brush != null && stringAppearanceOptions.Brush.Color != null))
            {
                this.graphicsStates.Peek().ApplyPen(
                    this.contentStream.InternalStream,
                    stringAppearanceOptions.Pen,
                    this.graphicsContainer);

                this.graphicsStates.Peek().ApplyBrush(
                    this.contentStream.InternalStream, 
                    stringAppearanceOptions.Brush, 
                    this.graphicsContainer);
            }

            string fontName = this.graphicsContainer.RegisterFont(stringAppearanceOptions.Font);

            PdfTrueTypeFont ttfUnicodeFont = stringAppearanceOptions.Font as PdfTrueTypeFont;

            // For TrueType fonts, the characters of the string are handed to the font before
            // drawing, along with any private data found on the font, so that the glyphs used are
            // known to it.
            if (ttfUnicodeFont != null)
            {
                PdfCosNullPlaceholder fontPrivateData = stringAppearanceOptions.Font.FontDictionary["/XFPDF:P"] as PdfCosNullPlaceholder;

                if (fontPrivateData != null)
                {
                    ttfUnicodeFont.FontFile = fontPrivateData.InnerObject as FontProgram;
                }

                ttfUnicodeFont.RecordUsedText(s);
            }

            // A rendering mode of -1 means none was set on the font. It is then chosen from which
            // of pen and brush are present.
            int textRenderingMode = (int)stringAppearanceOptions.Font.TextRenderingMode;

            if (textRenderingMode == -1)
            {
                textRenderingMode = TextLayoutHelper.GetTextRenderingMode(stringAppearanceOptions.Pen, stringAppearanceOptions.Brush);
            }

            // The text is split into lines for the layout width, and the line list is then trimmed
            // against the layout options. That second step also reports the height actually used.
            List<string> textsLines = TextLayoutHelper.BreakLines(s, stringAppearanceOptions.Font, stringLayoutOptions);

            double textActualHeight = 0d;
            
            textsLines = TextLayoutHelper.FitLinesVertically(textsLines, stringAppearanceOptions, stringLayoutOptions, out textActualHeight);

            // If no line fits, nothing is emitted, not even the text object.
            if (textsLines.Count > 0)
            {
                double textX = stringLayoutOptions.X;
                double textY = stringLayoutOptions.Y;

                List<double> textLinesUnderlinesStrikethroughsRectangles = new List<double>();

                double baselineX = stringLayoutOptions.X;
                double baselineY = stringLayoutOptions.Y;

                // The baseline origin is moved down by the measured text height and turned by the
                // rotation before the text object is opened.
                TextLayoutHelper.TranslateAndRotate(ref baselineX, ref baselineY, 0d, textActualHeight, stringLayoutOptions.Rotation);

                double previousLineXDelta = 0d;
                double nextLineYDelta = 0d;

                // nextLineStartY tracks each line's baseline offset from the layout origin. It is
                // kept only for underline and strikethrough placement.
                double nextLineStartY = textActualHeight;
                
                ContentOperatorWriter.BeginText(this.contentStream.InternalStream, textRenderingMode, baselineX, baselineY, stringLayoutOptions.Rotation);

                ContentOperatorWriter.SetFont(this.contentStream.InternalStream, fontName, stringAppearanceOptions.Font.Size);

                for (int i = 0; i < textsLines.Count; i++)
                {
                    // The line ending is checked before trimming, because a line that ended in an
                    // explicit break must not be justified.
                    bool lineEndingDetected = textsLines[i].EndsWith("\r") || textsLines[i].EndsWith("\n");

                    string textLine = textsLines[i].TrimEnd('\r', '\n', ' ');

                    double x = 0d;

                    double textLineWidth = stringAppearanceOptions.Font.GetTextWidth(textLine);

                    if (stringLayoutOptions.HorizontalAlign == PdfStringHorizontalAlign.Left)
                    {
                        x = 0d;
                    }

                    if (stringLayoutOptions.HorizontalAlign == PdfStringHorizontalAlign.Center)
                    {
                        // For example, a 200 wide box and a 120 wide line give x = 40.
                        x = (stringLayoutOptions.Width - textLineWidth) / 2d;
                    }
                    
                    if (stringLayoutOptions.HorizontalAlign == PdfStringHorizontalAlign.Right)
                    {
                        x = stringLayoutOptions.Width - textLineWidth;
                    }

                    // Each line move is relative to the previous line start, so the previous
                    // alignment offset is subtracted. For example, a line at x = 40 followed by
                    // one at x = 25 moves by -15.
                    ContentOperatorWriter.MoveTextPosition(this.contentStream.InternalStream, x - previousLineXDelta, nextLineYDelta);
                    
                    byte[] cleanLineTextBytes = null;

                    // Justification stretches a line to the full width. It is skipped for the last
                    // line and for lines that ended in an explicit break, so those keep their
                    // natural width.
                    if (stringLayoutOptions.HorizontalAlign == PdfStringHorizontalAlign.Justified && 
                        !lineEndingDetected && 
                        i != textsLines.Count - 1)
                    {
                        cleanLineTextBytes = stringAppearanceOptions.Font.EncodeTextToWidth(textLine, stringLayoutOptions.Width);
                    }
                    else
                    {
                        cleanLineTextBytes = stringAppearanceOptions.Font.EncodeText(textLine);
                    }

                    ContentOperatorWriter.ShowTextArray(this.contentStream.InternalStream, cleanLineTextBytes);

                    // Three numbers are stored per line: start x, baseline y and width. The
                    // decoration loop reads them back in steps of 3.
                    textLinesUnderlinesStrikethroughsRectangles.Add(textX + x);
                    textLinesUnderlinesStrikethroughsRectangles.Add(textY + nextLineStartY);
                    textLinesUnderlinesStrikethroughsRectangles.Add(textLineWidth);

                    // The step to the next line is the font line height plus the spacing
                    // adjustment. It is negated because the move goes down.
                    nextLineYDelta = -(stringAppearanceOptions.Font.LineHeight + stringLayoutOptions.LineSpacingAdjustment);

                    previousLineXDelta = x;
                    nextLineStartY = nextLineStartY - nextLineYDelta;
                }

                // The text object is closed before any decoration lines are drawn, since DrawLine
                // emits path operators.
                ContentOperatorWriter.EndText(this.contentStream.InternalStream);
                
                if (stringAppearanceOptions.Font.Underline || stringAppearanceOptions.Font.Strikethrough)
                {
                    double iWidth = stringAppearanceOptions.Font.GetTextWidth("i");
                    double mWidth = stringAppearanceOptions.Font.GetTextWidth("m");

                    // When "i" and "m" have equal widths, the font is treated as monospaced and
                    // the line is thinner. For example, with i = 2.5, the line is 0.25 if
                    // monospaced and about 0.83 otherwise.
                    double lineWidth = iWidth == mWidth ? iWidth / 10d : iWidth / 3d;

                    // Decorations take the brush color, or the pen color when there is no brush.
                    PdfPen pen = new PdfPen(stringAppearanceOptions.Brush != null ? stringAppearanceOptions.Brush.Color : stringAppearanceOptions.Pen.Color, lineWidth);

                    for (int k = 0; k < textLinesUnderlinesStrikethroughsRectangles.Count; k = k + 3)
                    {
                        if (stringAppearanceOptions.Font.Underline)
                        {
                            double x1 = textLinesUnderlinesStrikethroughsRectangles[k];
                            // The underline sits one line width below the baseline.
                            double y1 = textLinesUnderlinesStrikethroughsRectangles[k + 1] + lineWidth;

                            double x2 = x1 + textLinesUnderlinesStrikethroughsRectangles[k + 2];
                            double y2 = textLinesUnderlinesStrikethroughsRectangles[k + 1] + lineWidth;

                            // The end points are rotated around the text origin so the decoration
                            // follows rotated text.
                            ContentOperatorWriter.RotatePoint(textX, textY, x1, y1, stringLayoutOptions.Rotation, out x1, out y1);
                            ContentOperatorWriter.RotatePoint(textX, textY, x2, y2, stringLayoutOptions.Rotation, out x2, out y2);

                            this.DrawLine(pen, x1, y1, x2, y2);
                        }

                        if (stringAppearanceOptions.Font.Strikethrough)
                        {
                            double x1 = textLinesUnderlinesStrikethroughsRectangles[k];
                            // The strikethrough is raised by half of the font's ScaledAscent
                            // above the baseline.
                            double y1 = textLinesUnderlinesStrikethroughsRectangles[k + 1] - stringAppearanceOptions.Font.ScaledAscent / 2d;

                            double x2 = x1 + textLinesUnderlinesStrikethroughsRectangles[k + 2];
                            double y2 = textLinesUnderlinesStrikethroughsRectangles[k + 1] - stringAppearanceOptions.Font.ScaledAscent / 2d;

                            ContentOperatorWriter.RotatePoint(textX, textY, x1, y1, stringLayoutOptions.Rotation, out x1, out y1);
                            ContentOperatorWriter.RotatePoint(textX, textY, x2, y2, stringLayoutOptions.Rotation, out x2, out y2);

                            this.DrawLine(pen, x1, y1, x2, y2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws point text.
        /// </summary>
        /// <param name="s">
        /// Text string to draw.
        /// </param>
        /// <param name="font">
        /// Pdf font to use for text string rendering.
        /// </param>
        /// <param name="textPen">
        /// Pdf pen to stroke test glyphs outline.
        /// </param>
        /// <param name="textBrush">
        /// Pdf brush to fill text glyphs.
        /// </param>
        /// <param name="x">
        /// X-axis coordinate of text baseline origin.
        /// </param>
        /// <param name="y">
        /// Y-axis coordinate of text baseline origin.
        /// </param>
        /// <param name="rotation">
        /// Text rotation angle.
        /// </param>
        /// <param name="horizontalAlign">
        /// Text horizontal alignment.
        /// </param>
        /// <param name="verticalAlign">
        /// Text vertical alignment.
        /// </param>
        private void DrawPointText(string s, PdfFont font, PdfPen textPen, PdfBrush textBrush, double x, double y, double rotation, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign)
        {
            // A null font, null string or empty string draws nothing and emits no operators.
            if (font == null || s == null || s == string.Empty)
            {
                return;
            }

            PdfCosDictionary resourceDictionary = this.graphicsContainer.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

            if (resourceDictionary == null)
            {
                resourceDictionary = new PdfCosDictionary();

                this.graphicsContainer.ContentStreamContainer[PdfNames.Resources] = resourceDictionary;
            }

            PdfCosDictionary fonts = resourceDictionary[PdfNames.Font] as PdfCosDictionary;

            if (fonts == null)
            {
                fonts = new PdfCosDictionary();

                resourceDictionary[PdfNames.Font] = fonts;
            }

            if (textPen != null || textBrush != null)
            {
                this.graphicsStates.Peek().ApplyPen(this.contentStream.InternalStream, textPen, this.graphicsContainer);

                this.graphicsStates.Peek().ApplyBrush(this.contentStream.InternalStream, textBrush, this.graphicsContainer);
            }

            string fontName = this.graphicsContainer.RegisterFont(font);

            PdfTrueTypeFont ttfUnicodeFont = font as PdfTrueTypeFont;

            if (ttfUnicodeFont != null)
            {
                PdfCosNullPlaceholder fontPrivateData = font.FontDictionary["/XFPDF:P"] as PdfCosNullPlaceholder;
                
                if (fontPrivateData != null)
                {
                    ttfUnicodeFont.FontFile = fontPrivateData.InnerObject as FontProgram;
                }

                ttfUnicodeFont.RecordUsedText(s);
            }

            int textRenderingMode = (int)font.TextRenderingMode;

            if (textRenderingMode == -1)
            {
                textRenderingMode = TextLayoutHelper.GetTextRenderingMode(textPen, textBrush);
            }

            // The bytes are produced before alignment moves x and y, because OpenPath changes only
            // the coordinates.
            byte[] cleanTextBytes = font.EncodeText(s);

            // x and y are shifted in place by the alignment and rotation. Decorations below use
            // the shifted values.
            TextLayoutHelper.ApplyAlignment(s, font, horizontalAlign, verticalAlign, ref x, ref y, rotation);

            ContentOperatorWriter.WriteTextObject(this.contentStream.InternalStream, cleanTextBytes, fontName, font.Size, textRenderingMode, x, y, rotation);

            if (font.Underline || font.Strikethrough)
            {
                double iWidth = font.GetTextWidth("i");
                double mWidth = font.GetTextWidth("m");

                double lineWidth = iWidth == mWidth ? iWidth / 10d : iWidth / 3d;

                // Point text decorations use 0.75 of the computed line width, unlike paragraph
                // text.
                PdfPen blockPen = new PdfPen(textBrush != null ? textBrush.Color : textPen.Color, lineWidth * 0.75d);

                if (font.Underline)
                {
                    double underlineX1 = x;
                    double underlineY1 = y + lineWidth;

                    double underlineX2 = underlineX1 + font.GetTextWidth(s);
                    double underlineY2 = y + lineWidth;

                    ContentOperatorWriter.RotatePoint(x, y, underlineX1, underlineY1, rotation, out underlineX1, out underlineY1);
                    ContentOperatorWriter.RotatePoint(x, y, underlineX2, underlineY2, rotation, out underlineX2, out underlineY2);

                    this.DrawLine(blockPen, underlineX1, underlineY1, underlineX2, underlineY2);
                }

                if (font.Strikethrough)
                {
                    double strikethroughX1 = x;
                    double strikethroughX2 = strikethroughX1 + font.GetTextWidth(s);

                    double strikethroughY1 = y;
                    double strikethroughY2 = y;

                    // A zero StrikethroughOffset selects the default position, half of
                    // ScaledAscent above the baseline, adjusted by the line width. Any other
                    // value is used as the exact offset.
                    if (font.StrikethroughOffset == 0d)
                    {
                        strikethroughY1 = strikethroughY1 - font.ScaledAscent / 2d + lineWidth;
                        strikethroughY2 = strikethroughY2 - font.ScaledAscent / 2d + lineWidth;
                    }
                    else
                    {
                        strikethroughY1 -= font.StrikethroughOffset;
                        strikethroughY2 -= font.StrikethroughOffset;
                    }

                    ContentOperatorWriter.RotatePoint(x, y, strikethroughX1, strikethroughY1, rotation, out strikethroughX1, out strikethroughY1);
                    ContentOperatorWriter.RotatePoint(x, y, strikethroughX2, strikethroughY2, rotation, out strikethroughX2, out strikethroughY2);

                    this.DrawLine(blockPen, strikethroughX1, strikethroughY1, strikethroughX2, strikethroughY2);
                }
            }
        }

        #endregion

        #region FormattedPdfText

        /// <summary>
        /// Draws a <see cref="PdfFormattedContent" />.
        /// </summary>
        /// <param name="formattedContent">
        /// Formatted content instance.
        /// </param>
        /// <param name="x">
        /// X-axis coordinate of formatted content layout rectangle upper-left point.
        /// </param>
        /// <param name="y">
        /// Y-axis coordinate of formatted content layout rectangle upper-left point.
        /// </param>
        public void DrawFormattedContent(PdfFormattedContent formattedContent, double x, double y)
        {
            this.DrawFormattedContent(formattedContent, x, y, 0d);
        }

        /// <summary>
        /// Draws a rotated <see cref="PdfFormattedContent" />.
        /// </summary>
        /// <param name="formattedContent">
        /// Formatted content instance.
        /// </param>
        /// <param name="x">
        /// X-axis coordinate of formatted content layout rectangle upper-left point.
        /// </param>
        /// <param name="y">
        /// Y-axis coordinate of formatted content layout rectangle upper-left point.
        /// </param>
        /// <param name="rotation">
        /// Formatted content rotation angle.
        /// </param>
        public void DrawFormattedContent(PdfFormattedContent formattedContent, double x, double y, double rotation)
        {
            this.DrawFormattedContent(formattedContent, x, y, 0d, 0d, rotation);
        }

        /// <summary>
        /// Draws a <see cref="PdfFormattedContent" />.
        /// </summary>
        /// <param name="formattedContent">
        /// Formatted content instance.
        /// </param>
        /// <param name="x">
        /// X-axis coordinate of formatted content layout rectangle upper-left point.
        /// </param>
        /// <param name="y">
        /// Y-axis coordinate of formatted content layout rectangle upper-left point.
        /// </param>
        /// <param name="width">
        /// Width of formatted content layout rectangle.
        /// </param>
        /// <param name="height">
        /// Height of formatted content layout rectangle.
        /// </param>
        public void DrawFormattedContent(PdfFormattedContent formattedContent, double x, double y, double width, double height)
        {
            this.DrawFormattedContent(formattedContent, x, y, width, height, 0d);
        }

        /// <summary>
        /// Draws a rotated <see cref="PdfFormattedContent" />.
        /// </summary>
        /// <param name="formattedContent">
        /// Formatted content instance.
        /// </param>
        /// <param name="x">
        /// X-axis coordinate of formatted content layout rectangle upper-left point.
        /// </param>
        /// <param name="y">
        /// Y-axis coordinate of formatted content layout rectangle upper-left point.
        /// </param>
        /// <param name="width">
        /// Width of formatted content layout rectangle.
        /// </param>
        /// <param name="height">
        /// Height of formatted content layout rectangle.
        /// </param>
        /// <param name="rotation">
        /// Formatted content rotation angle.
        /// </param>
        public void DrawFormattedContent(PdfFormattedContent formattedContent, double x, double y, double width, double height, double rotation)
        {
            if (formattedContent == null)
            {
                throw new ArgumentNullException("formattedContent");
            }

            // Negative sizes are rejected, but zero width is let through to the layout as is.
            if (width < 0d)
            {
                throw new ArgumentOutOfRangeException("width");
            }

            if (height < 0d)
            {
                throw new ArgumentOutOfRangeException("height");
            }

            // A zero height is replaced by a very large value, so the height limit never cuts
            // lines.
            if (height == 0d)
            {
                height = 9999999d;
            }

            this.DrawFormattedText(formattedContent, x, y, width, height, rotation);
        }

        /// <summary>
        /// Renders formatted content.
        /// </summary>
        private void DrawFormattedText(PdfFormattedContent text, double x, double y, double width, double height, double rotation)
        {
            // Layout is done once for the width. Every later pass walks the same line list, so
            // their y bookkeeping must stay in step.
            WrappedLineCollection txtInfo = text.WrapLines(width);

            double textActualHeight = txtInfo.TotalHeight;

            // Content that lays out to no height emits nothing, including the save and restore
            // pair.
            if (textActualHeight <= 0d)
            {
                return;
            }

            // The first line's offset shifts the whole block so the first baseline lands under the
            // given top.
            double textAdjustmentY = txtInfo[0].Ascent;

            PdfCosDictionary resourceDictionary = this.graphicsContainer.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

            if (resourceDictionary == null)
            {
                resourceDictionary = new PdfCosDictionary();

                this.graphicsContainer.ContentStreamContainer[PdfNames.Resources] = resourceDictionary;
            }

            PdfCosDictionary fonts = resourceDictionary[PdfNames.Font] as PdfCosDictionary;

            if (fonts == null)
            {
                fonts = new PdfCosDictionary();

                resourceDictionary[PdfNames.Font] = fonts;
            }

            // A copy of the current state is pushed together with the save operator. This keeps
            // colors set by the text from leaking into the caller's state. It is popped after the
            // matching restore.
            PdfGraphicsState textState = new PdfGraphicsState(this.graphicsStates.Peek());

            this.graphicsStates.Push(textState);

            ContentOperatorWriter.SaveGraphicsState(this.contentStream.InternalStream);
            
            // The translation is built first and then rotated, so the rotation turns about the
            // given x, y.
            PdfMatrix offset = new PdfMatrix(1d, 0d, 0d, 1d, x, y);

            offset.Rotate(rotation);

            ContentOperatorWriter.ConcatMatrix(this.contentStream.InternalStream, offset.M11, offset.M12, offset.M21, offset.M22, offset.TX, offset.TY);

            ContentOperatorWriter.ConcatMatrix(this.contentStream.InternalStream, 1d, 0d, 0d, 1d, 0d, textAdjustmentY);

            // Only the lines that fit in the height are drawn. All four passes use the same count.
            int lineCount = text.CountFittedLines(height);

            // Paragraph backgrounds are painted first, then block backgrounds, then text, then
            // decorations. This order keeps the text on top of its fills.
            this.DrawTextBoxList(txtInfo, lineCount, width);

            this.DrawBlockBackgrounds(txtInfo, lineCount);

            this.DrawMultiScript(txtInfo, lineCount, text.WrapWidth);

            this.DecorateTextBoxList(txtInfo, lineCount);

            ContentOperatorWriter.RestoreGraphicsState(this.contentStream.InternalStream);

            // The pop must follow the restore operator so the state stack mirrors the stream.
            this.graphicsStates.Pop();
            
            // Links are added after the restore, with the page offset applied here instead of the
            // stream transform.
            this.AddLinkAnnotations(txtInfo, x, y + textAdjustmentY, lineCount, text.WrapWidth);
        }

        /// <summary>
        /// Draws paragraph backgrounds.
        /// </summary>
        private void DrawTextBoxList(WrappedLineCollection textInfo, int lineCount, double width)
        {
            double paragraphY = 0d;
            double lineY = 0d;
            double firstLineHeight = 0d;

            for (int i = 0; i < lineCount; i++)
            {
                if (textInfo[i].IsFirstLine)
                {
                    // Spacing before a paragraph is added on its first line.
                    lineY += textInfo[i].Paragraph.SpacingBefore;

                    // Only the very first line's height is kept. It extends the first paragraph's
                    // background up to that line's top.
                    firstLineHeight = (i == 0) ? textInfo[i].Height : 0d;
                }

                // On a paragraph's last line, the spacing after is added, and the background is
                // filled from the previous paragraph end down to here.
                if (textInfo[i].IsLastLine)
                {
                    lineY += textInfo[i].Paragraph.SpacingAfter;

                    if (textInfo[i].Paragraph.BackgroundColor != null && textInfo[i].Paragraph.BackgroundColor.Color != null)
                    {
                        this.graphicsStates.Peek().ApplyBrush(this.contentStream.InternalStream, textInfo[i].Paragraph.BackgroundColor, this.graphicsContainer);

                        // The height is negative, so the rectangle extends upward from the current
                        // baseline.
                        ContentOperatorWriter.DrawRotatedRectangle(this.contentStream.InternalStream, 0d, lineY - textInfo[i].Paragraph.BackgroundBaselineOffset, width, -(lineY - paragraphY + firstLineHeight), 0d);

                        ContentOperatorWriter.FillPath(this.contentStream.InternalStream);
                    }

                    // The next paragraph's background starts where this one ended.
                    paragraphY = lineY;
                }

                // Line advance is the same in all four passes: a paragraph's last line always uses
                // its own height, and other lines follow the spacing mode.
                if (textInfo[i].IsLastLine)
                {
                    lineY += textInfo[i].Height;
                }
                else
                {
                    switch (textInfo[i].Paragraph.LineSpacingMode)
                    {
                        case PdfFormattedParagraphLineSpacing.Single:
                            lineY += textInfo[i].Height;
                            break;
                        case PdfFormattedParagraphLineSpacing.Exact:
                            lineY += textInfo[i].Paragraph.LineSpacing;
                            break;
                        case PdfFormattedParagraphLineSpacing.Multiple:
                            lineY += textInfo[i].Height * textInfo[i].Paragraph.LineSpacing;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Draws text block backgrounds.
        /// </summary>
        private void DrawBlockBackgrounds(WrappedLineCollection textInfo, int lineCount)
        {
            PdfFormattedTextBlock curBlock = null;

            PdfFormattedBlockCollection blockCollection = null;

            double lineX = 0d;

            double lineY = 0d;

            int index = 0;

            for (int i = 0; i < lineCount; i++)
            {
                blockCollection = textInfo[i].Blocks;

                lineX = textInfo[i].Offset;

                if (textInfo[i].IsFirstLine)
                {
                    lineY += textInfo[i].Paragraph.SpacingBefore;
                }

                index = 0;

                for (; index < blockCollection.Count; index++)
                {
                    curBlock = (PdfFormattedTextBlock)blockCollection[index];

                    // Justified lines use the stretched width, except on a paragraph's last line
                    // and on lines marked by EndsWithLineBreak.
                    double blockAdvanceWidth = (textInfo[i].Paragraph.HorizontalAlign == PdfStringHorizontalAlign.Justified && !textInfo[i].IsLastLine && !textInfo[i].EndsWithLineBreak) ? curBlock.RenderWidth : curBlock.Width;

                    // The larger of the two values is held back from the advance and added after
                    // the superscripts and subscripts. This way they are placed at the end of the
                    // block's main text.
                    double fontDescent = Math.Max(curBlock.SuperscriptWidth, curBlock.SubscriptWidth);

                    blockAdvanceWidth = blockAdvanceWidth - fontDescent;

                    if (curBlock.BackgroundColor != null && curBlock.BackgroundColor.Color != null)
                    {
                        this.graphicsStates.Peek().ApplyBrush(this.contentStream.InternalStream, curBlock.BackgroundColor, this.graphicsContainer);

                        ContentOperatorWriter.DrawRotatedRectangle(this.contentStream.InternalStream, lineX, lineY - curBlock.BackgroundBaselineOffset, blockAdvanceWidth, -textInfo[i].Height, 0d);

                        ContentOperatorWriter.FillPath(this.contentStream.InternalStream);
                    }

                    lineX += blockAdvanceWidth;

                    // Pass 0 handles superscripts and pass 1 handles subscripts, each with its own
                    // vertical shift.
                    for (int k = 0; k < 2; k++)
                    {
                        double deltaY = 0d;

                        List<PdfFormattedTextBlock> superSubBlocks = null;

                        if (k == 0)
                        {
                            superSubBlocks = curBlock.Superscript;

                            deltaY = curBlock.SuperscriptBaseline;
                        }
                        else
                        {
                            superSubBlocks = curBlock.Subscript;

                            deltaY = curBlock.SubscriptBaseline;
                        }

                        // Superscripts and subscripts both start at the same x after the block, so
                        // they stack and do not follow each other.
                        double deltaX = lineX;

                        for (int j = 0; j < superSubBlocks.Count; j++)
                        {
                            PdfFormattedTextBlock superSub = superSubBlocks[j];

                            double superSubAdvanceWidth = superSub.Width;

                            if (superSub.BackgroundColor != null && superSub.BackgroundColor.Color != null)
                            {
                                this.graphicsStates.Peek().ApplyBrush(this.contentStream.InternalStream, superSub.BackgroundColor, this.graphicsContainer);

                                ContentOperatorWriter.DrawRotatedRectangle(this.contentStream.InternalStream, deltaX, -deltaY + lineY, superSubAdvanceWidth, -superSub.Ascent, 0d);

                                ContentOperatorWriter.FillPath(this.contentStream.InternalStream);
                            }

                            deltaX = deltaX + superSubAdvanceWidth;
                        }
                    }

                    lineX += fontDescent;
                }

                if (textInfo[i].IsLastLine)
                {
                    lineY += textInfo[i].Height;
                }
                else
                {
                    switch (textInfo[i].Paragraph.LineSpacingMode)
                    {
                        case PdfFormattedParagraphLineSpacing.Single:
                            lineY += textInfo[i].Height;
                            break;
                        case PdfFormattedParagraphLineSpacing.Exact:
                            lineY += textInfo[i].Paragraph.LineSpacing;
                            break;
                        case PdfFormattedParagraphLineSpacing.Multiple:
                            lineY += textInfo[i].Height * textInfo[i].Paragraph.LineSpacing;
                            break;
                    }
                }

                if (textInfo[i].IsLastLine)
                {
                    lineY += textInfo[i].Paragraph.SpacingAfter;
                }
            }
        }

        /// <summary>
        /// Draws text lines
        /// </summary>
        private void DrawMultiScript(WrappedLineCollection textInfo, int lineCount, double tabPosition)
        {
            PdfFormattedTextBlock currentBlock = null;

            string name = "";

            PdfFormattedBlockCollection blockCollection = null;

            double currentX = 0d;

            int i = 0;

            int textRenderingMode = 2;

            // One text object covers all lines. Every move below is relative to the current line
            // start, since the text-positioning operator measures from the line start and not from
            // the end of shown text.
            ContentOperatorWriter.BeginText(this.contentStream.InternalStream, 2, 0d, 0d, 0d);

            for (int j = 0; j < lineCount; j++)
            {
                if (textInfo[j].IsFirstLine)
                {
                    // The space before a paragraph is applied as a downward move.
                    ContentOperatorWriter.MoveTextPosition(this.contentStream.InternalStream, 0d, -textInfo[j].Paragraph.SpacingBefore);
                }

                blockCollection = textInfo[j].Blocks;

                currentX = textInfo[j].Offset;

                if (currentX != 0d)
                {
                    ContentOperatorWriter.MoveTextPosition(this.contentStream.InternalStream, currentX, 0d);
                }

                i = 0;

                for (; i < blockCollection.Count; i++)
                {
                    currentBlock = (PdfFormattedTextBlock)blockCollection[i];

                    name = currentBlock.Text;

                    // Trailing spaces are dropped only from the last block of a line, so they do
                    // not count toward its width.
                    if (i == blockCollection.Count - 1)
                    {
                        name = name.TrimEnd(' ');
                    }

                    if (currentBlock.TextColor != null && currentBlock.TextColor.Color != null)
                    {
                        this.graphicsStates.Peek().ApplyBrush(this.contentStream.InternalStream, currentBlock.TextColor, this.graphicsContainer);
                    }

                    textRenderingMode = (int)currentBlock.Font.TextRenderingMode;

                    if (textRenderingMode == -1)
                    {
                        textRenderingMode = TextLayoutHelper.GetTextRenderingMode(null, currentBlock.TextColor);
                    }

                    // The rendering mode is set per block because blocks may use different fonts
                    // and colors.
                    ContentOperatorWriter.SetTextRenderingMode(this.contentStream.InternalStream, textRenderingMode);

                    string fontName = this.graphicsContainer.RegisterFont(currentBlock.Font);

                    PdfTrueTypeFont ttfUnicodeFont = currentBlock.Font as PdfTrueTypeFont;

                    if (ttfUnicodeFont != null)
                    {
                        PdfCosNullPlaceholder fontPrivateData = currentBlock.Font.FontDictionary["/XFPDF:P"] as PdfCosNullPlaceholder;

                        if (fontPrivateData != null)
                        {
                            ttfUnicodeFont.FontFile = fontPrivateData.InnerObject as FontProgram;
                        }

                        ttfUnicodeFont.RecordUsedText(name);
                    }

                    ContentOperatorWriter.SetFont(this.contentStream.InternalStream, fontName, currentBlock.Font.Size);

                    byte[] cleanTextBytes = null;

                    double blockAdvanceWidth = 0d;

                    double fontDescent = Math.Max(currentBlock.SubscriptWidth, currentBlock.SuperscriptWidth);

                    if (textInfo[j].Paragraph.HorizontalAlign == PdfStringHorizontalAlign.Justified && !textInfo[j].IsLastLine && !textInfo[j].EndsWithLineBreak)
                    {
                        blockAdvanceWidth = currentBlock.RenderWidth;

                        cleanTextBytes = currentBlock.Font.EncodeTextToWidth(name, blockAdvanceWidth);
                    }
                    else
                    {
                        blockAdvanceWidth = currentBlock.Width;

                        cleanTextBytes = currentBlock.Font.EncodeText(name);
                    }

                    blockAdvanceWidth = blockAdvanceWidth - fontDescent;

                    // A tab block is pushed to the tab position. For example, with tab position
                    // 100, current x 30 and advance 20, delta is 50.
                    FormattedTabBlock blockTabulation = currentBlock as FormattedTabBlock;

                    if (blockTabulation != null)
                    {
                        double delta = tabPosition - currentX - blockAdvanceWidth;

                        if (blockTabulation.LeaderCharacter != 0)
                        {
                            double leaderBlockAdvance = currentBlock.Font.GetTextWidth(blockTabulation.LeaderCharacter.ToString());

                            // With a leader character, the gap is filled by whole repetitions. For
                            // example, delta 50 and a leader 4 wide give 12 repetitions, with the
                            // leftover 2 moved first so the leaders end flush at the tab.
                            int leaderRepetitions = (int)(delta / leaderBlockAdvance);

                            if (leaderRepetitions > 0)
                            {
                                ContentOperatorWriter.MoveTextPosition(this.contentStream.InternalStream, delta - (leaderRepetitions * leaderBlockAdvance), 0d);

                                string leaderText = "".PadLeft(leaderRepetitions, blockTabulation.LeaderCharacter);

                                byte[] cleanLeaderTextBytes = blockTabulation.Font.EncodeText(leaderText);

                                ContentOperatorWriter.ShowTextArray(this.contentStream.InternalStream, cleanLeaderTextBytes);

                                // After the leader is shown, the line-start move must still cover
                                // its width, because showing text does not move the line start.
                                delta = leaderRepetitions * leaderBlockAdvance;
                            }
                        }

                        ContentOperatorWriter.MoveTextPosition(this.contentStream.InternalStream, delta, 0d);

                        // currentX is set to the tab position less the advance, so adding the
                        // advance below lands exactly on the tab position.
                        currentX = tabPosition - blockAdvanceWidth;
                    }

                    ContentOperatorWriter.ShowTextArray(this.contentStream.InternalStream, cleanTextBytes);

                    // Each shown run is followed by a move of its own advance, because the next
                    // move is measured from the line start.
                    ContentOperatorWriter.MoveTextPosition(this.contentStream.InternalStream, blockAdvanceWidth, 0d);

                    this.DrawSuperscriptSubscript(currentBlock);

                    ContentOperatorWriter.MoveTextPosition(this.contentStream.InternalStream, fontDescent, 0d);

                    currentX = currentX + blockAdvanceWidth + fontDescent;
                }
                
                // No line-advance move is emitted after the last laid-out line, as this test uses
                // the full line list.
                if (j < textInfo.Count - 1)
                {
                    if (textInfo[j].IsLastLine)
                    {
                        ContentOperatorWriter.MoveTextPosition(this.contentStream.InternalStream, 0d, -textInfo[j].Paragraph.SpacingAfter);
                        
                        // Moving by -currentX returns to the left edge, and the next line's height
                        // sets the step down.
                        ContentOperatorWriter.MoveTextPosition(this.contentStream.InternalStream, -currentX, -textInfo[j + 1].Height);
                    }
                    else
                    {
                        switch (textInfo[j + 1].Paragraph.LineSpacingMode)
                        {
                            case PdfFormattedParagraphLineSpacing.Single:
                                ContentOperatorWriter.MoveTextPosition(this.contentStream.InternalStream, -currentX, -textInfo[j + 1].Height);
                                break;
                            case PdfFormattedParagraphLineSpacing.Exact:
                                ContentOperatorWriter.MoveTextPosition(this.contentStream.InternalStream, -currentX, -textInfo[j + 1].Paragraph.LineSpacing);
                                break;
                            case PdfFormattedParagraphLineSpacing.Multiple:
                                ContentOperatorWriter.MoveTextPosition(this.contentStream.InternalStream, -currentX, -textInfo[j + 1].Height * textInfo[j + 1].Paragraph.LineSpacing);
                                break;
                        }
                    }
                }
            }

            ContentOperatorWriter.EndText(this.contentStream.InternalStream);
        }

        /// <summary>
        /// Renders superscript and subscript text parts
        /// </summary>
        private void DrawSuperscriptSubscript(PdfFormattedTextBlock block)
        {
            PdfFormattedTextBlock superSub = null;

            int textRenderingMode = 0;

            double deltaX = 0d;

            double deltaY = 0d;

            for (int k = 0; k < 2; k++)
            {
                List<PdfFormattedTextBlock> superSubBlocks = null;

                if (k == 0)
                {
                    superSubBlocks = block.Superscript;

                    deltaY = block.SuperscriptBaseline;
                }
                else
                {
                    superSubBlocks = block.Subscript;

                    deltaY = block.SubscriptBaseline;
                }

                deltaX = 0d;

                // Each pass moves up or down to its script baseline and is undone by the opposite
                // move at the end. The caller's position is therefore unchanged after both passes.
                ContentOperatorWriter.MoveTextPosition(this.contentStream.InternalStream, deltaX, deltaY);

                for (int i = 0; i < superSubBlocks.Count; i++)
                {
                    superSub = superSubBlocks[i];

                    if (superSub.TextColor != null && superSub.TextColor.Color != null)
                    {
                        this.graphicsStates.Peek().ApplyBrush(this.contentStream.InternalStream, superSub.TextColor, this.graphicsContainer);
                    }

                    textRenderingMode = (int)superSub.Font.TextRenderingMode;

                    if (textRenderingMode == -1)
                    {
                        textRenderingMode = TextLayoutHelper.GetTextRenderingMode(null, superSub.TextColor);
                    }

                    ContentOperatorWriter.SetTextRenderingMode(this.contentStream.InternalStream, textRenderingMode);

                    string fontName = this.graphicsContainer.RegisterFont(superSub.Font);

                    PdfTrueTypeFont ttfUnicodeFont = superSub.Font as PdfTrueTypeFont;

                    if (ttfUnicodeFont != null)
                    {
                        PdfCosNullPlaceholder fontPrivateData = superSub.Font.FontDictionary["/XFPDF:P"] as PdfCosNullPlaceholder;

                        if (fontPrivateData != null)
                        {
                            ttfUnicodeFont.FontFile = fontPrivateData.InnerObject as FontProgram;
                        }

                        ttfUnicodeFont.RecordUsedText(superSub.Text);
                    }

                    ContentOperatorWriter.SetFont(this.contentStream.InternalStream, fontName, superSub.Font.Size);

                    byte[] cleanTextBytes = null;

                    double blockAdvanceWidth = 0d;

                    double fontDescent = Math.Max(superSub.SubscriptWidth, superSub.SuperscriptWidth);

                    blockAdvanceWidth = superSub.Width;

                    cleanTextBytes = superSub.Font.EncodeText(superSub.Text);

                    blockAdvanceWidth = blockAdvanceWidth - fontDescent;

                    ContentOperatorWriter.ShowTextArray(this.contentStream.InternalStream, cleanTextBytes);

                    ContentOperatorWriter.MoveTextPosition(this.contentStream.InternalStream, blockAdvanceWidth, 0d);

                    // deltaX sums the full widths so the undo move returns exactly to where the
                    // pass began.
                    deltaX = deltaX + blockAdvanceWidth + fontDescent;
                }

                ContentOperatorWriter.MoveTextPosition(this.contentStream.InternalStream, -deltaX, -deltaY);
            }
        }

        /// <summary>
        /// Draws underlines and strikeoffs.
        /// </summary>
        private void DecorateTextBoxList(WrappedLineCollection textInfo, int lineCount)
        {
            PdfFormattedTextBlock curBlock = null;

            PdfFormattedBlockCollection blockCollection = null;

            double lineX = 0d;

            double lineY = 0d;

            int index = 0;

            for (int i = 0; i < lineCount; i++)
            {
                blockCollection = textInfo[i].Blocks;

                lineX = textInfo[i].Offset;

                if (textInfo[i].IsFirstLine)
                {
                    lineY += textInfo[i].Paragraph.SpacingBefore;
                }

                index = 0;

                for (; index < blockCollection.Count; index++)
                {
                    curBlock = (PdfFormattedTextBlock)blockCollection[index];

                    double blockAdvanceWidth = (textInfo[i].Paragraph.HorizontalAlign == PdfStringHorizontalAlign.Justified && !textInfo[i].IsLastLine && !textInfo[i].EndsWithLineBreak) ? curBlock.RenderWidth : curBlock.Width;

                    double fontDescent = Math.Max(curBlock.SuperscriptWidth, curBlock.SubscriptWidth);

                    blockAdvanceWidth = blockAdvanceWidth - fontDescent;

                    if (curBlock.TextColor != null && curBlock.TextColor.Color != null)
                    {
                        if (curBlock.Font.Underline || curBlock.Font.Strikethrough)
                        {
                            double iWidth = curBlock.Font.GetTextWidth("i");
                            double mWidth = curBlock.Font.GetTextWidth("m");

                            double lineWidth = iWidth == mWidth ? iWidth / 10d : iWidth / 3d;

                            // One pen is emitted per decorated block. Underline and strikethrough
                            // share a single stroke operator.
                            PdfPen pen = new PdfPen(curBlock.TextColor.Color, lineWidth * 0.75d);

                            this.graphicsStates.Peek().ApplyPen(this.contentStream.InternalStream, pen, this.graphicsContainer);

                            if (curBlock.Font.Underline)
                            {
                                // The underline is placed 1.5 line widths below the baseline.
                                ContentOperatorWriter.MoveTo(this.contentStream.InternalStream, lineX, lineY + lineWidth * 1.5d);
                                ContentOperatorWriter.LineTo(this.contentStream.InternalStream, lineX + blockAdvanceWidth, lineY + lineWidth * 1.5d);
                            }

                            if (curBlock.Font.Strikethrough)
                            {
                                // A zero StrikethroughOffset means half of ScaledAscent is used.
                                double y = curBlock.Font.StrikethroughOffset == 0d ? curBlock.Font.ScaledAscent / 2d : curBlock.Font.StrikethroughOffset;

                                ContentOperatorWriter.MoveTo(this.contentStream.InternalStream, lineX, lineY - y);
                                ContentOperatorWriter.LineTo(this.contentStream.InternalStream, lineX + blockAdvanceWidth, lineY - y);
                            }

                            ContentOperatorWriter.StrokePath(this.contentStream.InternalStream);
                        }
                    }

                    lineX += blockAdvanceWidth;

                    for (int k = 0; k < 2; k++)
                    {
                        double deltaY = 0d;

                        List<PdfFormattedTextBlock> superSubBlocks = null;

                        if (k == 0)
                        {
                            superSubBlocks = curBlock.Superscript;

                            deltaY = curBlock.SuperscriptBaseline;
                        }
                        else
                        {
                            superSubBlocks = curBlock.Subscript;

                            deltaY = curBlock.SubscriptBaseline;
                        }

                        double deltaX = lineX;

                        for (int j = 0; j < superSubBlocks.Count; j++)
                        {
                            PdfFormattedTextBlock superSub = superSubBlocks[j];

                            double blockAdvanceWidth1 = superSub.Width;

                            if (superSub.TextColor != null && superSub.TextColor.Color != null)
                            {
                                if (superSub.Font.Underline || superSub.Font.Strikethrough)
                                {
                                    double iWidth = superSub.Font.GetTextWidth("i");
                                    double mWidth = superSub.Font.GetTextWidth("m");

                                    double lineWidth = iWidth == mWidth ? iWidth / 10d : iWidth / 3d;

                                    PdfPen pen = new PdfPen(superSub.TextColor.Color, lineWidth * 0.75d);

                                    this.graphicsStates.Peek().ApplyPen(this.contentStream.InternalStream, pen, this.graphicsContainer);

                                    if (superSub.Font.Underline)
                                    {
                                        ContentOperatorWriter.MoveTo(this.contentStream.InternalStream, deltaX, -deltaY + lineY + lineWidth * 1.5d);
                                        ContentOperatorWriter.LineTo(this.contentStream.InternalStream, deltaX + blockAdvanceWidth1, -deltaY + lineY + lineWidth * 1.5d);
                                    }

                                    if (superSub.Font.Strikethrough)
                                    {
                                        // Superscript and subscript strikethroughs always use half
                                        // of ScaledAscent, even when StrikethroughOffset is set.
                                        ContentOperatorWriter.MoveTo(this.contentStream.InternalStream, deltaX, -deltaY + lineY - superSub.Font.ScaledAscent / 2d);
                                        ContentOperatorWriter.LineTo(this.contentStream.InternalStream, deltaX + blockAdvanceWidth1, -deltaY + lineY - superSub.Font.ScaledAscent / 2d);
                                    }

                                    ContentOperatorWriter.StrokePath(this.contentStream.InternalStream);
                                }
                            }

                            deltaX = deltaX + blockAdvanceWidth1;
                        }
                    }

                    lineX += fontDescent;
                }
                
                if (textInfo[i].IsLastLine)
                {
                    lineY += textInfo[i].Height;
                }
                else
                {
                    switch (textInfo[i].Paragraph.LineSpacingMode)
                    {
                        case PdfFormattedParagraphLineSpacing.Single:
                            lineY += textInfo[i].Height;
                            break;
                        case PdfFormattedParagraphLineSpacing.Exact:
                            lineY += textInfo[i].Paragraph.LineSpacing;
                            break;
                        case PdfFormattedParagraphLineSpacing.Multiple:
                            lineY += textInfo[i].Height * textInfo[i].Paragraph.LineSpacing;
                            break;
                    }
                }
                
                if (textInfo[i].IsLastLine)
                {
                    lineY += textInfo[i].Paragraph.SpacingAfter;
                }
            }
        }

        /// <summary>
        /// Adds link annotations for text blocks that have actions.
        /// </summary>
        private void AddLinkAnnotations(WrappedLineCollection textInfo, double x, double y, int lineCount, double tabPosition)
        {
            PdfFormattedTextBlock textBlock = null;

            PdfFormattedBlockCollection blockCollection = null;

            double lineX = 0d;

            double lineY = 0d;

            int index = 0;

            for (int i = 0; i < lineCount; i++)
            {
                blockCollection = textInfo[i].Blocks;

                lineX = textInfo[i].Offset;

                if (textInfo[i].IsFirstLine)
                {
                    lineY += textInfo[i].Paragraph.SpacingBefore;
                }

                index = 0;

                for (; index < blockCollection.Count; index++)
                {
                    textBlock = (PdfFormattedTextBlock)blockCollection[index];

                    double blockAdvanceWidth = (textInfo[i].Paragraph.HorizontalAlign == PdfStringHorizontalAlign.Justified && !textInfo[i].IsLastLine && !textInfo[i].EndsWithLineBreak) ? textBlock.RenderWidth : textBlock.Width;

                    double fontDescent = Math.Max(textBlock.SuperscriptWidth, textBlock.SubscriptWidth);

                    blockAdvanceWidth = blockAdvanceWidth - fontDescent;

                    // Only blocks with an action produce a link, and only when drawing on a page.
                    // Other containers get no annotations.
                    if (textBlock.Action != null)
                    {
                        FormattedTabBlock blockTabulation = textBlock as FormattedTabBlock;

                        if (blockTabulation != null)
                        {
                            // A linked tab block covers the whole span up to the tab position.
                            blockAdvanceWidth = tabPosition - lineX;
                        }

                        PdfPage page = this.graphicsContainer as PdfPage;

                        if (page != null)
                        {
                            PdfLinkAnnotation annotation = new PdfLinkAnnotation();

                            // The annotation is added to the page before its properties are set.
                            page.Annotations.Add(annotation);

                            annotation.BorderWidth = 0d;
                            annotation.BorderColor = null;

                            annotation.Action = textBlock.Action;
                            annotation.HighlightStyle = PdfLinkAnnotationHighlightStyle.None;

                            // The rectangle spans one line height upward from the baseline.
                            annotation.VisualRectangle = new PdfVisualRectangle(x + lineX, y + lineY - textInfo[i].Height, blockAdvanceWidth, textInfo[i].Height);
                        }
                    }

                    lineX += blockAdvanceWidth;

                    for (int j = 0; j < 2; j++)
                    {
                        double deltaY = 0d;

                        List<PdfFormattedTextBlock> superSubBlocks = null;

                        if (j == 0)
                        {
                            superSubBlocks = textBlock.Superscript;

                            deltaY = textBlock.SuperscriptBaseline;
                        }
                        else
                        {
                            superSubBlocks = textBlock.Subscript;

                            deltaY = textBlock.SubscriptBaseline;
                        }

                        double deltaX = lineX;

                        for (int k = 0; k < superSubBlocks.Count; k++)
                        {
                            PdfFormattedTextBlock superSub = superSubBlocks[k];

                            double superSubAdvanceWidth = superSub.Width;

                            if (superSub.Action != null)
                            {
                                PdfPage page = this.graphicsContainer as PdfPage;

                                if (page != null)
                                {
                                    PdfLinkAnnotation annotation = new PdfLinkAnnotation();

                                    page.Annotations.Add(annotation);

                                    annotation.BorderWidth = 0d;
                                    annotation.BorderColor = null;

                                    annotation.Action = superSub.Action;
                                    annotation.HighlightStyle = PdfLinkAnnotationHighlightStyle.None;

                                    // The superscript or subscript link is shifted by the script
                                    // offset, with the block's own height.
                                    annotation.VisualRectangle = new PdfVisualRectangle(x + deltaX, -deltaY + y + lineY - superSub.Ascent, superSubAdvanceWidth, superSub.Ascent);
                                }
                            }

                            deltaX = deltaX + superSubAdvanceWidth;
                        }
                    }

                    lineX += fontDescent;
                }
                
                if (textInfo[i].IsLastLine)
                {
                    lineY += textInfo[i].Height;
                }
                else
                {
                    switch (textInfo[i].Paragraph.LineSpacingMode)
                    {
                        case PdfFormattedParagraphLineSpacing.Single:
                            lineY += textInfo[i].Height;
                            break;
                        case PdfFormattedParagraphLineSpacing.Exact:
                            lineY += textInfo[i].Paragraph.LineSpacing;
                            break;
                        case PdfFormattedParagraphLineSpacing.Multiple:
                            lineY += textInfo[i].Height * textInfo[i].Paragraph.LineSpacing;
                            break;
                    }
                }
                
                if (textInfo[i].IsLastLine)
                {
                    lineY += textInfo[i].Paragraph.SpacingAfter;
                }
            }
        }

        #endregion

        #region Shading methods

        /// <summary>
        /// Draws shading.
        /// </summary>
        /// <param name="shading">
        /// A <see cref="PdfShading" /> to draw.
        /// </param>
        public void DrawShading(PdfShading shading)
        {
            if (shading == null)
            {
                throw new ArgumentNullException("shading", "shading cannot be null.");
            }

            string elementName = this.graphicsContainer.RegisterShading(shading);

            ContentOperatorWriter.PaintShading(this.contentStream.InternalStream, elementName);
        }

        #endregion

        #region Clip methods

        /// <summary>
        /// Sets the current clipping region to that formed by pathData using a non-zero winding fill mode.
        /// </summary>
        /// <param name="path">
        /// The clipping path.
        /// </param>
        public void SetClip(PdfPath path)
        {
            this.SetClip(path, PdfFillMode.NonZeroWinding);
        }

        /// <summary>
        /// Sets the current clipping region to that formed by pathData using a specified fill mode.
        /// </summary>
        /// <param name="path">
        /// The clipping path.
        /// </param>
        /// <param name="fillMode">
        /// Specified fill mode - <see cref="PdfFillMode.NonZeroWinding"/> or <see cref="PdfFillMode.EvenOdd"/>.
        /// </param>
        public void SetClip(PdfPath path, PdfFillMode fillMode)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path", "path cannot be null.");
            }

            // The path is written first and the clip operator follows. Which operator is used
            // depends on the fill mode.
            path.InternalStream.WriteTo(this.contentStream.InternalStream);

            if (fillMode == PdfFillMode.NonZeroWinding)
            {
                ContentOperatorWriter.ClipNonZero(this.contentStream.InternalStream);
            }
            else
            {
                ContentOperatorWriter.ClipEvenOdd(this.contentStream.InternalStream);
            }
        }

        #endregion

        #region State methods

        #region Saving and restoring graphics state

        /// <summary>
        /// Saves the current graphics state on to the graphics state stack. 
        /// </summary>
        public void SaveGraphicsState()
        {
            // The pushed state is a copy, so changes after the save do not alter the saved one.
            PdfGraphicsState newState = new PdfGraphicsState(this.graphicsStates.Peek());

            this.graphicsStates.Push(newState);

            ContentOperatorWriter.SaveGraphicsState(this.contentStream.InternalStream);
        }

        /// <summary>
        /// Restores the graphics state to the state after the most recent call to Save it.
        /// </summary>
        public void RestoreGraphicsState()
        {
            // The bottom state is never popped. A restore without a matching save throws and
            // writes nothing.
            if (this.graphicsStates.Count == 1)
            {
                throw new InvalidOperationException("Invalid graphics state restore.");
            }

            // The restore operator is written before the pop so stream and stack stay paired.
            ContentOperatorWriter.RestoreGraphicsState(this.contentStream.InternalStream);

            this.graphicsStates.Pop();
        }

        #endregion

        #endregion

        #region Content methods

        /// <summary>
        /// Flush graphics container contents stream.
        /// </summary>
        public void CompressAndClose()
        {
            // The filter name is set and the buffered content is replaced by its compressed form.
            // The stream dictionary then describes the new bytes.
            this.contentStream[PdfNames.Filter] = PdfNames.FlateDecode;

            this.contentStream.InternalStream = StreamFilters.FlateEncode(this.contentStream.InternalStream);
        }

        #endregion

        #region Extended graphics state

        /// <summary>
        /// Sets the graphic state parameter dictionary.
        /// </summary>
        /// <param name="extendedGraphicState">
        /// The <see cref="PdfExtendedGraphicState"/> to be used by graphics state parameter dictionary.
        /// </param>
        public void SetExtendedGraphicState(PdfExtendedGraphicState extendedGraphicState)
        {
            string subResName = this.graphicsContainer.RegisterExtGState(extendedGraphicState);

            ContentOperatorWriter.SetGraphicsState(this.contentStream.InternalStream, subResName);
        }

        #endregion

        #region Transform methods

        /// <summary>
        /// Concatenates specified transformation matrix with the current transformation matrix.
        /// </summary>
        /// <param name="m11">
        /// The element in the first row, first the column of the transformation matrix.
        /// </param>
        /// <param name="m12">
        /// The element in the first row, second the column of the transformation matrix.
        /// </param>
        /// <param name="m21">
        /// The element in the second row, first the column of the transformation matrix.
        /// </param>
        /// <param name="m22">
        /// The element in the second row, second the column of the transformation matrix.
        /// </param>
        /// <param name="tx">
        /// The element in the third row, first the column of the transformation matrix.
        /// </param>
        /// <param name="ty">
        /// The element in the third row, second the column of the transformation matrix.
        /// </param>
        public void MultiplyTransform(double m11, double m12, double m21, double m22, double tx, double ty)
        {
            ContentOperatorWriter.ConcatMatrix(this.contentStream.InternalStream, m11, m12, m21, m22, tx, ty);
        }

        /// <summary>
        /// Changes the origin of the coordinate system by prepending the specified translation to the transformation matrix.
        /// </summary>
        /// <param name="tx">
        /// The value of translation on x-axis.
        /// </param>
        /// <param name="ty">
        /// The value of translation on y-axis.
        /// </param>
        public void TranslateTransform(double tx, double ty)
        {
            this.MultiplyTransform(1d, 0d, 0d, 1d, tx, ty);
        }

        /// <summary>
        /// Scales the transformation matrix by prepending the specified scale vector.
        /// </summary>
        /// <param name="sx">
        /// The scale value of x-axis.
        /// </param>
        /// <param name="sy">
        /// The scale value of y-axis.
        /// </param>
        public void ScaleTransform(double sx, double sy)
        {
            this.MultiplyTransform(sx, 0d, 0d, sy, 0d, 0d);
        }

        /// <summary>
        /// Rotates the transformation matrix clockwise by the value of the given angle.
        /// </summary>
        /// <param name="rotate">
        /// The rotation value in degrees.
        /// </param>
        public void RotateTransform(double rotate)
        {
            // The angle is negated to turn clockwise, and the values are rounded to float
            // precision.
            float sin = (float)Math.Sin(-rotate * Math.PI / 180d);
            float cos = (float)Math.Cos(-rotate * Math.PI / 180d);

            this.MultiplyTransform(cos, sin, -sin, cos, 0d, 0d);
        }

        #endregion

        #region Barcode methods

        /// <summary>
        /// Draws a barcode at specified location.
        /// </summary>
        /// <param name="barcode">
        /// The barcode to draw.
        /// </param>
        /// <param name="x">
        /// X-axis coordinate of the upper-left corner of the barcode.
        /// </param>
        /// <param name="y">
        /// Y-axis coordinate of the upper-left corner of the barcode.
        /// </param>
        public void DrawBarcode(PdfBarcode barcode, double x, double y)
        {
            // Position and target graphics are handed to the barcode, which then draws itself
            // through this object.
            barcode.Left = x;
            barcode.Top = y;
            barcode.Graphics = this;
            barcode.Render();
        }

        #endregion

        #region Form XObject methods

        /// <summary>
        /// Draws a form XObject.
        /// </summary>
        /// <param name="formXObject">
        /// The form XObject to draw.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the form XObject bounding rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the form XObject bounding rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that form XObject will be extended to.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle to form XObject will be extended.
        /// </param>
        public void DrawFormXObject(PdfFormXObject formXObject, double x, double y, double width, double height)
        {
            this.DrawFormXObject(formXObject, x, y, width, height, 0d, PdfFlipDirection.NoFlip);
        }

        /// <summary>
        /// Draws a form XObject.
        /// </summary>
        /// <param name="formXObject">
        /// The form XObject to draw.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the form XObject bounding rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the form XObject bounding rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that form XObject will be extended to.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle to form XObject will be extended.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the form XObject.
        /// </param>
        public void DrawFormXObject(PdfFormXObject formXObject, double x, double y, double width, double height, double rotation)
        {
            this.DrawFormXObject(formXObject, x, y, width, height, rotation, PdfFlipDirection.NoFlip);
        }

        /// <summary>
        /// Draws a form XObject.
        /// </summary>
        /// <param name="formXObject">
        /// The form XObject to draw.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the form XObject bounding rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the form XObject bounding rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that form XObject will be extended to.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle to form XObject will be extended.
        /// </param>
        /// <param name="flipDirection">
        /// Specifies what direction of form XObject is flipped.
        /// </param>
        public void DrawFormXObject(PdfFormXObject formXObject, double x, double y, double width, double height, PdfFlipDirection flipDirection)
        {
            this.DrawFormXObject(formXObject, x, y, width, height, 0d, flipDirection);
        }

        /// <summary>
        /// Draws a form XObject.
        /// </summary>
        /// <param name="formXObject">
        /// The form XObject to draw.
        /// </param>
        /// <param name="x">
        /// The X-axis coordinate of the upper-left corner of the form XObject bounding rectangle.
        /// </param>
        /// <param name="y">
        /// The Y-axis coordinate of the upper-left corner of the form XObject bounding rectangle.
        /// </param>
        /// <param name="width">
        /// The width of the rectangle that form XObject will be extended to.
        /// </param>
        /// <param name="height">
        /// The height of the rectangle to form XObject will be extended.
        /// </param>
        /// <param name="rotation">
        /// The rotation angle (in degrees) of the form XObject.
        /// </param>
        /// <param name="flipDirection">
        /// Specifies what direction of form XObject is flipped.
        /// </param>
        public void DrawFormXObject(PdfFormXObject formXObject, double x, double y, double width, double height, double rotation, PdfFlipDirection flipDirection)
        {
            if (formXObject == null)
            {
                throw new ArgumentNullException("formXObject", "formXObject cannot be null");
            }

            // A zero size would divide into a zero scale, so both sizes must be non-zero. Negative
            // values pass through.
            if (width == 0d)
            {
                throw new ArgumentOutOfRangeException("width", "Form XObject width cannot be zero");
            }

            if (height == 0d)
            {
                throw new ArgumentOutOfRangeException("height", "Form XObject height cannot be zero");
            }

            PdfSvgDrawing svgDrawing = formXObject as PdfSvgDrawing;

            if (svgDrawing != null)
            {
                // An SVG drawing is rendered into its form content once, on first use.
                if (!svgDrawing.IsRendered)
                {
                    svgDrawing.RenderSvgDrawing();
                }
            }

            string graphics = this.graphicsContainer.RegisterXObject(formXObject.ContentStreamContainer);

            int vflip = (flipDirection & PdfFlipDirection.VerticalFlip) == PdfFlipDirection.VerticalFlip ? -1 : 1;
            int hflip = (flipDirection & PdfFlipDirection.HorizontalFlip) == PdfFlipDirection.HorizontalFlip ? -1 : 1;

            // The scale is target size over the form's own size. For example, a 100 wide form
            // drawn at 50 gives 0.5.
            ContentOperatorWriter.DrawXObject(this.contentStream.InternalStream, graphics, x, y, width, height, rotation, width / formXObject.Width, height / formXObject.Height, vflip, hflip);
        }

        #endregion

        #region Marked content methods

        /// <summary>
        /// Begins a marked-content sequence.
        /// </summary>
        /// <param name="tag">
        /// Marked content tag.
        /// </param>
        public void BeginMarkedContent(string tag)
        {
            ContentOperatorWriter.BeginMarkedContent(this.contentStream.InternalStream, tag);
        }

        /// <summary>
        /// Begins a marked-content sequence with inline dictionary property list.
        /// </summary>
        /// <param name="tag">
        /// Marked content tag.
        /// </param>
        /// <param name="inlineDictionary">
        /// Marked content inline dictionary.
        /// </param>
        public void BeginMarkedContent(string tag, PdfCosDictionary inlineDictionary)
        {
            ContentOperatorWriter.BeginMarkedContent(this.contentStream.InternalStream, tag, inlineDictionary);
        }

        /// <summary>
        /// Ends a marked-content sequence.
        /// </summary>
        public void EndMarkedContent()
        {
            ContentOperatorWriter.EndMarkedContent(this.contentStream.InternalStream);
        }

        #endregion

        #endregion

        #region Protected instance members

        /// <summary>
        /// Clears the graphics contents stream and resets the graphics state stack.
        /// </summary>
        internal virtual void ClearContent()
        {
            // The filter entry is removed, since the emptied buffer is no longer compressed.
            this.contentStream[PdfNames.Filter] = (PdfCosObject)null;

            if (this.contentStream.InternalStream != null)
            {
                this.contentStream.InternalStream.SetLength(0L);
            }
            else
            {
                this.contentStream.InternalStream = new PdfBlockStream();
            }

            // The state stack is reset to a single fresh state, so restores again need matching
            // saves.
            this.graphicsStates.Clear();

            this.graphicsStates.Push(new PdfGraphicsState());
        }

        #endregion

        #region Private instance fields

        private Stack<PdfGraphicsState> graphicsStates;

        #endregion

        #region Protected instance fields

        /// <summary>
        /// Contains graphics contents stream.
        /// </summary>
        protected PdfContentStreamContainer graphicsContainer;

        /// <summary>
        /// Graphics contents stream.
        /// </summary>
        private PdfCosStream contentStream;

        #endregion

        /// <summary>
        /// Starts a new, empty drawing context for the container; nothing by default.
        /// </summary>
        internal virtual void CreateNewDrawingContext()
        {
        }

        #region Internal instance properties

        /// <summary>
        /// Gets a <see cref="PdfContentStreamContainer"/> that contains graphics.
        /// </summary>
        internal PdfContentStreamContainer Container
        {
            get
            {
                return this.graphicsContainer;
            }
        }

        /// <summary>
        /// Gets or sets an internal graphics stream.
        /// </summary>
        internal PdfCosStream ContentStream
        {
            get
            {
                return this.contentStream;
            }

            set
            {
                this.contentStream = value;
            }
        }

        /// <summary>
        /// Gets a current graphics state.
        /// </summary>
        internal PdfGraphicsState CurrentState
        {
            get
            {
                return this.graphicsStates.Peek();
            }
        }

        #endregion
    }
}
