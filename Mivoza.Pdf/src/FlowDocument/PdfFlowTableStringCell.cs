/*
 * Lays out and draws a flow-document table cell that holds text, with its own font, brush and two
 * wrapping flags. The cell answers three layout requests from the table. UpdateCellHeight measures
 * the height needed at a column width and caches it per width. InsertSplitLine cuts the cell at a
 * given height into an upper and a lower copy. DrawContent clears the cell area and paints the
 * text using the column's alignment. Multiline cells use PdfTextEngine for measuring, splitting
 * and boxed drawing, while single-line cells count one font size of height and are drawn at a
 * single anchor point.
 */
using System;
using Mivoza.Pdf.Graphics.Text;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.FlowDocument
{
    /// <summary>
    /// Represents a cell in the flow document table, which contains text.
    /// </summary>
    public class PdfFlowTableStringCell : PdfFlowTableCell
    {
        /// <summary>
        /// May be null when assigned through Content. UpdateCellHeight then falls back to the base
        /// height, and DrawContent draws nothing.
        /// </summary>
        private string _content;
        private bool _multiline;
        private bool _forceLongWordsWrap;
        private PdfBrush _textColor;
        private PdfFont _font;
        /// <summary>
        /// Initializes new instance of PdfFlowTableStringCell class.
        /// </summary>
        public PdfFlowTableStringCell()
            : this("")
        {
        }
        /// <summary>
        /// Initializes new instance of PdfFlowTableStringCell class.
        /// </summary>
        /// <param name="content">Text content.</param>
        public PdfFlowTableStringCell(string content)
            : this(content, false)
        {
        }
        /// <summary>
        /// Initializes new instance of PdfFlowTableStringCell class.
        /// </summary>
        /// <param name="content">Text content.</param>
        /// <param name="multiline">Allow multiline option.</param>
        public PdfFlowTableStringCell(string content, bool multiline)
        {
            _content = content;
            _multiline = multiline;
            // Defaults are Helvetica at 10 and a black brush. Copies made by the copy constructor
            // share these same font and brush references.
            _font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            _textColor = new PdfBrush((PdfColor)PdfRgbColor.Black);
        }
        /// <summary>
        /// Initializes new instance of PdfFlowTableStringCell class.
        /// </summary>
        /// <param name="source">The source.</param>
        public PdfFlowTableStringCell(PdfFlowTableStringCell source)
        {
            // Content, flags, brush, font and background are assigned as they are. Margins and
            // borders are rebuilt through their own copy constructors, so InsertSplitLine can zero
            // InnerMargins.Top or Bottom on a copy without changing the source cell.
            _content = source._content;
            _multiline = source._multiline;
            _forceLongWordsWrap = source._forceLongWordsWrap;
            this.Background = source.Background;
            _textColor = source._textColor;
            _font = source._font;

            this.InnerMargins = new PdfFlowContentMargins(source.InnerMargins);

            // When the source has no borders, Borders is not assigned here.
            if(source.Borders != null)
            {
                this.Borders = new PdfFlowContentBorders(source.Borders);
            }
            this.IsHeader = source.IsHeader;

            this.HorizontalAlign = source.HorizontalAlign;
            // IsAnchor and EvenAndOddGroups are reset to false rather than copied from the source.
            this.IsAnchor = false;
            this.VerticalAlign = source.VerticalAlign;
            this.EvenAndOddGroups = false;
            this.ColSpan = source.ColSpan;
            this.RowSpan = source.RowSpan;
        }

        /// <summary>
        /// Gets or sets the string cell content.
        /// </summary>
        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                _content = value;
            }
        }
        /// <summary>
        /// Gets or sets the flag, which determines if multiline mode is allowed for the cell.
        /// </summary>
        public bool Multiline
        {
            get
            {
                return _multiline;
            }
            set
            {
                _multiline = value;
            }
        }
        /// <summary>
        /// Gets or sets the flag, which determines if words longer than cell width are allowed to be wrapped.
        /// </summary>
        public bool ForceLongWordsWrap
        {
            get
            {
                return _forceLongWordsWrap;
            }
            set
            {
                _forceLongWordsWrap = value;
            }
        }
        /// <summary>
        /// Gets or sets the brush for text color.
        /// </summary>
        public PdfBrush Color
        {
            get
            {
                return _textColor;
            }
            set
            {
                _textColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the font for text in the cell.
        /// </summary>
        public PdfFont Font
        {
            get
            {
                return _font;
            }
            set
            {
                _font = value;
            }
        }
        /// <summary>
        /// Builds the copy through the copy constructor, so it follows the same sharing and reset
        /// rules.
        /// </summary>
        internal override PdfFlowTableCell Clone()
        {
            return new PdfFlowTableStringCell(this);
        }
        /// <summary>
        /// Keeps style, margins, borders and spans but drops the text.
        /// </summary>
        internal override PdfFlowTableCell GetEmptyClone()
        {
            PdfFlowTableStringCell tableCell = this.Clone() as PdfFlowTableStringCell;
            tableCell._content = "";
            return tableCell;
        }
        /// <summary>
        /// Returns the cached cellHeight when asked again for the same width, since the cache is
        /// keyed on width alone. A different width recomputes the height and stores the new width
        /// with it.
        /// </summary>
        internal override double UpdateCellHeight(double width)
        {
            if (widthForCellHeight != width)
            {
                widthForCellHeight = width;
                cellHeight = 0;
                PdfPen leftBorder = GetLeftBorder();
                // Each border adds only half its pen width inside the cell. For example, a 2-point
                // left border takes 1 point.
                double leftBorderWidth = leftBorder != null ? leftBorder.Width / 2 : 0;
                PdfPen topBorder = GetTopBorder();
                double topBorderWidth = topBorder != null ? topBorder.Width / 2 : 0;
                PdfPen rightBorder = GetRightBorder();
                double rightBorderWidth = rightBorder != null ? rightBorder.Width / 2 : 0;
                PdfPen bottomBorder = GetBottomBorder();
                double bottomBorderWidth = bottomBorder != null ? bottomBorder.Width / 2 : 0;
                if (!String.IsNullOrEmpty(_content) && _font != null)
                {
                    // Example: top and bottom margins of 2 and 1-point top and bottom borders give
                    // 2 + 2 + 0.5 + 0.5 = 5. A single-line Helvetica 10 cell then measures 15.
                    cellHeight = InnerMargins.Top + InnerMargins.Bottom + topBorderWidth + bottomBorderWidth;
                    if (_multiline)
                    {
                        // The wrap width is the column width minus both side margins and half of
                        // each side border.
                        cellHeight += PdfTextEngine.GetStringHeight(_content, _font, width - InnerMargins.Left - InnerMargins.Right - rightBorderWidth - leftBorderWidth, _forceLongWordsWrap);
                    }
                    else
                    {
                        // A single-line cell counts exactly one line, taken as the font size.
                        cellHeight += _font.Size;
                    }
                }
                else
                {
                    // Empty or null text, or no font, takes the base class height instead.
                    cellHeight = base.UpdateCellHeight(width);
                }

            }
            return cellHeight;
        }
        /// <summary>
        /// Returns {upper, lower}: the part that fits above height and the remainder for the next
        /// row or page. Every branch builds both parts as fresh copies of this cell, so the initial
        /// values are always replaced.
        /// </summary>
        internal override PdfFlowTableCell[] InsertSplitLine(double width, double height)
        {
            PdfFlowTableStringCell cellLeftPart = null;
            PdfFlowTableStringCell cellRightPart = this;

            if (_multiline)
            {
                PdfPen topBorder = GetTopBorder();
                double topBorderWidth = topBorder != null ? topBorder.Width / 2 : 0;
                PdfPen rightBorder = GetRightBorder();
                double rightBorderWidth = rightBorder != null ? rightBorder.Width / 2 : 0;
                PdfPen leftBorder = GetLeftBorder();
                double leftBorderWidth = leftBorder != null ? leftBorder.Width / 2 : 0;

                // The box height subtracts only the top margin and half the top border. This
                // matches the upper part, whose bottom margin is set to zero.
                string splittedString = PdfTextEngine.GetStringInBox(_content, _font, width - InnerMargins.Left - InnerMargins.Right - rightBorderWidth - leftBorderWidth, height - InnerMargins.Top - topBorderWidth, _forceLongWordsWrap);

                // Substring assumes the returned text is a leading part of _content. For example,
                // if 6 characters fit, the lower part continues from index 6.
                if (splittedString != "")
                {
                    cellLeftPart = new PdfFlowTableStringCell(this);
                    cellLeftPart._content = splittedString;
                    cellLeftPart.InnerMargins.Bottom = 0;
                    cellLeftPart.ColSpan = ColSpan;
                    cellLeftPart.RowSpan = RowSpan;

                    cellRightPart = new PdfFlowTableStringCell(this);
                    cellRightPart._content = _content.Substring(splittedString.Length);
                    cellRightPart.InnerMargins.Top = 0;
                    cellRightPart.ColSpan = ColSpan;
                    cellRightPart.RowSpan = RowSpan;
                }
                else
                {
                    // When nothing fits, the upper part is empty and marked with CurrentLineBreak,
                    // and the lower part keeps the full text.
                    cellLeftPart = new PdfFlowTableStringCell(this);
                    cellLeftPart._content = "";
                    cellLeftPart.InnerMargins.Bottom = 0;
                    cellLeftPart.ColSpan = ColSpan;
                    cellLeftPart.RowSpan = RowSpan;
                    cellLeftPart.CurrentLineBreak = true;

                    cellRightPart = new PdfFlowTableStringCell(this);
                    cellRightPart.InnerMargins.Top = 0;
                    cellRightPart.ColSpan = ColSpan;
                    cellRightPart.RowSpan = RowSpan;
                }

            }
            else
            {
                // A single line cannot be split, so the whole cell goes either up or down. With
                // height1 = 15, a limit of 16 keeps the text in the upper part, while a limit of
                // exactly 15 moves it down because the test is strict.
                double height1 = UpdateCellHeight(width);

                if (height1 < height)
                {
                    cellLeftPart = new PdfFlowTableStringCell(this);
                    cellLeftPart.InnerMargins.Bottom = 0;
                    cellLeftPart.ColSpan = ColSpan;
                    cellLeftPart.RowSpan = RowSpan;

                    cellRightPart = new PdfFlowTableStringCell(this);
                    cellRightPart._content = "";
                    cellRightPart.InnerMargins.Top = 0;
                    cellRightPart.ColSpan = ColSpan;
                    cellRightPart.RowSpan = RowSpan;
                    cellRightPart.CurrentLineBreak = true;
                }
                else
                {
                    cellLeftPart = new PdfFlowTableStringCell(this);
                    cellLeftPart._content = "";
                    cellLeftPart.InnerMargins.Bottom = 0;
                    cellLeftPart.ColSpan = ColSpan;
                    cellLeftPart.RowSpan = RowSpan;
                    cellLeftPart.CurrentLineBreak = true;

                    cellRightPart = new PdfFlowTableStringCell(this);
                    cellRightPart.InnerMargins.Top = 0;
                    cellRightPart.ColSpan = ColSpan;
                    cellRightPart.RowSpan = RowSpan;
                }
            }

            return new PdfFlowTableCell[]
            {
                cellLeftPart,
                cellRightPart
            };
        }

        /// <summary>
        /// Clears the content area and the borders before drawing, so the text is painted over a
        /// cleared area.
        /// </summary>
        internal override void DrawContent(PdfGraphics graphics, int columnNumber, double x, double y, double columnWidth, double rowHeight, double pageWidth, double pageHeight)
        {
            CleanContent(graphics, columnNumber, x, y, columnWidth, rowHeight, pageWidth, pageHeight);

            PdfPen topBorder = GetTopBorder();
            double topBorderWidth = topBorder != null ? topBorder.Width / 2 : 0;
            PdfPen rightBorder = GetRightBorder();
            double rightBorderWidth = rightBorder != null ? rightBorder.Width / 2 : 0;
            PdfPen bottomBorder = GetBottomBorder();
            double bottomBorderWidth = bottomBorder != null ? bottomBorder.Width / 2 : 0;
            PdfPen leftBorder = GetLeftBorder();
            double leftBorderWidth = leftBorder != null ? leftBorder.Width / 2 : 0;

            CleanBorders(graphics, topBorder, rightBorder, bottomBorder, leftBorder, x, y, columnWidth, rowHeight);

            //draw string
            if (_content != null && _font != null && _textColor != null)
            {
                PdfStringAppearanceOptions options = new PdfStringAppearanceOptions();
                options.Brush = _textColor;
                options.Font = _font;

                PdfStringLayoutOptions layoutOptions = new PdfStringLayoutOptions();
                // The default anchor is the inner top-left corner: past the left margin and half
                // the left border, and below the top margin and half the top border.
                layoutOptions.X = x + InnerMargins.Left + leftBorderWidth;
                layoutOptions.Y = y + InnerMargins.Top + topBorderWidth;

                // For single-line text, centre and right alignment move the X anchor. Centre uses
                // the middle of the whole column (x = 100, width 80 gives 140). Right uses the
                // inner right edge. Multiline text keeps the left edge and aligns inside the box
                // set below.
                switch (GetHorizontalAlign(columnNumber))
                {
                    case PdfGraphicAlign.Near:
                        layoutOptions.HorizontalAlign = PdfStringHorizontalAlign.Left;
                        break;
                    case PdfGraphicAlign.Center:
                        layoutOptions.HorizontalAlign = PdfStringHorizontalAlign.Center;
                        if (!_multiline)
                        {
                            layoutOptions.X = x + columnWidth / 2;
                        }
                        break;
                    case PdfGraphicAlign.Far:
                        layoutOptions.HorizontalAlign = PdfStringHorizontalAlign.Right;
                        if (!_multiline)
                        {
                            layoutOptions.X = x + columnWidth - InnerMargins.Right - rightBorderWidth;
                        }
                        break;
                }

                // Vertical alignment follows the same pattern. Single-line text moves Y to the row
                // middle or to the inner bottom edge, while multiline text keeps the top edge.
                switch (GetVerticalAlign(columnNumber))
                {
                    case PdfGraphicAlign.Near:
                        layoutOptions.VerticalAlign = PdfStringVerticalAlign.Top;
                        break;
                    case PdfGraphicAlign.Center:
                        layoutOptions.VerticalAlign = PdfStringVerticalAlign.Middle;
                        if (!_multiline)
                        {
                            layoutOptions.Y = y + rowHeight / 2;
                        }
                        break;
                    case PdfGraphicAlign.Far:
                        layoutOptions.VerticalAlign = PdfStringVerticalAlign.Bottom;
                        if (!_multiline)
                        {
                            layoutOptions.Y = y + rowHeight - InnerMargins.Bottom - bottomBorderWidth;
                        }
                        break;
                }

                // Only multiline text gets a layout box and the long-word wrap flag. Single-line
                // text is placed at the anchor point alone.
                if (_multiline)
                {
                    layoutOptions.Width = columnWidth - InnerMargins.Left - InnerMargins.Right - rightBorderWidth - leftBorderWidth;
                    layoutOptions.Height = rowHeight - InnerMargins.Top - InnerMargins.Bottom - topBorderWidth - bottomBorderWidth;
                    layoutOptions.ForceLongWordsWrap = _forceLongWordsWrap;
                }

                graphics.DrawString(_content, options, layoutOptions);
            }
        }
    }
}
