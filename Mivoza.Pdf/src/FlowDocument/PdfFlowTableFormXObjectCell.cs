/*
 * Lays out and draws a PDF form XObject as the content of one flow-table cell. UpdateCellHeight
 * turns a cell width into an available content width, CalculateScaledSize fits the XObject into
 * it, and the resulting m_scaledSize feeds both the reported cell height and the rectangle
 * DrawContent draws into. The height and the scaled size are each cached by the width they were
 * computed for, so DrawContent relies on an earlier UpdateCellHeight at the same width. When a row
 * breaks, InsertSplitLine returns two copies of the cell, and the XObject is kept in only one of
 * them.
 */
using System;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.FlowDocument
{
    /// <summary>
    /// Represent single PDF flow table FormXObjec cell object.
    /// </summary>
    public class PdfFlowTableFormXObjectCell : PdfFlowTableCell
    {
        /// <summary>
        /// XObject to draw; when it is null DrawContent skips the drawing step. Split fragments and
        /// empty clones set it to null.
        /// </summary>
        private PdfFormXObject m_content;

        //Layout fields
        private double m_formXObjectWidth;
        /// <summary>
        /// Together with m_formXObjectWidth this is the requested size; zero means not requested,
        /// and the setters reject negatives, so each value is zero or positive.
        /// </summary>
        private double m_formXObjectHeight;
        /// <summary>
        /// Size the XObject is drawn at; written only by CalculateScaledSize, read by
        /// UpdateCellHeight and DrawContent.
        /// </summary>
        private PdfSize m_scaledSize;

        /// <summary>
        /// Cell width m_scaledSize was last computed for; it starts at zero, so the first layout at
        /// any nonzero width recomputes.
        /// </summary>
        private double m_layoutWidth;

        /// <summary>
        /// Initializes a new PDF flow table FormXObject cell object.
        /// </summary>
        public PdfFlowTableFormXObjectCell()
            : this((PdfFormXObject)null)
        {
        }

        /// <summary>
        /// Initializes a new PDF flow table FormXObject cell object from <see cref="Mivoza.Pdf.Graphics.PdfFormXObject"/> object.
        /// </summary>
        /// <param name="content">PDF FormXObject object layout as content of cell object.</param>
        public PdfFlowTableFormXObjectCell(PdfFormXObject content)
        {
            m_content = content;
            // Holds no layout yet; CalculateScaledSize replaces it on the first layout.
            m_scaledSize = new PdfSize();
        }

        /// <summary>
        /// Initializes a new PDF flow table FormXObject cell object from source PDF flow table FormXObject cell object.
        /// </summary>
        /// <param name="source">Source PDF flow table FormXObject cell object.</param>
        public PdfFlowTableFormXObjectCell(PdfFlowTableFormXObjectCell source)
        {
            m_content = source.m_content;
            m_formXObjectWidth = source.m_formXObjectWidth;
            m_formXObjectHeight = source.m_formXObjectHeight;
            Background = source.Background;

            // Margins get their own instance so InsertSplitLine can zero a fragment's top or
            // bottom margin without changing the source cell.
            InnerMargins = new PdfFlowContentMargins(source.InnerMargins);

            // Borders are copied only when the source has them; otherwise the copy keeps what its
            // base constructor gave.
            if (source.Borders != null)
            {
                Borders = new PdfFlowContentBorders(source.Borders);
            }
            IsHeader = source.IsHeader;

            HorizontalAlign = source.HorizontalAlign;
            // The copy does not inherit IsAnchor or EvenAndOddGroups. Both start false whatever the
            // source holds.
            IsAnchor = false;
            VerticalAlign = source.VerticalAlign;
            EvenAndOddGroups = false;

            // The scaled size is not carried over, and m_layoutWidth stays zero, so the copy's
            // size is recomputed by its next CalculateScaledSize call at any nonzero width.
            m_scaledSize = new PdfSize();
            ColSpan = source.ColSpan;
            RowSpan = source.RowSpan;
        }

        #region Internal Methods

        /// <summary>
        /// Always false, so this cell never turns PdfFlowTableRow.CanSplit true.
        /// </summary>
        internal override bool ConnectDrive
        {
            get { return false; }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets PDF FormXObject layout as cell content.
        /// </summary>
        public PdfFormXObject Content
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
        /// <para>Gets or sets PDF FormXObject layout width.</para>
        /// <para>Set FormXObjectWidth and FormXObjectHeight to zero to use original FormXObject layout width.</para>
        /// <para>Only width or height value can be used to scale table FormXObject layout keeping image aspect ratio.</para>
        /// </summary>
        public double FormXObjectWidth
        {
            get
            {
                return m_formXObjectWidth;
            }

            set
            {
                // Zero is accepted and means no requested width; only negative values throw.
                if (value < 0.0)
                {
                    throw new ArgumentOutOfRangeException("FormXObjectWidth");
                }

                m_formXObjectWidth = value;
            }
        }

        /// <summary>
        /// <para>Gets or sets PDF FormXObject layout height.</para>
        /// <para>Set FormXObjectHeight and FormXObjectWidth to zero to use original FormXObject layout height.</para>
        /// <para>Only width or height value can be used to scale table FormXObject layout keeping FormXObject layout aspect ratio.</para>
        /// </summary>
        public double FormXObjectHeight
        {
            get
            {
                return m_formXObjectHeight;
            }

            set
            {
                if (value < 0.0)
                {
                    throw new ArgumentOutOfRangeException("FormXObjectHeight");
                }

                m_formXObjectHeight = value;
            }
        }

        #endregion
        #region Internal Methods
        /// <summary>
        /// Fits the XObject into the content width: cellWidth minus the left and right inner
        /// margins and the given half border widths. Example: cell width 200, margins 5 and 5, half
        /// borders 1 and 1 give 188. The result is cached by cellWidth, so a repeat call at the
        /// same width changes nothing even if the requested sizes or the content changed in
        /// between.
        /// </summary>
        private void CalculateScaledSize(double cellWidth, double borderLeftWidth, double borderRightWidth)
        {
            if (cellWidth != m_layoutWidth)
            {
                m_layoutWidth = cellWidth;

                //calculate content height
                double width = cellWidth - InnerMargins.Left - InnerMargins.Right - borderLeftWidth - borderRightWidth;

                // Both sizes requested: the height is used as given and the width is only clamped
                // to the available width, so 300 by 80 in 188 becomes 188 by 80 and the
                // proportions change.
                if (m_formXObjectWidth > 0.0 && m_formXObjectHeight > 0.0)
                {
                    m_scaledSize = new PdfSize(m_formXObjectWidth > width ? width : m_formXObjectWidth, m_formXObjectHeight);
                }
                else if (m_content != null)
                {
                    // One or no size requested: scale by the XObject's own width-to-height ratio,
                    // e.g. 2 for a 400 by 200 XObject. Without content, m_scaledSize keeps
                    // whatever it held before.
                    double ratio = m_content.Width / m_content.Height;

                    // Width only: clamp to the available width, then derive the height; 100 gives
                    // 100 by 50, 250 gives 188 by 94.
                    if (m_formXObjectWidth > 0.0)
                    {
                        m_scaledSize = new PdfSize(m_formXObjectWidth > width ? width : m_formXObjectWidth, 0.0);
                        m_scaledSize.Height = m_scaledSize.Width / ratio;
                    }
                    else if (m_formXObjectHeight > 0.0)
                    {
                        // Height only: derive the width, and if it overflows shrink to the
                        // available width and recompute the height; 150 gives 300 by 150, which
                        // becomes 188 by 94.
                        m_scaledSize = new PdfSize(m_formXObjectHeight * ratio, m_formXObjectHeight);

                        if (m_scaledSize.Width > width)
                        {
                            m_scaledSize.Width = width;
                            m_scaledSize.Height = m_scaledSize.Width / ratio;
                        }
                    }
                    else
                    {
                        // Nothing requested: fill the available width, so 188 gives 188 by 94.
                        m_scaledSize = new PdfSize(width, width / ratio);
                    }
                }
            }
        }

        #endregion

        #region Cell Height Calculations

        internal override PdfFlowTableCell Clone()
        {
            // Goes through the copy constructor, so the clone's scaled size must be recomputed
            // before it is drawn.
            return new PdfFlowTableFormXObjectCell(this);
        }
        internal override PdfFlowTableCell GetEmptyClone()
        {
            // Full copy with the XObject removed; margins, borders, alignment and requested sizes
            // stay.
            PdfFlowTableFormXObjectCell cell = Clone() as PdfFlowTableFormXObjectCell;
            cell.m_content = null;
            return cell;
        }
        /// <summary>
        /// Returns the scaled content height plus the top and bottom inner margins and half of each
        /// top and bottom border pen width; content 94 high, margins 5 and 5, pens 2 wide give 94 +
        /// 10 + 1 + 1 = 106. The result is cached in widthForCellHeight and cellHeight, and this
        /// call is also what refreshes m_scaledSize for DrawContent.
        /// </summary>
        internal override double UpdateCellHeight(double originalWidth)
        {
            if (widthForCellHeight != originalWidth)
            {
                widthForCellHeight = originalWidth;
                cellHeight = 0;

                PdfPen borderTop = GetTopBorder();
                // A missing border counts as zero; a present pen contributes half its width.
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
        /// Splits the cell into two fragments that keep ColSpan and RowSpan. The XObject is never
        /// divided: it goes whole into one fragment, and the other gets null content and
        /// CurrentLineBreak set. The first fragment drops its bottom margin and the second its top
        /// margin, so neither margin appears at the break.
        /// </summary>
        internal override PdfFlowTableCell[] InsertSplitLine(double originalWidth, double fragmentHeight)
        {
            PdfFlowTableFormXObjectCell cellFragment1 = null;
            PdfFlowTableFormXObjectCell cellFragment2 = this;

            double cellHeight = UpdateCellHeight(originalWidth);

            // Height 106 with 150 available keeps the content in the first fragment; with 100
            // available, or exactly 106, the first fragment is empty and the content moves to the
            // second.
            if (cellHeight < fragmentHeight)
            {
                cellFragment1 = new PdfFlowTableFormXObjectCell(this);
                cellFragment1.InnerMargins.Bottom = 0.0;
                cellFragment1.ColSpan = ColSpan;
                cellFragment1.RowSpan = RowSpan;
                cellFragment2 = new PdfFlowTableFormXObjectCell(this);
                cellFragment2.m_content = null;
                cellFragment2.InnerMargins.Top = 0.0;
                cellFragment2.ColSpan = ColSpan;
                cellFragment2.RowSpan = RowSpan;
                cellFragment2.CurrentLineBreak = true;
            }
            else
            {
                cellFragment1 = new PdfFlowTableFormXObjectCell(this);
                cellFragment1.m_content = null;
                cellFragment1.InnerMargins.Bottom = 0.0;
                cellFragment1.ColSpan = ColSpan;
                cellFragment1.RowSpan = RowSpan;
                cellFragment1.CurrentLineBreak = true;
                cellFragment2 = new PdfFlowTableFormXObjectCell(this);
                cellFragment2.InnerMargins.Top = 0.0;
                cellFragment2.ColSpan = ColSpan;
                cellFragment2.RowSpan = RowSpan;
            }

            return new PdfFlowTableCell[] { cellFragment1, cellFragment2 };
        }
        #endregion
        /// <summary>
        /// Draws at m_scaledSize, which UpdateCellHeight must already have computed for this width.
        /// The parameter named right serves as the top edge, and y grows downward as margins are
        /// added. CleanContent and CleanBorders run even when there is no content.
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
                // Near and any other alignment keep this start point inside the left margin and
                // border: left 50, margin 5, half border 1 give x 56.
                double x = left + InnerMargins.Left + borderLeftWidth;
                double y = right + InnerMargins.Top + borderTopWidth;

                //calculate horizontal align
                PdfGraphicAlign horizontalAlign = GetHorizontalAlign(rowSpan);

                switch (horizontalAlign)
                {
                    case PdfGraphicAlign.Center:
                        {
                            // Center uses the full cell width, not the inner area: left 50, width
                            // 200, content 188 give 50 + 100 - 94 = 56.
                            x = left + width / 2 - m_scaledSize.Width / 2;
                            break;
                        }

                    case PdfGraphicAlign.Far:
                        {
                            // Right edge sits at the inner margin and border: 50 + 200 - 5 - 1 -
                            // 188 = 56.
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
                            // Vertical center also uses the full height, not the area inside
                            // margins and borders.
                            y = right + height / 2 - m_scaledSize.Height / 2;
                            break;
                        }

                    case PdfGraphicAlign.Far:
                        {
                            // Puts the bottom of the content at the bottom margin and border.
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

                graphics.DrawFormXObject(m_content, x, y, m_scaledSize.Width, m_scaledSize.Height);
            }
        }
    }
}
