/*
 * Lays out and draws a PDF image as the content of one flow-table cell. The requested ImageWidth
 * and ImageHeight and the image's own proportions are reduced by CalculateScaledSize to one drawn
 * size, which UpdateCellHeight adds to margins and borders for the row height and DrawContent uses
 * to place the image. Both computations are cached per width, so drawing relies on an earlier
 * height calculation at the same width. InsertSplitLine answers a row break with two copies of the
 * cell, only one of which keeps the image.
 */
using System;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.FlowDocument
{
    /// <summary>
    /// Represent single PDF flow table image cell object.
    /// </summary>
    public class PdfFlowTableImageCell : PdfFlowTableCell
    {
        /// <summary>
        /// Image to draw; null makes DrawContent skip drawing. Empty clones and one fragment of
        /// every split set it to null.
        /// </summary>
        private PdfImage m_content;

        //Layout fields
        private double m_imageWidth;
        /// <summary>
        /// With m_imageWidth, the requested size; zero means not requested, and the setters keep
        /// both at zero or above.
        /// </summary>
        private double m_imageHeight;
        /// <summary>
        /// Drawn image size, written by CalculateScaledSize and read by UpdateCellHeight and
        /// DrawContent.
        /// </summary>
        private PdfSize m_scaledSize;

        /// <summary>
        /// Width the scaled size belongs to; zero at start, so the first layout at a nonzero width
        /// always computes.
        /// </summary>
        private double m_layoutWidth;

        /// <summary>
        /// Initializes a new PDF flow table image cell object.
        /// </summary>
        public PdfFlowTableImageCell()
            : this((PdfImage)null)
        {
        }

        /// <summary>
        /// Initializes a new PDF flow table image cell object from <see cref="Mivoza.Pdf.Graphics.PdfImage"/> object.
        /// </summary>
        /// <param name="content">PDF image object layout as content of cell object.</param>
        public PdfFlowTableImageCell(PdfImage content)
        {
            m_content = content;
            m_scaledSize = new PdfSize();
        }

        /// <summary>
        /// Initializes a new PDF flow table image cell object from source PDF flow table image cell object.
        /// </summary>
        /// <param name="source">Source PDF flow table image cell object.</param>
        public PdfFlowTableImageCell(PdfFlowTableImageCell source)
        {
            m_content = source.m_content;
            m_imageWidth = source.ImageWidth;
            m_imageHeight = source.m_imageHeight;
            Background = source.Background;

            // A separate margins object lets a split fragment zero its top or bottom margin
            // without touching the source.
            InnerMargins = new PdfFlowContentMargins(source.InnerMargins);

            // A source without borders leaves the copy's borders as the base constructor set them.
            if (source.Borders != null)
            {
                Borders = new PdfFlowContentBorders(source.Borders);
            }
            IsHeader = source.IsHeader;

            HorizontalAlign = source.HorizontalAlign;
            IsAnchor = false;
            VerticalAlign = source.VerticalAlign;
            EvenAndOddGroups = false;

            // Unlike the size requests, the computed size is carried over, so the copy can be
            // drawn at once. m_layoutWidth is still zero, so the next CalculateScaledSize call at
            // a nonzero width replaces it.
            m_scaledSize = new PdfSize(source.m_scaledSize.Width, source.m_scaledSize.Height);
            ColSpan = source.ColSpan;
            RowSpan = source.RowSpan;
        }

        #region Internal Methods

        /// <summary>
        /// Always false, so an image cell never makes PdfFlowTableRow.CanSplit true.
        /// </summary>
        internal override bool ConnectDrive
        {
            get { return false; }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets PDF image layout as cell content.
        /// </summary>
        public PdfImage Content
        {
            get
            {
                return m_content;
            }

            set
            {
                m_content = value;
            }
        }

        /// <summary>
        /// <para>Gets or sets PDF image layout width.</para>
        /// <para>Set ImageWidth and ImageHeight to zero to use original image layout width.</para>
        /// <para>Only width or height value can be used to scale table image layout keeping image aspect ratio.</para>
        /// </summary>
        public double ImageWidth
        {
            get
            {
                return m_imageWidth;
            }

            set
            {
                // Only negative values throw; zero clears the request.
                if (value < 0.0)
                {
                    throw new ArgumentOutOfRangeException("ImageWidth");
                }

                m_imageWidth = value;
            }
        }

        /// <summary>
        /// <para>Gets or sets PDF image layout height.</para>
        /// <para>Set ImageHeight and ImageWidth to zero to use original image layout height.</para>
        /// <para>Only width or height value can be used to scale table image layout keeping image aspect ratio.</para>
        /// </summary>
        public double ImageHeight
        {
            get
            {
                return m_imageHeight;
            }

            set
            {
                if (value < 0.0)
                {
                    throw new ArgumentOutOfRangeException("ImageHeight");
                }

                m_imageHeight = value;
            }
        }

        #endregion
        #region Internal Methods
        /// <summary>
        /// Available width is originalWidth less both inner margins and the half border widths
        /// passed in: 120 - 4 - 4 - 1 - 1 = 110. Nothing is recomputed when originalWidth equals
        /// the cached m_layoutWidth, even if the image or requested sizes changed since.
        /// </summary>
        private void CalculateScaledSize(double originalWidth, double borderLeftWidth, double borderRightWidth)
        {
            if (originalWidth != m_layoutWidth)
            {
                m_layoutWidth = originalWidth;

                //calculate content height
                double width = originalWidth - InnerMargins.Left - InnerMargins.Right - borderLeftWidth - borderRightWidth;

                // Both sizes requested: height as given, width clamped to the available width
                // only; 150 by 40 in 110 becomes 110 by 40.
                if (m_imageWidth > 0.0 && m_imageHeight > 0.0)
                {
                    m_scaledSize = new PdfSize(m_imageWidth > width ? width : m_imageWidth, m_imageHeight);
                }
                else if (m_content != null)
                {
                    // The casts make the division floating point whatever numeric type the image
                    // reports; a 220 by 110 image gives ratio 2. With no image, the scaled size
                    // keeps its previous value.
                    double ratio = (double)m_content.Width / (double)m_content.Height;

                    // Width only: 60 gives 60 by 30, while 150 is clamped to 110 and gives 110 by
                    // 55.
                    if (m_imageWidth > 0.0)
                    {
                        m_scaledSize = new PdfSize(m_imageWidth > width ? width : m_imageWidth, 0.0);
                        m_scaledSize.Height = m_scaledSize.Width / ratio;
                    }
                    else if (m_imageHeight > 0.0)
                    {
                        // Height only: 80 gives 160 by 80, too wide for 110, so it becomes 110 by
                        // 55.
                        m_scaledSize = new PdfSize(m_imageHeight * ratio, m_imageHeight);

                        if (m_scaledSize.Width > width)
                        {
                            m_scaledSize.Width = width;
                            m_scaledSize.Height = m_scaledSize.Width / ratio;
                        }
                    }
                    else
                    {
                        // Neither requested: fill the available width, 110 by 55.
                        m_scaledSize = new PdfSize(width, width / ratio);
                    }
                }
            }
        }

        #endregion

        #region Cell Height Calculations

        internal override PdfFlowTableCell Clone()
        {
            return new PdfFlowTableImageCell(this);
        }
        internal override PdfFlowTableCell GetEmptyClone()
        {
            // Copy with the image removed; margins, borders, alignment and requested sizes remain.
            PdfFlowTableImageCell cell = Clone() as PdfFlowTableImageCell;
            cell.m_content = null;
            return cell;
        }
        /// <summary>
        /// Height is the scaled image height plus top and bottom inner margins plus half of each
        /// top and bottom pen width: 55 + 4 + 4 + 1 + 1 = 65. It is recomputed only when
        /// originalWidth differs from widthForCellHeight, and that same step refreshes the scaled
        /// size DrawContent uses.
        /// </summary>
        internal override double UpdateCellHeight(double originalWidth)
        {
            if (widthForCellHeight != originalWidth)
            {
                widthForCellHeight = originalWidth;
                cellHeight = 0;

                PdfPen borderTop = GetTopBorder();
                double borderTopWidth = borderTop != null ? borderTop.Width / 2 : 0.0;

                PdfPen borderRight = GetRightBorder();
                double borderRightWidth = borderRight != null ? borderRight.Width / 2 : 0.0;

                PdfPen borderBottom = GetBottomBorder();
                double borderBottomWidth = borderBottom != null ? borderBottom.Width / 2 : 0.0;

                PdfPen borderLeft = GetLeftBorder();
                double borderLeftWidth = borderLeft != null ? borderLeft.Width / 2 : 0.0;

                //calculate content height
                CalculateScaledSize(originalWidth, borderLeftWidth, borderRightWidth);

                cellHeight = m_scaledSize.Height +
                    InnerMargins.Top + InnerMargins.Bottom + borderTopWidth + borderBottomWidth;
            }

            return cellHeight;
        }

        /// <summary>
        /// Returns two fragments with the same spans. If the cell is lower than fragmentHeight (65
        /// against 80), the image stays in the first fragment and the second is empty; otherwise
        /// (65 against 60 or 65) the first is empty and the image moves to the second. The empty
        /// fragment gets CurrentLineBreak, the first loses its bottom margin and the second its top
        /// margin.
        /// </summary>
        internal override PdfFlowTableCell[] InsertSplitLine(double originalWidth, double fragmentHeight)
        {
            PdfFlowTableImageCell cellFragment1 = null;
            PdfFlowTableImageCell cellFragment2 = this;

            double cellHeight = UpdateCellHeight(originalWidth);

            if (cellHeight < fragmentHeight)
            {
                cellFragment1 = new PdfFlowTableImageCell(this);
                cellFragment1.InnerMargins.Bottom = 0.0;
                cellFragment1.ColSpan = ColSpan;
                cellFragment1.RowSpan = RowSpan;
                cellFragment2 = new PdfFlowTableImageCell(this);
                cellFragment2.m_content = null;
                cellFragment2.InnerMargins.Top = 0.0;
                cellFragment2.ColSpan = ColSpan;
                cellFragment2.RowSpan = RowSpan;
                cellFragment2.CurrentLineBreak = true;
            }
            else
            {
                cellFragment1 = new PdfFlowTableImageCell(this);
                cellFragment1.m_content = null;
                cellFragment1.InnerMargins.Bottom = 0.0;
                cellFragment1.ColSpan = ColSpan;
                cellFragment1.RowSpan = RowSpan;
                cellFragment1.CurrentLineBreak = true;
                cellFragment2 = new PdfFlowTableImageCell(this);
                cellFragment2.InnerMargins.Top = 0.0;
                cellFragment2.ColSpan = ColSpan;
                cellFragment2.RowSpan = RowSpan;
            }

            return new PdfFlowTableCell[] { cellFragment1, cellFragment2 };
        }
        #endregion
        /// <summary>
        /// Uses the scaled size from the last UpdateCellHeight; the parameter named right is the
        /// top edge, with y growing downward. Content and borders are cleaned before the image is
        /// drawn.
        /// </summary>
        internal override void DrawContent(PdfGraphics graphics, int rowSpan, double left, double right, double width, double height)
        {
            CleanContent(graphics, rowSpan, left, right, width, height);

            PdfPen borderTop = GetTopBorder();
            double borderTopWidth = borderTop != null ? borderTop.Width / 2 : 0.0;

            PdfPen borderRight = GetRightBorder();
            double borderRightWidth = borderRight != null ? borderRight.Width / 2 : 0.0;

            PdfPen borderBottom = GetBottomBorder();
            double borderBottomWidth = borderBottom != null ? borderBottom.Width / 2 : 0.0;

            PdfPen borderLeft = GetLeftBorder();
            double borderLeftWidth = borderLeft != null ? borderLeft.Width / 2 : 0.0;

            CleanBorders(graphics, borderTop, borderRight, borderBottom, borderLeft,
                left, right, width, height);

            if (m_content != null)
            {
                // Start point for Near and any other alignment: left 20, margin 4, half border 1
                // give x 25.
                double x = left + InnerMargins.Left + borderLeftWidth;
                double y = right + InnerMargins.Top + borderTopWidth;

                //calculate horizontal align
                PdfGraphicAlign horizontalAlign = GetHorizontalAlign(rowSpan);

                switch (horizontalAlign)
                {
                    case PdfGraphicAlign.Center:
                        {
                            // Centered in the full cell width: 20 + 60 - 55 = 25.
                            x = left + width / 2 - m_scaledSize.Width / 2;
                            break;
                        }

                    case PdfGraphicAlign.Far:
                        {
                            // Right-aligned inside margin and border: 20 + 120 - 4 - 1 - 110 = 25.
                            x = left + width - InnerMargins.Right - borderRightWidth - m_scaledSize.Width;
                            break;
                        }
                    case PdfGraphicAlign.Near:
                        {
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }

                //calculate vertical align
                PdfGraphicAlign verticalAlign = GetVerticalAlign(rowSpan);

                switch (verticalAlign)
                {
                    case PdfGraphicAlign.Center:
                        {
                            // Centered in the full height, without regard to margins or borders.
                            y = right + height / 2 - m_scaledSize.Height / 2;
                            break;
                        }

                    case PdfGraphicAlign.Far:
                        {
                            // Bottom of the image lands on the bottom margin and border.
                            y = right + height - InnerMargins.Bottom - borderBottomWidth - m_scaledSize.Height;
                            break;
                        }
                    case PdfGraphicAlign.Near:
                        {
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }

                graphics.DrawImage(m_content, x, y, m_scaledSize.Width, m_scaledSize.Height);
            }
        }
    }
}
