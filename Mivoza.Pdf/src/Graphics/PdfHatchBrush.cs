/*
 * Builds a hatch brush: a pattern brush whose colored tiling pattern cell is redrawn with lines or
 * shapes for the selected style. The cell size is set at construction (20 by 20 by default), and
 * Width and Height have getters alone, which read it back from the pattern. Changing the style,
 * the hatch pen or the background brush calls UpdatePattern. UpdatePattern clears the cell, draws
 * the optional background, then draws the style's figure using the pen. With a null pen only the
 * background is drawn, and with both null the cell is left empty.
 */
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
    public class PdfHatchBrush : PdfPatternBrush
    {
        /// <summary>
        /// hatchColor is a pen. Lines and circles are stroked with it, and the filled styles reuse
        /// its color for a fill brush.
        /// </summary>
        private PdfHatchBrushStyle style;
        private PdfPen hatchColor;
        private PdfBrush hatchBackgroundColor;

        public PdfHatchBrush()
            : this(20.0, 20.0)
        {
        }

        /// <summary>
        /// Chains to the 20 by 20 Cross brush, so the cell is drawn once as Cross and drawn again
        /// only if style differs.
        /// </summary>
        public PdfHatchBrush(PdfHatchBrushStyle style)
            : this()
        {
            this.Style = style;
        }

        public PdfHatchBrush(double width, double height)
            : this(width, height, PdfHatchBrushStyle.Cross)
        {
        }

        /// <summary>
        /// The base brush gets a pattern color that wraps a new colored tiling pattern of the given
        /// size. The default pen is black with width 1, and there is no background.
        /// </summary>
        public PdfHatchBrush(double width, double height, PdfHatchBrushStyle style)
            : base(new PdfPatternColor(new PdfPatternColorSpace(new PdfColoredTilingPattern(width, height))))
        {
            this.style = style;

            this.hatchColor = new PdfPen(PdfRgbColor.Black, 1.0);
            this.hatchBackgroundColor = null;

            this.UpdatePattern();
        }

        public PdfHatchBrushStyle Style
        {
            get
            {
                return this.style;
            }
            set
            {
                // Style redraws only on a real change, while HatchColor and HatchBackgroundColor
                // redraw on every assignment, even of the same object.
                if (this.style != value)
                {
                    this.style = value;
                    this.UpdatePattern();
                }
            }
        }

        public PdfPen HatchColor
        {
            get
            {
                return this.hatchColor;
            }
            set
            {
                this.hatchColor = value;
                this.UpdatePattern();
            }
        }

        public PdfBrush HatchBackgroundColor
        {
            get
            {
                return this.hatchBackgroundColor;
            }
            set
            {
                this.hatchBackgroundColor = value;
                this.UpdatePattern();
            }
        }

        /// <summary>
        /// Width and Height read the cell size from the tiling pattern inside the brush's color, so
        /// they rely on that color still being the pattern color set at construction.
        /// </summary>
        public double Width
        {
            get
            {
                var pcs = this.color.ColorSpace as PdfPatternColorSpace;
                var ctp = pcs.Pattern as PdfColoredTilingPattern;
                return ctp.Width;
            }
        }

        public double Height
        {
            get
            {
                var pcs = this.color.ColorSpace as PdfPatternColorSpace;
                var ctp = pcs.Pattern as PdfColoredTilingPattern;
                return ctp.Height;
            }
        }

        private void UpdatePattern()
        {
            var w = this.Width;
            var h = this.Height;
            var pcs = this.color.ColorSpace as PdfPatternColorSpace;
            var ctp = pcs.Pattern as PdfColoredTilingPattern;
            var g = ctp.Graphics;

            // Clearing first means each update replaces the cell's content instead of adding to
            // it. The coordinate transform is written again before any drawing.
            g.ClearContent();
            g.Container.WriteCoordinateTransform();

            if (this.hatchBackgroundColor != null)
            {
                // The background fills the whole cell before the figure, so the figure is painted
                // on top of it.
                g.DrawRectangle(this.hatchBackgroundColor, 0d, 0d, w, h);
            }

            if (this.hatchColor != null)
            {
                switch (this.style)
                {
                    case PdfHatchBrushStyle.Cross:
                        {
                            DrawCross(g, w, h);
                            break;
                        }
                    case PdfHatchBrushStyle.DiagonalCross:
                        {
                            DrawDiagonalCross(g, w, h);
                            break;
                        }
                    case PdfHatchBrushStyle.ForwardDiagonal:
                        {
                            DrawForwardDiagonal(g, w, h);
                            break;
                        }
                    case PdfHatchBrushStyle.BackwardDiagonal:
                        {
                            DrawBackwardDiagonal(g, w, h);
                            break;
                        }
                    case PdfHatchBrushStyle.Horizontal:
                        {
                            DrawHorizontal(g, w, h);
                            break;
                        }
                    case PdfHatchBrushStyle.Vertical:
                        {
                            DrawVertical(g, w, h);
                            break;
                        }
                    case PdfHatchBrushStyle.CheckerBoard:
                        {
                            DrawCheckerBoard(g, w, h);
                            break;
                        }
                    case PdfHatchBrushStyle.LargeDiamond:
                        {
                            DrawLargeDiamond(g, 0, 0, w, h);
                            break;
                        }
                    // The small variants draw the same figure at half size, offset by a quarter of
                    // the cell. For a 20 by 20 cell, the box runs from 5 to 15 on both axes,
                    // centered.
                    case PdfHatchBrushStyle.SmallDiamond:
                        {
                            DrawLargeDiamond(g, w / 4, h / 4, w / 2, h / 2);
                            break;
                        }
                    case PdfHatchBrushStyle.LargeDisc:
                        {
                            DrawEllipse(g, 0, 0, w, h);
                            break;
                        }
                    case PdfHatchBrushStyle.SmallDisc:
                        {
                            DrawEllipse(g, w / 4, h / 4, w / 2, h / 2);
                            break;
                        }
                    case PdfHatchBrushStyle.LargeCircle:
                        {
                            DrawCircle(g, 0, 0, w, h);
                            break;
                        }
                    case PdfHatchBrushStyle.SmallCircle:
                        {
                            DrawCircle(g, w / 4, h / 4, w / 2, h / 2);
                            break;
                        }
                }
            }
        }

        private void DrawCross(PdfGraphics g, double width, double height)
        {
            g.DrawLine(this.hatchColor, width / 2, 0d, width / 2, height);
            g.DrawLine(this.hatchColor, 0d, height / 2, width, height / 2);
        }

        private void DrawDiagonalCross(PdfGraphics g, double width, double height)
        {
            g.DrawLine(this.hatchColor, 0d, 0d, width, height);
            g.DrawLine(this.hatchColor, 0d, height, width, 0d);
        }

        /// <summary>
        /// Draws three parallel lines where x/w + y/h equals 0, 1 and 2. The middle one is the
        /// cell's diagonal, and the outer ones pass through the corners (0,0) and (w,h), so stripes
        /// line up where neighboring cells meet.
        /// </summary>
        private void DrawForwardDiagonal(PdfGraphics g, double width, double height)
        {
            g.DrawLine(this.hatchColor, -width, height, width, -height);
            g.DrawLine(this.hatchColor, 0d, height, width, 0);
            g.DrawLine(this.hatchColor, 0d, height * 2, width * 2, 0d);
        }

        /// <summary>
        /// Mirror of the forward case: lines where y/h - x/w equals 1, 0 and -1, with the outer
        /// ones passing through the corners (0,h) and (w,0).
        /// </summary>
        private void DrawBackwardDiagonal(PdfGraphics g, double width, double height)
        {
            g.DrawLine(this.hatchColor, -width, 0, width, height * 2);
            g.DrawLine(this.hatchColor, 0, 0, width, height);
            g.DrawLine(this.hatchColor, 0, -height, width * 2, height);
        }

        private void DrawHorizontal(PdfGraphics g, double width, double height)
        {
            g.DrawLine(this.hatchColor, 0d, height / 2, width, height / 2);
        }

        private void DrawVertical(PdfGraphics g, double width, double height)
        {
            g.DrawLine(this.hatchColor, width / 2, 0d, width / 2, height);
        }

        /// <summary>
        /// Fills two quarter cells on one diagonal, so repeated tiles give alternating squares.
        /// </summary>
        private void DrawCheckerBoard(PdfGraphics g, double width, double height)
        {
            // The fill brush is built from the pen's color: a PdfPatternBrush when that color is a
            // PdfPatternColor, and a plain PdfBrush otherwise.
            PdfBrush filling = null;
            var pcpb = this.hatchColor.Color as PdfPatternColor;

            if (pcpb != null)
            {
                filling = new PdfPatternBrush(pcpb);
            }
            else
            {
                filling = new PdfBrush(this.hatchColor.Color);
            }

            g.DrawRectangle(filling, 0d, 0d, width / 2, height / 2);
            g.DrawRectangle(filling, width / 2, height / 2, width / 2, height / 2);
        }

        /// <summary>
        /// Fills a diamond whose corners are the midpoints of the box edges. For x=0, y=0 and a 20
        /// by 20 box, the corners are (0,10), (10,0), (20,10) and (10,20).
        /// </summary>
        private void DrawLargeDiamond(PdfGraphics g, double x, double y, double width, double height)
        {
            PdfBrush filling = null;
            var pcpb = this.hatchColor.Color as PdfPatternColor;

            if (pcpb != null)
            {
                filling = new PdfPatternBrush(pcpb);
            }
            else
            {
                filling = new PdfBrush(this.hatchColor.Color);
            }

            PdfPath path = new PdfPath();

            path.StartSubpath(x, y + height / 2);
            path.AddLineTo(x + width / 2, y);
            path.AddLineTo(x + width, y + height / 2);
            path.AddLineTo(x + width / 2, y + height);
            path.CloseSubpath();

            g.DrawPath(filling, path);
        }

        private void DrawEllipse(PdfGraphics g, double x, double y, double width, double height)
        {
            PdfBrush filling = null;
            var pcpb = this.hatchColor.Color as PdfPatternColor;

            if (pcpb != null)
            {
                filling = new PdfPatternBrush(pcpb);
            }
            else
            {
                filling = new PdfBrush(this.hatchColor.Color);
            }

            g.DrawEllipse(filling, x, y, width, height);
        }

        /// <summary>
        /// Circles are stroked outlines drawn with the pen itself, whereas DrawEllipse fills a disc
        /// with a brush made from the pen's color.
        /// </summary>
        private void DrawCircle(PdfGraphics g, double x, double y, double width, double height)
        {
            g.DrawEllipse(this.hatchColor, x, y, width, height);
        }
    }
}
