using System;
using System.Collections.Generic;
using Velsara.Print.TextFormatting.Tables.Constants;

namespace Velsara.Print.TextFormatting.Tables.DataModels
{
    /// <summary>
    /// Table built through Create, AddColumn and AddRow. Its header row is derived from the column
    /// titles and is always rendered first.
    /// </summary>
    public class PrintableTable
    {
        /// <summary>
        /// Columns exposes this list itself, not a copy. Only AddColumn also clears the cached
        /// header row.
        /// </summary>
        private List<PrintableColumn> columns = new List<PrintableColumn>();
        private List<PrintableTableRow> dataRows = new List<PrintableTableRow>();

        private PrintableTableRow headerRow;


        /// <summary>
        /// Static Create method is only one possible way to create instance of table.
        /// </summary>
        public static PrintableTable Create()
        {
            return new PrintableTable();
        }


        /// <summary>
        /// All columns of the table
        /// </summary>
        public IList<PrintableColumn> Columns => this.columns;

        /// <summary>
        /// Enumaration of all rows including <see cref="HeaderRow"/>
        /// </summary>
        public IEnumerable<PrintableTableRow> AllRows
        {
            get
            {
                // Evaluated lazily on each enumeration, so rows added later appear in the next
                // pass, always after the header.
                yield return HeaderRow;

                foreach (var row in DataRows)
                {
                    yield return row;
                }
            }
        }

        /// <summary>
        /// All rows without <see cref="HeaderRow"/>
        /// </summary>
        public IEnumerable<PrintableTableRow> DataRows => this.dataRows;


        /// <summary>
        /// <see cref="HeaderRow"/> generated on the fly used to specify titles of the columns
        /// as well as capability to set alignment and bold. Basically, it works like one data row.
        /// This row is not in <see cref="DataRows"/>, but it is always the first row of <see cref="AllRows"/>.
        /// So text rendering is handled transparently and no additional work is needed.
        /// </summary>
        public PrintableTableRow HeaderRow
        {
            get
            {
                if (this.headerRow != null)
                {
                    return this.headerRow;
                }

                // Built once and cached until AddColumn clears it. Later changes to titles or to
                // IsHeaderRowFormattingUsed are not reflected until then.
                var row = new PrintableTableRow(IsHeaderRowFormattingUsed);

                foreach (var column in Columns)
                {
                    // A null title gives a cell with null Data, which counts as width 0.
                    row.SetCellData(column, column.Title);
                }

                this.headerRow = row;

                return row;
            }
        }

        
        /// <summary>
        /// Indicates wether header row formatting is used or not.
        /// </summary>
        public bool IsHeaderRowFormattingUsed { get; set; } = true;
        
        /// <summary>
        /// True means that table will fill available width of a printer (if there is any).
        /// It will do so by modifying column widths only on print time. 
        /// This behaviour requires usage of one of <see cref="PrintableTableColumnWidthComputationRuleEnum.FillAvailableSpace"/>
        /// rule based translation.
        /// </summary>
        public bool FillAvailableWidth { get; set; }

        private PrintableTable()
        {
        }


        public PrintableTable WithFillAvailableWidth(bool fillAvailableWidth)
        {
            FillAvailableWidth = fillAvailableWidth;
            return this;
        }


        /// <summary>
        /// Adds new column to the table and resets <see cref="headerRow"/>
        /// </summary>
        /// <returns>recently added column</returns>
        public PrintableColumn AddColumn()
        {
            // A new GUID key keeps each column distinct under Key-based equality.
            var col = new PrintableColumn(Guid.NewGuid().ToString("D"));
            this.columns.Add(col);
            this.headerRow = null;
            return col;
        }


        /// <summary>
        /// Adds new column to the table and resets <see cref="headerRow"/>
        /// </summary>
        /// <param name="title">title of a column</param>
        /// <param name="cellAlignment">alignment of both header and data cells of a column</param>
        /// <returns>recently added column</returns>
        public PrintableColumn AddColumn(string title,
                                         PrintableTableCellAlignmentEnum cellAlignment =
                                             PrintableTableCellAlignmentEnum.Left)
        {
            var col = AddColumn()
                .WithTitle(title)
                .WithCellAlignment(cellAlignment);

            // FillAvailableWidth is read when the column is added, so it must be set before adding
            // columns. Columns added earlier keep their rule.
            if (FillAvailableWidth)
            {
                col.WithWidthComputationRule(PrintableTableColumnWidthComputationRuleEnum.FillAvailableSpace);
            }

            return col;
        }


        /// <summary>
        /// Adds new row to the table.
        /// </summary>
        /// <param name="cellValues">Each value represents cell value in corresponding column. 
        /// Order of values and columns is important. If there is not corresponding column for some
        /// value, such a value is ignored. If there are is no value for some column, no data is set for 
        /// such a column.</param>
        /// <returns>recently added row</returns>
        public PrintableTableRow AddRow(params string[] cellValues)
        {
            var row = AddRow();

            // Values past the last column are ignored, and columns past the last value get no
            // cell. A null array throws once the table has at least one column.
            for (var i = 0; i < Columns.Count; i++)
            {
                if (i > cellValues.Length - 1) break;

                var column = Columns[i];

                row.SetCellData(column, cellValues[i]);
            }

            return row;
        }

        /// <summary>
        /// Adds new row to the table. Rows are rendered according to columns of the table 
        /// - one cell per column.
        /// </summary>
        /// <returns>recently added row</returns>
        public PrintableTableRow AddRow()
        {
            // Data rows are always created with IsHeaderRow false.
            var row = new PrintableTableRow(false);
            this.dataRows.Add(row);
            return row;
        }
    }
}
