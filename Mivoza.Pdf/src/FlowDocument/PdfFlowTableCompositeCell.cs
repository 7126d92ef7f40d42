/*
 * Holds a list of flow content items inside one table cell and handles measuring, splitting and
 * drawing them. UpdateCellHeight adds up the item heights for a given width and caches the total.
 * InsertSplitLine divides the items at a height limit into two cells. DrawContent places each
 * item, shifted by the cell's alignment. All three reduce the usable area the same way, by the
 * inner margins plus half the width of each border pen that is present.
 */
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.FlowDocument;
using System;
using System.Linq;

namespace Mivoza.Pdf.FlowDocument
{
    public class PdfFlowTableCompositeCell : PdfFlowTableCell
    {
        /// <summary>
        /// Ordered items of the cell; copies made by the copy constructor add the same item
        /// objects, not duplicates of them.
        /// </summary>
        private PdfFlowContentCollection content;

        public PdfFlowTableCompositeCell()
        {
            content = new PdfFlowContentCollection();
        }

        /// <summary>
        /// Copies styling, spans and items from source, but sets IsAnchor and EvenAndOddGroups to
        /// false instead of copying them. Borders is copied only when source has them.
        /// </summary>
        public PdfFlowTableCompositeCell(PdfFlowTableCompositeCell source)
            : this()
        {
            Background = source.Background;
            InnerMargins = new PdfFlowContentMargins(source.InnerMargins);
            if (source.Borders != null)
            {
                Borders = new PdfFlowContentBorders(source.Borders);
            }
            IsHeader = source.IsHeader;

            HorizontalAlign = source.HorizontalAlign;
            IsAnchor = false;
            VerticalAlign = source.VerticalAlign;
            EvenAndOddGroups = false;
            ColSpan = source.ColSpan;
            RowSpan = source.RowSpan;

            for (int i = 0; i < source.content.Count; i++)
            {
                content.Add(source.content[i]);
            }
        }

        /// <summary>
        /// Returns the live collection, so items added by callers are measured and drawn by this
        /// cell.
        /// </summary>
        public PdfFlowContentCollection Content
        {
            get
            {
                return content;
            }
        }

        internal override PdfFlowTableCell Clone()
        {
            return new PdfFlowTableCompositeCell(this);
        }

        /// <summary>
        /// Clears only the new cell's own collection, so the source keeps its items.
        /// </summary>
        internal override PdfFlowTableCell GetEmptyClone()
        {
            PdfFlowTableCompositeCell copy = Clone() as PdfFlowTableCompositeCell;
            copy.content.Clear();
            return copy;
        }

        /// <summary>
        /// The height is recomputed only when width differs from the cached widthForCellHeight; a
        /// repeat call with the same width returns cellHeight as stored. Example: top and bottom
        /// margins of 2 with 1-unit top and bottom pens give 2+2+0.5+0.5 = 5 before the item
        /// heights are added.
        /// </summary>
        internal override double UpdateCellHeight(double width)
        {
            if (widthForCellHeight != width)
            {
                widthForCellHeight = width;

                cellHeight = 0;

                PdfPen pen = GetTopBorder();
                double borderOffsetTop = pen != null ? pen.Width / 2 : 0;

                PdfPen bottomBorderPen = GetBottomBorder();
                double borderOffsetBottom = bottomBorderPen != null ? bottomBorderPen.Width / 2 : 0;

                PdfPen leftBorderPen = GetLeftBorder();
                double borderOffsetLeft = leftBorderPen != null ? leftBorderPen.Width / 2 : 0;

                PdfPen rightBorderPen = GetRightBorder();
                double borderOffsetRight = rightBorderPen != null ? rightBorderPen.Width / 2 : 0;

                cellHeight = InnerMargins.Top + InnerMargins.Bottom + borderOffsetTop + borderOffsetBottom;
                // Example: width 100, left and right margins of 3 and 1-unit side pens give
                // 100-3-3-0.5-0.5 = 93 for the items.
                double cellWidth = width - InnerMargins.Left - InnerMargins.Right - borderOffsetLeft - borderOffsetRight;

                for (int i = 0; i < content.Count; i++)
                {
                    content[i].SortEditor();
                    cellHeight += content[i].GetContentHeight(cellWidth);
                }
            }

            return cellHeight;
        }

        /// <summary>
        /// Returns two cells: what fits within height, and what is carried over.
        /// </summary>
        internal override PdfFlowTableCell[] InsertSplitLine(double width, double height)
        {
            PdfFlowTableCompositeCell part1 = null;
            PdfFlowTableCompositeCell part2 = this;

            PdfPen pen = GetTopBorder();
            double borderOffsetTop = pen != null ? pen.Width / 2 : 0;

            PdfPen bottomBorderPen = GetBottomBorder();
            double borderOffsetBottom = bottomBorderPen != null ? bottomBorderPen.Width / 2 : 0;

            PdfPen leftBorderPen = GetLeftBorder();
            double borderOffsetLeft = leftBorderPen != null ? leftBorderPen.Width / 2 : 0;

            PdfPen rightBorderPen = GetRightBorder();
            double borderOffsetRight = rightBorderPen != null ? rightBorderPen.Width / 2 : 0;

            double cellWidth = width - InnerMargins.Left - InnerMargins.Right - borderOffsetLeft - borderOffsetRight;
            // The bottom margin is left out of the budget because every first part that gets items
            // has InnerMargins.Bottom set to 0.
            double remainingHeight = height - InnerMargins.Top - borderOffsetTop - borderOffsetBottom;

            double totalHeight = 0;
            double currentHeight = 0;
            int i = 0;

            // Stops at the first item that does not fit in full. Example: a budget of 50 and items
            // of 20, 20 and 30 stop at i = 2 with totalHeight 40.
            for (i = 0; i < content.Count; i++)
            {
                currentHeight = content[i].GetContentHeight(cellWidth);
                if (totalHeight + currentHeight > remainingHeight)
                {
                    break;
                }

                totalHeight += currentHeight;
            }

            // A negative budget means the top margin and borders alone exceed the space left, so
            // nothing is placed here: the first part is an empty copy flagged with CurrentLineBreak
            // and the whole cell moves on.
            if (remainingHeight < 0)
            {
                part1 = (PdfFlowTableCompositeCell)GetEmptyClone();
                part1.CurrentLineBreak = true;
                part2 = this;
            }
            else if (i < content.Count)
            {
                // DeleteAddin receives only the leftover height, 10 in the example, and may return
                // null for either piece.
                PdfFlowContent[] splitParts = content[i].DeleteAddin(cellWidth, remainingHeight - totalHeight);

                // If the first item gives nothing for the current part, no content fits, so the
                // whole cell moves on, as in the negative-budget case.
                if (splitParts[0] == null && i == 0)
                {
                    part1 = (PdfFlowTableCompositeCell)GetEmptyClone();
                    part1.CurrentLineBreak = true;
                    part2 = this;
                }
                else
                {
                    part1 = (PdfFlowTableCompositeCell)GetEmptyClone();
                    // Zeroing the bottom margin of part1 and the top margin of part2 leaves no
                    // margin at the split.
                    part1.InnerMargins.Bottom = 0;

                    part2 = (PdfFlowTableCompositeCell)GetEmptyClone();
                    part2.InnerMargins.Top = 0;

                    for (int j = 0; j < i; j++)
                    {
                        part1.Content.Add(content[j]);
                    }

                    if (splitParts[0] != null)
                    {
                        part1.Content.Add(splitParts[0]);
                    }

                    if (splitParts[1] != null)
                    {
                        part2.Content.Add(splitParts[1]);
                    }

                    for (int j = i + 1; j < content.Count; j++)
                    {
                        part2.Content.Add(content[j]);
                    }
                }
            }
            else
            {
                // All items fit, so the first part is a full copy and the second part is empty.
                part1 = (PdfFlowTableCompositeCell)Clone();
                part1.InnerMargins.Bottom = 0;
                part2 = (PdfFlowTableCompositeCell)GetEmptyClone();
            }

            return new PdfFlowTableCell[] { part1, part2 };
        }

        internal override void DrawContent(PdfGraphics graphics, int columnIndex, double x, double y, double width, double height)
        {
            // CleanContent and CleanBorders run before any item is drawn.
            CleanContent(graphics, columnIndex, x, y, width, height);

            PdfPen pen = GetTopBorder();
            double borderOffsetTop = pen != null ? pen.Width / 2 : 0;

            PdfPen rightBorderPen = GetRightBorder();
            double borderOffsetRight = rightBorderPen != null ? rightBorderPen.Width / 2 : 0;

            PdfPen bottomBorderPen = GetBottomBorder();
            double borderOffsetBottom = bottomBorderPen != null ? bottomBorderPen.Width / 2 : 0;

            PdfPen leftBorderPen = GetLeftBorder();
            double borderOffsetLeft = leftBorderPen != null ? leftBorderPen.Width / 2 : 0;

            double cellWidth = width - InnerMargins.Left - InnerMargins.Right - borderOffsetLeft - borderOffsetRight;
            double cellHeight = height - InnerMargins.Top - InnerMargins.Bottom - borderOffsetTop - borderOffsetBottom;

            CleanBorders(graphics, pen, rightBorderPen, bottomBorderPen, leftBorderPen, x, y, width, height);

            double left = x + InnerMargins.Left + borderOffsetLeft;
            double top = y + InnerMargins.Top + borderOffsetTop;

            switch (VerticalAlign)
            {
                case PdfGraphicAlign.Center:
                    // UpdateCellHeight already includes the margins, so the top margin and border
                    // offset are added again to reach the content. Example: height 100 and a
                    // measured height of 60 give y+20 plus the offsets; Far gives y+40 plus the
                    // offsets.
                    top = y + (height - UpdateCellHeight(width)) / 2 + InnerMargins.Top + borderOffsetTop;
                    break;
                case PdfGraphicAlign.Far:
                    top = y + height - UpdateCellHeight(width) + InnerMargins.Top + borderOffsetTop;
                    break;
            }

            double currentTop = 0;

            // The first of the three rectangles starts at the cell origin. The same array is
            // passed to every item, so values from one item are still there when the next is laid
            // out.
            PdfVisualRectangle[] currentCellTotalLayout = new PdfVisualRectangle[] { new PdfVisualRectangle(x, y, 0, 0), new PdfVisualRectangle(), new PdfVisualRectangle() };

            for (int i = 0; i < content.Count; i++)
            {
                // Resetting left for each item keeps one item's horizontal alignment from carrying
                // over to the next.
                left = x + InnerMargins.Left + borderOffsetLeft;

                content[i].SortEditor();
                content[i].GenerateStore(left, top, cellWidth, cellHeight, currentCellTotalLayout, ref currentTop);

                // Horizontal alignment is applied only when CleanMenuItem returns 0.
                if (content[i].CleanMenuItem() == 0)
                {
                    switch (HorizontalAlign)
                    {
                        case PdfGraphicAlign.Center:
                            // Example: width 100 and a layout width of 40 give x+30.
                            left = x + (width - currentCellTotalLayout[2].Width) / 2;
                            break;
                        case PdfGraphicAlign.Far:
                            left = x + width - InnerMargins.Right - borderOffsetRight - currentCellTotalLayout[2].Width;
                            break;
                    }

                    // The three rectangles are set to the item's outer-margin edge, its
                    // inner-margin edge and the aligned left edge.
                    currentCellTotalLayout[0].Left = left + content[i].OuterMargins.Left;
                    currentCellTotalLayout[1].Left = left + content[i].OuterMargins.Left + content[i].InnerMargins.Left;
                    currentCellTotalLayout[2].Left = left;
                }

                content[i].ShowSolution(graphics, left, top, cellWidth, cellHeight, currentCellTotalLayout);

                // The next item starts below this one, moved down by the currentTop value left by
                // GenerateStore.
                top += currentTop;
            }
        }
    }
}
