/*
 * Lays out a table of rows and columns for a flow document: it turns column definitions into
 * absolute widths, measures row heights, fits as many rows as the given height allows, splits a
 * row or a multi-row cell that crosses the bottom edge, and draws the rows placed. SortEditor must
 * run before GenerateStore, because it resets the per-layout counters and rebuilds the working row
 * list, the row heights and the span structure. GenerateStore then records the first and last row
 * of the current part, and ShowSolution and DeleteAddin read those. Header rows live in a nested
 * table that shares the same column array and is laid out and drawn above every part. A per-row
 * byte mask maps each row's cell list onto columns: 0 is a free position, 1 is a position covered
 * by a span, and 2 is the origin of a span.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Core.Exceptions;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.FlowDocument
{
    /// <summary>
    /// Represents the table.
    /// </summary>
    public class PdfFlowTableContent : PdfFlowContent
    {
        #region Members

        /// <summary>
        /// Column definitions; a header table receives the same array reference, so both tables see
        /// any change to these column objects.
        /// </summary>
        PdfFlowTableColumn[] m_Columns;
        /// <summary>
        /// Working row list used by layout and drawing. It starts with the same row objects as
        /// m_Rows and grows when a row is split into an upper and a lower half.
        /// </summary>
        PdfFlowTableRowCollection m_RowsCache;
        /// <summary>
        /// Absolute width of each column, filled by CalculateColumnWidths on every GenerateStore
        /// call.
        /// </summary>
        double[] m_ColumnWidths;
        /// <summary>
        /// Height of each row in m_RowsCache, index for index; InsertRowHeight keeps it aligned
        /// when a split adds a row.
        /// </summary>
        double[] m_RowHeights;
        /// <summary>
        /// One byte array per row with one entry per column, holding 0, 1 or 2 as described for the
        /// mask.
        /// </summary>
        List<byte[]> m_RowColumnMask;
        /// <summary>
        /// Span data keyed by the cell instance that starts the span; only spans larger than one
        /// position after clamping are entered.
        /// </summary>
        Dictionary<PdfFlowTableCell, CellSpanInfo> m_CellSpanMap;
        /// <summary>
        /// Nested table that holds the header rows; it stays null in a table created as a header
        /// table.
        /// </summary>
        PdfFlowTableContent m_HeaderRowsTable;
        PdfFlowTableRowCollection m_Rows;
        /// <summary>
        /// Validated as non-negative by the setter and copied to both halves by DeleteAddin.
        /// </summary>
        double m_MinRowHeight;
        PdfFlowTableCell m_DefaultCell;
        PdfPen m_Border;
        /// <summary>
        /// Number of parts that GenerateStore has placed since the last SortEditor; while it is
        /// above zero, continuation parts omit the top margins.
        /// </summary>
        int m_ContentPartsLayouted;
        /// <summary>
        /// Count of consecutive GenerateStore calls that returned -1. A success clears it, but
        /// SortEditor does not.
        /// </summary>
        int m_LayoutFailures;
        /// <summary>
        /// Index in m_RowsCache of the last row placed in the latest part, or -1 right after
        /// SortEditor.
        /// </summary>
        int m_LastLayoutRow;
        /// <summary>
        /// Index of the first row of the part being laid out; ShowSolution starts drawing from it.
        /// </summary>
        int m_LayoutIteration;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of PdfFlowTableContent class.
        /// </summary>
        protected PdfFlowTableContent()
        {
            m_Rows = new PdfFlowTableRowCollection(this);
            m_CellSpanMap = new Dictionary<PdfFlowTableCell, CellSpanInfo>();
            m_DefaultCell = new PdfFlowTableStringCell();
            // The built-in template is a string cell with an inner margin of 1 on every side, so
            // CreateCell works without a user-supplied DefaultCell.
            m_DefaultCell.InnerMargins = new PdfFlowContentMargins(1d);
            m_ContentPartsLayouted = 0;
            m_LayoutFailures = 0;
        }

        /// <summary>
        /// Initializes a new instance of PdfFlowTableContent class.
        /// </summary>
        /// <param name="columnCount">The count of columns.</param>
        public PdfFlowTableContent(int columnCount) : this()
        {
            // Zero or a negative count throws before any column is created.
            if (columnCount <= 0)
            {
                throw new ArgumentOutOfRangeException("columnCount");
            }

            m_Columns = new PdfFlowTableColumn[columnCount];
            for (int i = 0; i < columnCount; i++)
            {
                m_Columns[i] = new PdfFlowTableColumn();
                // Each column gets an equal percentage of the table, so the shares add up to 100;
                // for example, 4 columns get 25 each.
                m_Columns[i].Width = 100 / (double)columnCount;
                m_Columns[i].WidthIsRelativeToTable = true;
            }
            m_ColumnWidths = new double[columnCount];

            // The header table receives the same array and is built with headerTable true, so it
            // creates no header table of its own and the recursion stops.
            m_HeaderRowsTable = new PdfFlowTableContent(m_Columns, true);
        }

        /// <summary>
        /// Initializes a new instance of PdfFlowTableContent class.
        /// </summary>
        /// <param name="columns">The array of columns.</param>
        public PdfFlowTableContent(PdfFlowTableColumn[] columns) : this(columns, false) { }

        /// <summary>
        /// Initializes a new instance of PdfFlowTableContent class.
        /// </summary>
        /// <param name="columns">The array of columns.</param>
        /// <param name="headerTable">Designates whether this instance is header table.</param>
        private PdfFlowTableContent(PdfFlowTableColumn[] columns, bool headerTable) : this()
        {
            if (columns == null)
            {
                throw new ArgumentNullException("columns");
            }

            // An empty array is rejected, just like a zero count in the other constructor.
            if (columns.Length <= 0)
            {
                throw new ArgumentOutOfRangeException("columns.Length");
            }

            for (int i = 0; i < columns.Length; i++)
            {
                // Every entry is checked, and the exception names the index of the first null
                // entry.
                if (columns[i] == null)
                {
                    throw new ArgumentNullException("columns[" + i + "]");
                }
            }

            // The caller's array is stored as is, so later changes to it also change this table's
            // columns.
            m_Columns = columns;
            m_ColumnWidths = new double[columns.Length];

            // Only a table that is not a header table gets a nested header table; the null checks
            // in the other methods rely on this.
            if (!headerTable)
            {
                m_HeaderRowsTable = new PdfFlowTableContent(columns, true);
            }
        }

        #endregion

        #region Internal Properties

        internal double[] ColumnWidths
        {
            // Returns the internal array itself, which holds the widths from the most recent
            // CalculateColumnWidths call.
            get { return m_ColumnWidths; }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the table columns.
        /// </summary>
        public PdfFlowTableColumn[] Columns
        {
            get { return m_Columns; }
            internal set { m_Columns = value; }
        }

        /// <summary>
        /// Gets a collection of header rows.
        /// </summary>
        public PdfFlowTableRowCollection HeaderRows
        {
            // Header rows are stored in the nested table, so its layout code handles them.
            get { return m_HeaderRowsTable.Rows; }
        }

        /// <summary>
        /// Gets a collection of table rows.
        /// </summary>
        public PdfFlowTableRowCollection Rows
        {
            get { return m_Rows; }
        }

        /// <summary>
        /// Gets or sets the minimum required height of rows.
        /// </summary>
        public double MinRowHeight
        {
            get { return m_MinRowHeight; }
            set
            {
                // Zero is allowed; only negative values throw.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("MinRowHeight");
                }
                m_MinRowHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the default cell.
        /// </summary>
        public PdfFlowTableCell DefaultCell
        {
            get { return m_DefaultCell; }
            // Null is accepted here, but CreateCell then throws.
            set { m_DefaultCell = value; }
        }

        /// <summary>
        /// Gets or sets the border of the content.
        /// </summary>
        public PdfPen Border
        {
            get { return m_Border; }
            set { m_Border = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a new cell of the table using the defined default cell.
        /// </summary>
        /// <param name="cellContent">Content of the new cell.</param>
        public PdfFlowTableCell CreateCell(object cellContent)
        {
            // check if default cell is not null.
            if (m_DefaultCell == null)
            {
                // This explicit check stops the property copies below from failing on a null
                // template.
                throw new NullReferenceException("A new cell cannot be created when DefaultCell is null.");
            }

            // new cell.
            PdfFlowTableCell cell = null;

            // get a string cell.
            PdfFlowTableStringCell stringCell = m_DefaultCell as PdfFlowTableStringCell;

            // The template's concrete type decides which kind of cell is made, and the new cell
            // copies the template's settings.
            if (stringCell != null)
            {
                // a new string cell.
                PdfFlowTableStringCell newStringCell = new PdfFlowTableStringCell();
                newStringCell.Background = stringCell.Background;
                newStringCell.Color = stringCell.Color;
                newStringCell.Content = stringCell.Content;
                newStringCell.Font = stringCell.Font;
                newStringCell.HorizontalAlign = stringCell.HorizontalAlign;
                newStringCell.IsAnchor = stringCell.IsAnchor;
                newStringCell.VerticalAlign = stringCell.VerticalAlign;
                newStringCell.EvenAndOddGroups = stringCell.EvenAndOddGroups;
                // Margins are copied into a new object, so editing the new cell's margins leaves
                // the template unchanged.
                newStringCell.InnerMargins = new PdfFlowContentMargins(stringCell.InnerMargins);
                newStringCell.Multiline = stringCell.Multiline;

                // With null content the template's Content is kept; otherwise the content's
                // ToString result is used, so CreateCell(42) gives the text "42".
                if (cellContent != null)
                {
                    newStringCell.Content = cellContent.ToString();
                }

                cell = newStringCell;

            }
            else
            {
                // get an image cell.
                PdfFlowTableImageCell imageCell = m_DefaultCell as PdfFlowTableImageCell;

                if (imageCell != null)
                {
                    // Content replaces the copied image only when it is a PdfImage; content of any
                    // other type leaves the template's image in place.
                    PdfFlowTableImageCell newImageCell = new PdfFlowTableImageCell(imageCell);
                    PdfImage img = cellContent as PdfImage;
                    if (img != null)
                    {
                        newImageCell.Content = img;
                    }

                    cell = newImageCell;
                }
                else
                {
                    // get an FormXObject cell.
                    PdfFlowTableFormXObjectCell formXObjectCell = m_DefaultCell as PdfFlowTableFormXObjectCell;

                    if (formXObjectCell != null)
                    {
                        // a new FormXObject cell.
                        PdfFlowTableFormXObjectCell newFormXObjectCell = new PdfFlowTableFormXObjectCell(formXObjectCell);
                        // As with images, only a PdfFormXObject replaces the copied content.
                        PdfFormXObject formXObject = cellContent as PdfFormXObject;
                        if (formXObject != null)
                        {
                            newFormXObjectCell.Content = formXObject;
                        }

                        cell = newFormXObjectCell;
                    }
                }
            }

            // copy border.
            if (m_DefaultCell.Borders != null)
            {
                // A new borders object is given to the cell, so the template's Borders instance is
                // not shared with it.
                cell.Borders = new PdfFlowContentBorders();
                cell.Borders.Top = m_DefaultCell.Borders.Top;
                cell.Borders.CloneDialog = m_DefaultCell.Borders.CloneDialog;
                cell.Borders.Bottom = m_DefaultCell.Borders.Bottom;
                cell.Borders.PublishSymbol = m_DefaultCell.Borders.PublishSymbol;
                cell.Borders.Left = m_DefaultCell.Borders.Left;
                cell.Borders.HideSymbol = m_DefaultCell.Borders.HideSymbol;
                cell.Borders.Right = m_DefaultCell.Borders.Right;
                cell.Borders.FormatFile = m_DefaultCell.Borders.FormatFile;
            }

            // The cell is returned without being added to any row; the caller places it.
            return cell;
        }

        /// <summary>
        /// Gets the size required to draw the content.
        /// </summary>
        /// <param name="width">Available width.</param>
        public override double GetContentHeight(double width)
        {
            // The result is cached per width, so repeated calls with the same width skip layout.
            // Calling this resets the layout state through SortEditor whenever the width changes.
            if (widthForContentHeight != width)
            {
                widthForContentHeight = width;
                double h = 0;

                var areas = new PdfVisualRectangle[3] {
                    new PdfVisualRectangle(),
                    new PdfVisualRectangle(),
                    new PdfVisualRectangle()
                };


                // sort contents and margins.
                SortEditor();
                // A very large height lets all rows fit into one part, so the outer area comes out
                // as the full table height.
                GenerateStore(0, 0, width, 999999999, areas, ref h);

                // areas[2] is the outer area, including the inner and outer margins and the
                // header.
                contentHeight = areas[2].Height;

            }
            return contentHeight;
        }

        /// <summary>
        /// Splits the table into the part that fits into width by height and the remainder. The
        /// result is a pair of tables in which either entry can be null.
        /// </summary>
        internal override PdfFlowContent[] DeleteAddin(double width, double height)
        {
            // two portions of the content.
            var list = new PdfFlowContent[2];

            double contentHeight = 0;

            var areas = new PdfVisualRectangle[3] {
                new PdfVisualRectangle(),
                new PdfVisualRectangle(),
                new PdfVisualRectangle()
            };


            // sort contents and margins.
            SortEditor();
            // The result is -1 when no row fits, 0 when only some rows fit, and 1 when the whole
            // table fits.
            int result = GenerateStore(0, 0, width, height, areas, ref contentHeight);

            if (result == -1)
            {
                // Nothing fits, so the whole table moves on as the second entry.
                list[0] = null;
                list[1] = this;
            }
            else if (result == 0)
            {
                // The first half copies the table's settings and gets rows 0 to m_LastLayoutRow of
                // the working list, which may end with the upper half of a split row.
                PdfFlowTableContent corrFirstTable = new PdfFlowTableContent(m_Columns);
                corrFirstTable.DefaultCell = m_DefaultCell;
                corrFirstTable.Background = Background;
                corrFirstTable.Border = m_Border;
                corrFirstTable.MinRowHeight = MinRowHeight;
                if (OuterMargins != null)
                {
                    corrFirstTable.OuterMargins = new PdfFlowContentMargins(OuterMargins);
                    // The first half has no bottom margin and the second half no top margin, so
                    // the two parts join without a gap at the break.
                    corrFirstTable.OuterMargins.Bottom = 0;
                }
                if (InnerMargins != null)
                {
                    corrFirstTable.InnerMargins = new PdfFlowContentMargins(InnerMargins);
                    corrFirstTable.InnerMargins.Bottom = 0;
                }

                // Example: with rows 0 to 4, row 3 is split, so the cache becomes 0,1,2,3a,3b,4
                // and m_LastLayoutRow is 3. The first half gets 0 to 3a and the second half gets
                // 3b and 4.
                for (int i = 0; i <= m_LastLayoutRow; i++)
                {
                    corrFirstTable.Rows.Add(m_RowsCache[i].Clone());
                }

                // Both halves get clones of the header rows, so the header repeats on each part.
                for (int i = 0; i < HeaderRows.Count; i++)
                {
                    corrFirstTable.HeaderRows.Add(HeaderRows[i].Clone());
                }

                PdfFlowTableContent corrSecondTable = new PdfFlowTableContent(m_Columns);
                corrSecondTable.DefaultCell = m_DefaultCell;
                corrSecondTable.Background = Background;
                corrSecondTable.Border = m_Border;
                corrSecondTable.MinRowHeight = MinRowHeight;


                if (OuterMargins != null)
                {
                    corrSecondTable.OuterMargins = new PdfFlowContentMargins(OuterMargins);
                    corrSecondTable.OuterMargins.Top = 0;
                }
                if (InnerMargins != null)
                {
                    corrSecondTable.InnerMargins = new PdfFlowContentMargins(InnerMargins);
                    corrSecondTable.InnerMargins.Top = 0;
                }

                for (int i = m_LastLayoutRow + 1; i < m_RowsCache.Count; i++)
                {
                    corrSecondTable.Rows.Add(m_RowsCache[i].Clone());
                }

                for (int i = 0; i < HeaderRows.Count; i++)
                {
                    corrSecondTable.HeaderRows.Add(HeaderRows[i].Clone());
                }



                list[0] = corrFirstTable;
                list[1] = corrSecondTable;
            }
            else
            {
                // The whole table fits, so this instance is returned unchanged.
                list[0] = this;
                list[1] = null;
            }

            return list;

        }

        /// <summary>
        /// Prepares a fresh layout: it resets the part counters, takes row heights from each row's
        /// MinHeight, rebuilds the working row list and rebuilds the mask and span map. It must
        /// precede GenerateStore.
        /// </summary>
        internal override void SortEditor()
        {
            // sort the header row content.
            if (m_HeaderRowsTable != null && m_HeaderRowsTable.Rows.Count > 0)
            {
                // The header table takes this table's background and border before its own
                // preparation.
                m_HeaderRowsTable.Background = Background;
                m_HeaderRowsTable.Border = m_Border;
                m_HeaderRowsTable.SortEditor();
            }

            m_ContentPartsLayouted = 0;
            m_LayoutIteration = 0;
            // -1 makes the first GenerateStore call start at row 0, because m_LayoutIteration is
            // set to m_LastLayoutRow + 1.
            m_LastLayoutRow = -1;

            // row heights.
            m_RowHeights = new double[m_Rows.Count];

            for (int i = 0; i < m_RowHeights.Length; i++)
            {
                m_RowHeights[i] = m_Rows[i].MinHeight;
            }

            // rows for splitting.
            m_RowsCache = new PdfFlowTableRowCollection(this);
            for (int i = 0; i < m_Rows.Count; i++)
            {
                // The cache holds the same row objects as m_Rows until a split replaces or inserts
                // rows.
                m_RowsCache.Add(m_Rows[i]);
            }

            // CreateStructure reads m_Rows, which matches the cache at this point.
            CreateStructure();
        }

        /// <summary>
        /// Places the rows from m_LayoutIteration onward into height. It fills areas[0] with the
        /// cell area, areas[1] with the area inside the outer margins, and areas[2] with the outer
        /// area, and returns -1, 0 or 1 as DeleteAddin expects.
        /// </summary>
        internal override int GenerateStore(double left, double top, double width,
            double height, PdfVisualRectangle[] areas, ref double usedHeight)
        {
            double headerHeight = 0;
            double iHeight = height;
            // The header is laid out first into the same areas array, and its outer height is
            // subtracted from the height left for rows.
            if (m_HeaderRowsTable != null && m_HeaderRowsTable.Rows.Count > 0)
            {
                // sort the header row content.
                m_HeaderRowsTable.SortEditor();

                // don't draw header row content bottom margin initially.
                m_HeaderRowsTable.OuterMargins = new PdfFlowContentMargins(OuterMargins);
                // The header gets copies of the table margins without a bottom margin, so no gap
                // opens between the header and the first row.
                m_HeaderRowsTable.OuterMargins.Bottom = 0;

                // do not draw inner content bottom outer content top margins.
                m_HeaderRowsTable.InnerMargins = new PdfFlowContentMargins(InnerMargins);
                m_HeaderRowsTable.InnerMargins.Bottom = 0;

                // On continuation parts the header also drops its top margins, just as the rows
                // do.
                if (m_ContentPartsLayouted > 0)
                {
                    m_HeaderRowsTable.OuterMargins.Top = 0;
                    m_HeaderRowsTable.InnerMargins.Top = 0;
                }

                // The header writes into areas here; its height is read from areas[2] before this
                // table overwrites the same array below.
                m_HeaderRowsTable.GenerateStore(left, top, width, height,
                    areas, ref usedHeight);

                // calculate remaining height.
                iHeight -= areas[2].Height;

                // calculate the total header height.
                headerHeight = areas[2].Height;
            }

            // The part starts right after the last row placed by the previous call.
            m_LayoutIteration = m_LastLayoutRow + 1;

            // total cols width.
            double w = width - (OuterMargins.Left + OuterMargins.Right);

            // table width without margins.
            double tempTableWidth = w - (InnerMargins.Left + InnerMargins.Right);

            // The returned sum of column widths can be smaller than the available width when
            // percentages total less than 100 and no column has zero width.
            double tableWidth = CalculateColumnWidths(tempTableWidth);

            // calculate row heights.
            CalculateRowHeights(iHeight);

            // add content top margins.
            double contentHeight = OuterMargins.Top + InnerMargins.Top;

            // don't add content top margins if the header table is not empty.
            if (m_ContentPartsLayouted > 0 || (m_HeaderRowsTable != null && m_HeaderRowsTable.Rows.Count > 0))
            {
                contentHeight = 0;
            }

            // number of rows that fits into current page.
            int partRowCount = 0;

            // height of the row.
            double splitHeight = 0;

            // add rows that fits in this page.
            partRowCount = m_LayoutIteration;
            // Adds row heights until the next row would overflow iHeight.
            for (; partRowCount < m_RowsCache.Count; partRowCount++)
            {
                splitHeight = m_RowHeights[partRowCount];

                // if this row doesn't fit into the page
                if (contentHeight + splitHeight > iHeight)
                {
                    // if the first row doesn't fit into the page.
                    if (partRowCount == m_LayoutIteration)
                    {
                        // The first row of a part does not fit and cannot be split. It throws if a
                        // part was already placed or after three consecutive failures; for
                        // example, failure counts 0, 1 and 2 each return -1 and count 3 throws.
                        if (!m_RowsCache[partRowCount].CanSplit || !m_RowsCache[partRowCount].EnableRowSplit)
                        {
                            // if there had been some layout attempts yet then the content cannot be layouted. 
                            if (m_ContentPartsLayouted > 0 || m_LayoutFailures > 2)
                            {
                                throw new PdfInvalidFlowLayoutException("Table layout cannot be performed because a row cannot be fitted in the available space.");
                            }
                        }
                    }

                    // try to split the row.
                    bool rowSplit = false;
                    var remainingHeight = iHeight - contentHeight;
                    // A row is split only when the space left is larger than its MinHeight and
                    // splitting is enabled on it.
                    if ((remainingHeight > m_RowsCache[partRowCount].MinHeight) && m_RowsCache[partRowCount].EnableRowSplit)
                    {
                        var rows = SplitRow(m_RowsCache[partRowCount], remainingHeight);

                        // A null upper half means SplitRow found nothing that could be divided, so
                        // the row stays whole and moves to the next part.
                        if (rows[0] != null)
                        {
                            // The upper half takes exactly the remaining space. The lower half
                            // gets a copy of the mask row and a zero height, which
                            // CalculateRowHeights recomputes at the start of the next part.
                            m_RowHeights[partRowCount] = remainingHeight;
                            DuplicateRowMask(partRowCount);
                            InsertRowHeight(partRowCount + 1, 0);
                            m_RowsCache[partRowCount] = rows[0];
                            m_RowsCache.Insert(partRowCount + 1, rows[1]);

                            contentHeight = iHeight;
                            rowSplit = true;
                            // The page is counted as full, and the upper half becomes the last row
                            // of this part.
                            ++partRowCount;
                        }
                    }

                    // reorganize cell spans.
                    SplitCellSpans(partRowCount - 1, rowSplit);

                    break;
                }

                // update content height.
                contentHeight += splitHeight;
            }

            // append header height.
            contentHeight += headerHeight;


            // if no rows fit.
            if (partRowCount == 0)
            {
                ++m_LayoutFailures;
                return -1;
            }

            areas[0].Left = left + OuterMargins.Left + InnerMargins.Left;
            areas[0].Top = top;
            areas[0].Width = tableWidth;
            areas[0].Height = contentHeight;

            // On the first part the cell area begins below the outer and inner top margins, and
            // the background area begins below the outer top margin.
            if (m_ContentPartsLayouted == 0)
            {
                areas[0].Top += OuterMargins.Top + InnerMargins.Top;
                areas[0].Height -= OuterMargins.Top + InnerMargins.Top;
            }

            areas[1].Left = left + OuterMargins.Left;
            areas[1].Top = top;
            areas[1].Width = tableWidth + InnerMargins.Left + InnerMargins.Right;
            areas[1].Height = contentHeight;

            if (m_ContentPartsLayouted == 0)
            {
                areas[1].Top += OuterMargins.Top;
                areas[1].Height -= OuterMargins.Top;
            }

            areas[2].Left = left;
            areas[2].Top = top;
            areas[2].Width = tableWidth + InnerMargins.Left + InnerMargins.Right + OuterMargins.Left + OuterMargins.Right;
            areas[2].Height = contentHeight;

            usedHeight = contentHeight;


            ++m_ContentPartsLayouted;
            // A successful part clears the failure count, so later failures are counted afresh.
            m_LayoutFailures = 0;

            // remember last processed row.
            m_LastLayoutRow = partRowCount - 1;

            // not all table parts processed.
            if (partRowCount < m_RowsCache.Count) return 0;

            // add inner content bottom margins.
            areas[1].Height += InnerMargins.Bottom;

            // Bottom margins can push an area past the available height, and it is clamped. For
            // example, with height 500, a background height of 498 plus an inner bottom margin of
            // 5 becomes 500.
            if (areas[1].Height > height)
            {
                areas[1].Height = height;
            }

            // add table bottom margins.
            areas[2].Height += InnerMargins.Bottom + OuterMargins.Bottom;

            if (areas[2].Height > height)
            {
                areas[2].Height = height;
            }

            usedHeight = areas[2].Height;

            // entire table laid out successfully.
            return 1;

        }

        /// <summary>
        /// Draws the part chosen by the latest GenerateStore call, using the same areas array
        /// together with its stored row range, heights, widths and span map.
        /// </summary>
        internal override void ShowSolution(PdfGraphics graphics, double left, double top,
            double width, double height, PdfVisualRectangle[] areas)
        {
            // draw background of the table.
            if (Background != null)
            {
                // The background fills areas[1], which spans the inner margins but not the outer
                // ones.
                graphics.DrawRectangle(Background, areas[1].Left, areas[1].Top, areas[1].Width, areas[1].Height);
            }

            double headerContentHeight = 0;

            // draw header row content.
            if (m_HeaderRowsTable != null && m_HeaderRowsTable.Rows.Count > 0)
            {
                // draw header row content.
                m_HeaderRowsTable.ShowSolution(graphics, left, top, width, height, areas);

                // The header's height without its margins is used as the offset from the top of
                // the cell area to the first data row.
                headerContentHeight = m_HeaderRowsTable.GetContentHeight(width, true) - m_HeaderRowsTable.OuterMargins.Top -
                    m_HeaderRowsTable.OuterMargins.Bottom - m_HeaderRowsTable.InnerMargins.Top - m_HeaderRowsTable.InnerMargins.Bottom;
            }

            PdfFlowTableCell cell = null;

            double y = areas[0].Top + headerContentHeight;
            double rowHeight = 0;

            // Only rows m_LayoutIteration to m_LastLayoutRow belong to this part.
            for (int i = m_LayoutIteration; i <= m_LastLayoutRow; i++)
            {
                var x = areas[0].Left;
                rowHeight = m_RowHeights[i];

                for (int j = 0; j < m_Columns.Length; j++)
                {
                    // get cell which is placed to a current place.
                    cell = GetCell(i, j);

                    if (cell != null)
                    {
                        double w = m_ColumnWidths[j];
                        double h = rowHeight;

                        // A spanning cell is drawn with the merged width and height from its span
                        // entry instead of a single column and row.
                        if (m_CellSpanMap.ContainsKey(cell))
                        {
                            CellSpanInfo spanInfo = m_CellSpanMap[cell];
                            w = spanInfo.Width;
                            h = spanInfo.Height;
                        }

                        cell.DrawContent(graphics, j, x, y, w, h);

                    }

                    // x moves by the column width even where no cell was drawn, so the following
                    // columns stay aligned.
                    x += m_ColumnWidths[j];
                }

                y += rowHeight;
            }
        }

        #endregion

        #region Layout Anaysis

        /// <summary>
        /// Builds the mask and span map from m_Rows. Each cell that asks for more than one column
        /// or row is placed at the first free positions and marks the area it covers.
        /// </summary>
        private void CreateStructure()
        {
            // clear cell span map.
            m_CellSpanMap.Clear();

            m_RowColumnMask = new List<byte[]>();
            for (int i = 0; i < m_Rows.Count; i++)
            {
                m_RowColumnMask.Add(new byte[m_Columns.Length]);
            }

            for (int i = 0; i < m_Rows.Count; i++)
            {
                var row = m_Rows[i];

                for (int j = 0; j < row.Cells.Count; j++)
                {
                    var cell = row.Cells[j];

                    // if a cell uses merges by columns or by rows.
                    if (cell.ColSpan > 1 || cell.RowSpan > 1)
                    {

                        int noninitiatedColumn = -1;
                        int columnIndex = -1;

                        // The j-th cell in a row's list lands on the j-th position whose mask
                        // value is not 1. For example, with mask [0,1,1,0], cell 1 goes to column
                        // 3.
                        for (int k = 0; k < m_Columns.Length; k++)
                        {
                            if (m_RowColumnMask[i][k] != 1)
                            {
                                ++noninitiatedColumn;
                                if (noninitiatedColumn == j)
                                {
                                    columnIndex = k;
                                    break;
                                }
                            }
                        }

                        if (columnIndex >= 0)
                        {
                            // Spans are clamped to the table. For example, RowSpan 5 at row 8 of a
                            // 10-row table covers only rows 8 and 9.
                            int endRow = Math.Min(m_Rows.Count, i + (int)cell.RowSpan);
                            int endColumn = Math.Min(m_Columns.Length, columnIndex + (int)cell.ColSpan);

                            // A span that shrinks to one position after clamping is left out of
                            // the map.
                            if (endRow - i > 1 || endColumn - columnIndex > 1)
                            {
                                // check cell.
                                bool occupied = false;

                                // If any covered position is already marked, the span is not
                                // recorded, and the cell is placed like a single cell.
                                for (int r = i; r < endRow && !occupied; r++)
                                {
                                    for (int c = columnIndex; c < endColumn && !occupied; c++)
                                    {
                                        occupied = (m_RowColumnMask[r][c] != 0);
                                    }
                                }

                                // if all cells merged into this cell are empty (not used yet).
                                if (!occupied)
                                {
                                    // mark all cells are using
                                    for (int r = i; r < endRow; r++)
                                    {
                                        for (int c = columnIndex; c < endColumn; c++)
                                        {
                                            m_RowColumnMask[r][c] = 1;
                                        }
                                    }

                                    // The origin is marked 2 after the area is filled with 1, so
                                    // GetCell and GetColumnIndex count it as a position holding a
                                    // cell.
                                    m_RowColumnMask[i][columnIndex] = 2;

                                    CellSpanInfo info = new CellSpanInfo();
                                    info.Cell = cell;
                                    info.Row = i;
                                    info.Column = columnIndex;
                                    info.RowSpan = endRow - i;
                                    info.ColSpan = endColumn - columnIndex;

                                    // The map is keyed by cell instance, so the same instance used
                                    // twice keeps only the last entry.
                                    m_CellSpanMap[cell] = info;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Widths are assigned in three passes: absolute widths first, then percentages of
        /// tableWidth, and finally the remainder split evenly among columns whose Width is 0. The
        /// method returns the total assigned width.
        /// </summary>
        private double CalculateColumnWidths(double tableWidth)
        {
            double specifiedWidth = 0;
            double calculatedSpecifiedWidth = 0;
            double nullAverageColumnCount = 0;

            // get table width.
            for (int i = 0; i < m_Columns.Length; i++)
            {
                if (!m_Columns[i].WidthIsRelativeToTable)
                {
                    m_ColumnWidths[i] = m_Columns[i].Width;
                    specifiedWidth += m_ColumnWidths[i];
                }

                // A column of width 0 is counted here whether it is absolute or relative; its
                // width is assigned in the last pass.
                if (m_Columns[i].Width == 0)
                {
                    ++nullAverageColumnCount;
                }
            }

            // double check
            if (specifiedWidth > tableWidth)
            {
                throw new PdfInvalidFlowLayoutException("Table layout cannot be performed because the column widths are larger than table width.");
            }

            calculatedSpecifiedWidth = specifiedWidth;

            // get table width.
            for (int i = 0; i < m_Columns.Length; i++)
            {
                if (m_Columns[i].WidthIsRelativeToTable)
                {
                    // For example, with tableWidth 500 a relative column of 50 gets 250.
                    m_ColumnWidths[i] = tableWidth * m_Columns[i].Width / 100.0;
                    calculatedSpecifiedWidth += m_ColumnWidths[i];
                }
            }

            // double check
            if ((calculatedSpecifiedWidth - tableWidth) > 0.1)
            {
                throw new PdfInvalidFlowLayoutException("Table layout cannot be performed because the column widths are larger than table width.");
            }

            // average columns.
            if (nullAverageColumnCount > 0)
            {
                // For example, with tableWidth 500, an absolute column of 100 and a relative
                // column of 50 percent using 350, a single zero-width column gets 150 and the
                // total returned is 500.
                double ColumnWidth = (tableWidth - calculatedSpecifiedWidth) / nullAverageColumnCount;

                // update with average column width.
                for (int i = 0; i < m_Columns.Length; i++)
                {
                    if (m_Columns[i].Width == 0)
                    {
                        m_ColumnWidths[i] = ColumnWidth;
                        calculatedSpecifiedWidth += ColumnWidth;
                    }
                }
            }

            return calculatedSpecifiedWidth;
        }

        /// <summary>
        /// Recomputes the heights of the rows from m_LayoutIteration onward. Each row becomes as
        /// tall as its tallest single-row cell, and spans taller than their rows enlarge the last
        /// row they cover.
        /// </summary>
        private void CalculateRowHeights(double remainingHeight)
        {
            // initialize row heights with min height.
            for (int i = m_LayoutIteration; i < m_RowsCache.Count; i++)
            {
                // Resetting to MinHeight also replaces the zero height inserted for the lower half
                // of a split row.
                m_RowHeights[i] = m_RowsCache[i].MinHeight;
            }

            // iterate en get height of each row and layout.
            for (int i = m_LayoutIteration; i < m_RowsCache.Count; i++)
            {
                double rowHeight = m_RowHeights[i];
                double cellHeight = 0;

                for (int j = 0; j < m_Columns.Length; j++)
                {
                    PdfFlowTableCell cell = GetCell(i, j);

                    if (cell != null)
                    {
                        double cellWidth = 0;
                        // The cell is measured at the total width of the columns it covers,
                        // clamped to the last column.
                        int lastKey = Math.Min(j + (int)cell.ColSpan, m_Columns.Length);

                        // get width of all columns merged by this cell.
                        for (int k = j; k < lastKey; k++)
                        {
                            cellWidth += m_ColumnWidths[k];
                        }

                        cellHeight = cell.UpdateCellHeight(cellWidth);

                        // update cell mask record.
                        if (m_CellSpanMap.ContainsKey(cell))
                        {
                            CellSpanInfo cellSpanInfo = m_CellSpanMap[cell];
                            cellSpanInfo.Width = cellWidth;

                            cellSpanInfo.Height = 0;

                            // The span height starts as the sum of the current heights of its
                            // rows, clamped to the working list, and grows to the cell's need if
                            // that is larger.
                            lastKey = Math.Min(i + (int)cell.RowSpan, m_RowsCache.Count);

                            for (int k = i; k < lastKey; k++)
                            {
                                cellSpanInfo.Height += m_RowHeights[k];
                            }

                            if (cellSpanInfo.Height < cellHeight)
                            {
                                cellSpanInfo.Height = cellHeight;
                            }

                            // a cell spanning several rows does not enlarge this row.
                            if (cellSpanInfo.RowSpan > 1)
                            {
                                // A cell spanning several rows does not enlarge the current row;
                                // its extra need is handled in the pass below. A cell spanning
                                // columns only still does.
                                cellHeight = 0;
                            }
                        }
                    }

                    if (cellHeight > rowHeight)
                    {
                        rowHeight = cellHeight;
                    }
                }

                if (rowHeight > m_RowHeights[i])
                {
                    m_RowHeights[i] = rowHeight;
                }
            }

            // cell span heights must be proportional to height of the rows.
            double cellSpanRowsHeight = 0;

            // For example, a span over rows of 20 and 30 whose cell needs 70 adds 20 to the second
            // row, making it 50.
            foreach (var cell in m_CellSpanMap)
            {
                CellSpanInfo info = cell.Value;

                cellSpanRowsHeight = 0;

                for (int i = info.Row; i < info.Row + info.RowSpan; i++)
                {
                    cellSpanRowsHeight += m_RowHeights[i];
                }

                if (info.Height < cellSpanRowsHeight)
                {
                    info.Height = cellSpanRowsHeight;
                }
                else
                {
                    // expand row height value.
                    m_RowHeights[info.Row + info.RowSpan - 1] += info.Height - cellSpanRowsHeight;
                }
            }
        }

        /// <summary>
        /// Inserts one height and shifts later entries. For example, [10,20,30] with index 2 and
        /// height 0 becomes [10,20,0,30].
        /// </summary>
        private void InsertRowHeight(int rowIndex, double height)
        {
            double[] heights = new double[m_RowHeights.Length + 1];

            Array.Copy(m_RowHeights, 0, heights, 0, rowIndex);
            Array.Copy(m_RowHeights, rowIndex, heights, rowIndex + 1, m_RowHeights.Length - rowIndex);
            heights[rowIndex] = height;

            m_RowHeights = heights;
        }

        /// <summary>
        /// The lower half of a split row starts with the same coverage as the row it came from.
        /// </summary>
        private void DuplicateRowMask(int rowIndex)
        {
            byte[] mask = new byte[m_Columns.Length];

            Array.Copy(m_RowColumnMask[rowIndex], mask, mask.Length);

            m_RowColumnMask.Insert(rowIndex + 1, mask);
        }

        /// <summary>
        /// In the row below rowIndex, the first covered position of each run that has no origin
        /// becomes an origin (2). This lets a span continuing from above start in this row. For
        /// example, [0,1,1,0,1] becomes [0,2,1,0,2].
        /// </summary>
        private void UpdateSplitRowMask(int rowIndex)
        {
            // get mask of splitted row.
            byte[] mask = m_RowColumnMask[rowIndex + 1];

            bool spanInitializeToTop = true;

            for (int i = 0; i < mask.Length; i++)
            {
                if (mask[i] == 2)
                {
                    spanInitializeToTop = false;
                }
                if (mask[i] == 1)
                {
                    if (spanInitializeToTop)
                    {
                        mask[i] = 2;
                        spanInitializeToTop = false;
                    }
                }
                if (mask[i] == 0)
                {
                    spanInitializeToTop = true;
                }
            }
        }

        /// <summary>
        /// After rowIndex, the last row of the part, spans are sorted into three groups: spans
        /// ending at that row stay as they are, spans crossing it are divided into an upper and a
        /// lower cell, and spans below it move down one row when a split inserted a row.
        /// </summary>
        private void SplitCellSpans(int rowIndex, bool rowSplit)
        {
            // split the dictionary into two collection.
            // one for the cell span information of this row of the cell and cells upper part. 
            // another one for the cell span information of lower rows.
            Dictionary<PdfFlowTableCell, CellSpanInfo> keepRowSet = new Dictionary<PdfFlowTableCell, CellSpanInfo>();
            List<CellSpanInfo> nextRowCells = new List<CellSpanInfo>();

            foreach (var cellSpan in m_CellSpanMap)
            {
                var spanInfo = cellSpan.Value;

                // if the cell span influences the row.
                if (spanInfo.Row <= rowIndex && rowIndex < spanInfo.Row + spanInfo.RowSpan)
                {
                    // if this is the last row of the cell.
                    if (rowIndex == (spanInfo.Row + spanInfo.RowSpan - 1) && !rowSplit)
                    {
                        // keep it in the upper part.
                        keepRowSet[cellSpan.Key] = cellSpan.Value;
                        continue;
                    }

                    // the cell continues below the row, so it has to be split.
                    nextRowCells.Add(spanInfo);
                }
                else
                {
                    // if the cell begins lower than the level of the row.
                    if (spanInfo.Row > rowIndex)
                    {
                        // A split inserted a row after rowIndex, so spans starting lower move down
                        // by one. CellSpanInfo is a class, so the kept entry carries the change.
                        if (rowSplit)
                        {
                            ++spanInfo.Row;
                        }
                    }

                    // keep it unchanged.
                    keepRowSet[cellSpan.Key] = cellSpan.Value;
                }
            }

            var comparer = new CellSpanColumnComparer();
            // Spans are sorted by column so that the i-th one is matched with the i-th origin in
            // the mask of the row below.
            nextRowCells.Sort(comparer);
            for (int i = 0; i < nextRowCells.Count; i++)
            {
                var spanInfo = nextRowCells[i];

                // if this cell is affected by the spliitted row.
                if (spanInfo.Row <= rowIndex && rowIndex < spanInfo.Row + spanInfo.RowSpan)
                {
                    // calculate the cell height merged into this row.
                    double upperHeight = 0;
                    // For example, a span starting at row 2 with rows of 20 and 25 up to rowIndex
                    // 3 gets an upper height of 45.
                    for (int j = spanInfo.Row; j <= rowIndex; j++)
                    {
                        upperHeight += m_RowHeights[j];
                    }

                    // split the cell.
                    PdfFlowTableCell[] cells;
                    cells = spanInfo.Cell.InsertSplitLine(spanInfo.Width, upperHeight);

                    // if a cell cannot be splitted then insert an empty cell.
                    if (cells[0] == null)
                    {
                        // If the cell gives no upper piece, an empty clone takes its place, so the
                        // upper span still occupies its area.
                        cells[0] = spanInfo.Cell.GetEmptyClone();
                    }

                    CellSpanInfo upper = new CellSpanInfo();
                    upper.Cell = cells[0];
                    upper.Column = spanInfo.Column;
                    upper.ColSpan = spanInfo.ColSpan;
                    upper.Row = spanInfo.Row;
                    upper.RowSpan = rowIndex - spanInfo.Row + 1;
                    upper.Width = spanInfo.Width;
                    upper.Height = upperHeight;

                    // The cell's own ColSpan and RowSpan are set to the new counts, so a later
                    // CreateStructure on a split table builds matching spans.
                    upper.Cell.ColSpan = (uint)upper.ColSpan;
                    upper.Cell.RowSpan = (uint)upper.RowSpan;

                    // initialize the cell span data for the lower part cell.
                    CellSpanInfo below = new CellSpanInfo();
                    below.Cell = cells[1];
                    below.Column = spanInfo.Column;
                    below.ColSpan = spanInfo.ColSpan;
                    below.Row = rowIndex + 1;
                    // Example: a 4-row span from row 2 cut after row 3 gets an upper RowSpan of 2
                    // and a lower RowSpan of 2. With a split row it is 3, because the lower half
                    // of row 3 lies inside the span.
                    below.RowSpan = spanInfo.RowSpan - upper.RowSpan;
                    if (rowSplit)
                    {
                        below.RowSpan++;
                    }

                    below.Width = spanInfo.Width;
                    below.Height = spanInfo.Height - upperHeight;

                    below.Cell.ColSpan = (uint)below.ColSpan;
                    below.Cell.RowSpan = (uint)below.RowSpan;

                    keepRowSet[cells[0]] = upper;
                    keepRowSet[cells[1]] = below;

                    // calculate mask.
                    UpdateSplitRowMask(rowIndex);
                    // columnIndex counts positions with mask value 0 or 2, which gives the index
                    // in the row's cell list where the lower cell is inserted.
                    byte[] mask = m_RowColumnMask[rowIndex + 1];
                    int columnIndex = -1;
                    int notInitializedColumn = 0;

                    for (int j = 0; j < mask.Length; j++)
                    {
                        if (mask[j] == 2)
                        {
                            ++columnIndex;
                            ++notInitializedColumn;
                            if (i == notInitializedColumn - 1)
                            {
                                // The row below is padded with nulls so that Insert receives an
                                // index no greater than the list count.
                                while (columnIndex > m_RowsCache[rowIndex + 1].Cells.Count)
                                {
                                    m_RowsCache[rowIndex + 1].Cells.Add(null);
                                }

                                m_RowsCache[rowIndex + 1].Cells.Insert(columnIndex, below.Cell);
                            }
                        }
                        if (mask[j] == 0)
                        {
                            ++columnIndex;
                        }
                    }

                    // The upper cell replaces the original in the row where the span starts. When
                    // that row lies above rowIndex, the row is cloned first and the clone is
                    // placed in the cache.
                    if (spanInfo.Row == rowIndex)
                    {
                        int index = m_RowsCache[rowIndex].Cells.IndexOf(spanInfo.Cell);
                        m_RowsCache[rowIndex].Cells[index] = upper.Cell;
                    }
                    else
                    {
                        var row = m_RowsCache[spanInfo.Row].Clone();
                        int index = m_RowsCache[spanInfo.Row].Cells.IndexOf(spanInfo.Cell);
                        m_RowsCache[spanInfo.Row] = row;
                        row.Cells[index] = upper.Cell;
                    }
                }
            }

            // The new map holds only the kept spans and the upper and lower halves; the divided
            // original spans are dropped.
            m_CellSpanMap = keepRowSet;

        }

        /// <summary>
        /// Returns the cell that starts at a position, or null. Spans are checked first: a position
        /// inside a span yields the span cell only at its origin. Otherwise the position is mapped
        /// through the mask to the row's cell list.
        /// </summary>
        private PdfFlowTableCell GetCell(int rowIndex, int columnIndex)
        {
            PdfFlowTableCell resultCell = null;

            foreach (var cellSpan in m_CellSpanMap)
            {
                if (rowIndex >= cellSpan.Value.Row && rowIndex < (cellSpan.Value.Row + cellSpan.Value.RowSpan)
                    && columnIndex >= cellSpan.Value.Column && columnIndex < (cellSpan.Value.Column + cellSpan.Value.ColSpan))
                {
                    if (rowIndex == cellSpan.Value.Row && columnIndex == cellSpan.Value.Column)
                    {
                        return cellSpan.Key;
                    }

                    return null;
                }
            }
            // check bounds and return null if checking cell is not in table boundaries.
            if (rowIndex >= m_RowsCache.Count || columnIndex >= m_Columns.Length)
            {
                return null;
            }

            int cellIndex = -1;
            // cellIndex is the number of non-1 positions up to the column, minus one. For example,
            // mask [0,1,0] maps column 2 to Cells[1].
            for (int i = 0; i <= columnIndex; i++)
            {
                if (m_RowColumnMask[rowIndex][i] != 1)
                {
                    ++cellIndex;
                }
            }

            // Rows with fewer cells than positions yield null for the missing ones.
            if ((cellIndex >= 0) && (cellIndex < m_RowsCache[rowIndex].Cells.Count))
            {
                resultCell = m_RowsCache[rowIndex].Cells[cellIndex];
            }

            return resultCell;
        }

        /// <summary>
        /// The reverse of GetCell: it turns a cell's index in its row's list into a column by
        /// counting positions with mask value 0 or 2. For example, mask [2,1,0] with list index 1
        /// gives column 2. It returns -1 when no column matches.
        /// </summary>
        internal int GetColumnIndex(PdfFlowTableCell cell)
        {
            int columnMap = -1;
            int rowIndex = m_RowsCache.IndexOf(cell.Row);
            int notInitializedColumn = cell.Row.Cells.IndexOf(cell);

            for (int i = 0; i < m_Columns.Length; i++)
            {
                if (m_RowColumnMask[rowIndex][i] == 2 || m_RowColumnMask[rowIndex][i] == 0)
                {
                    ++columnMap;
                }

                if (columnMap == notInitializedColumn)
                {
                    break;
                }
            }

            if (columnMap != notInitializedColumn)
            {
                columnMap = -1;
            }

            return columnMap;
        }

        /// <summary>
        /// Divides a row at the given height. Each ordinary cell is cut with InsertSplitLine, while
        /// a spanning cell stays whole in the upper row and gets no lower piece, because
        /// SplitCellSpans divides spans. It returns {upper, lower}, or {null, row} when nothing was
        /// divided.
        /// </summary>
        internal PdfFlowTableRow[] SplitRow(PdfFlowTableRow row, double height)
        {
            var optionalCells = new PdfFlowTableRow();
            var additionalCells = new PdfFlowTableRow();

            optionalCells.Background = additionalCells.Background = row.Background;

            int rowIndex = row.Table.m_RowsCache.IndexOf(row);

            bool spanned = false;

            for (int i = 0; i < m_Columns.Length; i++)
            {
                var cell = GetCell(rowIndex, i);
                if (cell != null)
                {
                    CellSpanInfo cellSpan = null;
                    // A spanning cell would be cut at its merged width, but the check below leaves
                    // it uncut.
                    double columnWidth = m_ColumnWidths[i];
                    if (m_CellSpanMap.ContainsKey(cell))
                    {
                        cellSpan = m_CellSpanMap[cell];
                        columnWidth = cellSpan.Width;
                    }

                    PdfFlowTableCell[] dividedCells;
                    int cellIndex = m_RowsCache[rowIndex].Cells.IndexOf(cell);

                    if (row.Cells[cellIndex] != null && cellSpan == null)
                    {
                        dividedCells = row.Cells[cellIndex].InsertSplitLine(columnWidth, height);
                    }
                    else
                    {
                        // spanned cells are not split here; the row keeps room for them.
                        dividedCells = new PdfFlowTableCell[2];
                    }

                    if (dividedCells[0] != null)
                    {
                        if (dividedCells[0].Borders != null)
                        {
                            if (dividedCells[0].Borders.Bottom != null)
                            {
                                // The cut edge gets no border: the upper piece loses its bottom
                                // border and the lower piece its top border, each with its
                                // matching flag cleared.
                                dividedCells[0].Borders.Bottom = null;
                                dividedCells[0].Borders.PublishSymbol = false;
                            }
                        }
                    }

                    if (dividedCells[1] != null)
                    {
                        if (dividedCells[1].Borders != null)
                        {
                            if (dividedCells[1].Borders.Top != null)
                            {
                                dividedCells[1].Borders.Top = null;
                                dividedCells[1].Borders.CloneDialog = false;
                            }
                        }
                    }

                    // The row counts as split only if at least one upper part has CurrentLineBreak
                    // false.
                    if (dividedCells[0] != null)
                    {
                        // Spanning cells have no upper piece at this point, so they never make the
                        // row count as split.
                        spanned = spanned || !(dividedCells[0].CurrentLineBreak);
                    }

                    // a spanned cell stays itself in the upper part.
                    if (cellSpan != null)
                    {
                        dividedCells[0] = cellSpan.Cell;
                    }

                    optionalCells.Cells.Add(dividedCells[0]);
                    if (cellSpan == null)
                    {
                        // Spanning cells add nothing to the lower row, so its cell list matches
                        // the positions the mask leaves free.
                        additionalCells.Cells.Add(dividedCells[1]);
                    }

                }
            }

            var rows = new PdfFlowTableRow[2];

            if (spanned)
            {
                rows[0] = optionalCells;
                rows[1] = additionalCells;
            }
            else
            {
                // Nothing was divided, so the caller gets the original row back with every cell's
                // Row reference pointing at it.
                rows[0] = null;
                rows[1] = row;

                for (int i = 0; i < row.Cells.Count; i++)
                {
                    if (row.Cells[i] != null)
                    {
                        row.Cells[i].Row = row;
                    }
                }
            }

            return rows;
        }


        /// <summary>
        /// Span data shared through the map: the origin row and column in the working list, the
        /// covered counts, the merged width, and a height set by CalculateRowHeights.
        /// </summary>
        private class CellSpanInfo
        {
            internal PdfFlowTableCell Cell;
            internal int Row;
            internal int Column;
            internal int RowSpan;
            internal int ColSpan;
            internal double Width;
            internal double Height;
        }

        /// <summary>
        /// Orders spans by starting column only; spans with equal columns compare as equal.
        /// </summary>
        private class CellSpanColumnComparer : IComparer<CellSpanInfo>
        {

            public int Compare(CellSpanInfo x, CellSpanInfo y)
            {
                if (x.Column < y.Column)
                    return -1;
                if (x.Column > y.Column)
                    return 1;
                return 0;
            }

        }


        #endregion
    }
}
