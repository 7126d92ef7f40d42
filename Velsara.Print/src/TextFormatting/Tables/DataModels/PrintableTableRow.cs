/*
 * Stores one row's cells by column and is flagged as a header or data row; cells are read back per
 * column when the table is measured and rendered.
 */
using System.Collections.Generic;
using Velsara.Common.Extensions;

namespace Velsara.Print.TextFormatting.Tables.DataModels
{
    public class PrintableTableRow
    {
        public bool IsHeaderRow { get; }

        /// <summary>
        /// Column equality uses only Key, so two column objects with the same key share one slot.
        /// </summary>
        private readonly Dictionary<PrintableColumn, PrintableTableCell> cells =
            new Dictionary<PrintableColumn, PrintableTableCell>();

        public PrintableTableRow(bool isHeaderRow)
        {
            IsHeaderRow = isHeaderRow;
        }


        public PrintableTableRow SetCellData(PrintableColumn column, string data)
        {
            // Replaces any earlier cell stored for the column.
            cells[column] = new PrintableTableCell { Data = data };
            return this;
        }

        public PrintableTableRow SetCellData(PrintableColumn column, string data, byte[] rawData)
        {
            cells[column] = new PrintableTableCell { Data = data, RawData = rawData };
            return this;
        }

        public PrintableTableCell GetCell(PrintableColumn column)
        {
            return cells.GetValueOrDefault(column);
        }
    }
}
