using System.Collections.ObjectModel;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.FlowDocument
{
    /// <summary>
    /// Defines collection of PDF flow table rows.
    /// </summary>
    public class PdfFlowTableRowCollection : Collection<PdfFlowTableRow>
    {
        /// <summary>
        /// Owning table, which is assigned to every row placed into this collection.
        /// </summary>
        private PdfFlowTableContent m_table;

        internal PdfFlowTableRowCollection(PdfFlowTableContent table)
        {
            m_table = table;
        }

        /// <summary>
        /// Insert item into collection at specified index.
        /// </summary>
        /// <param name="index">Index to insert new item in collection.</param>
        /// <param name="newItem">New item to insert in collection.</param>
        protected override void InsertItem(int index, PdfFlowTableRow newItem)
        {
            // The table is attached before inserting, so MinHeight fallback works as soon as the
            // row is in the collection.
            newItem.Table = m_table;
            base.InsertItem(index, newItem);
        }

        /// <summary>
        /// Remove existing item from collection and insert item into collection at specified index.
        /// </summary>
        /// <param name="index">Index to insert new item in collection.</param>
        /// <param name="newItem">New item to insert in collection.</param>
        protected override void SetItem(int index, PdfFlowTableRow newItem)
        {
            // The row being replaced keeps its table reference. Only the new row is attached.
            newItem.Table = m_table;
            base.SetItem(index, newItem);
        }

        /// <summary>
        /// Remove existing item at specified index from collection.
        /// </summary>
        /// <param name="index">Index of the existing item.</param>
        protected override void RemoveItem(int index)
        {
            // The row is detached before removal, so it no longer falls back to this table's
            // minimum height.
            this[index].Table = null;
            base.RemoveItem(index);
        }

        /// <summary>
        /// Clear all items in collection.
        /// </summary>
        protected override void ClearItems()
        {
            // Unlike RemoveItem, clearing leaves each removed row's Table reference pointing at
            // this table.
            base.ClearItems();
        }

        /// <summary>
        /// Creates and insert new row into PDF flow table.
        /// </summary>
        /// <returns>PdfFlowTableRow</returns>
        public PdfFlowTableRow Add()
        {
            PdfFlowTableRow row = new PdfFlowTableRow();
            row.Table = m_table;
            base.Add(row);

            return row;
        }

        /// <summary>
        /// Creates and insert new row into PDF flow table and populate it's content.
        /// </summary>
        /// <param name="cellContents">Array of cell content to insert.</param>
        /// <returns>PdfFlowTableRow</returns>
        public PdfFlowTableRow AddRowWithCells(params object[] cellContents)
        {
            PdfFlowTableRow row = Add();

            if (cellContents != null)
            {
                // The table's default cell type decides whether that kind of value goes through
                // CreateCell, so it can take the default's settings.
                bool defaultStringCell = m_table.DefaultCell is PdfFlowTableStringCell;
                bool defaultImageCell = m_table.DefaultCell is PdfFlowTableImageCell;
                bool defaultFormXObjectCell = m_table.DefaultCell is PdfFlowTableFormXObjectCell;

                for (int i = 0; i < cellContents.Length; i++)
                {
                    // Unlike the row constructor, null keeps its column as an empty string cell.
                    if (cellContents[i] == null)
                    {
                        row.Cells.Add(new PdfFlowTableStringCell());
                    }
                    else if (cellContents[i] is PdfImage)
                    {
                        if (defaultImageCell)
                        {
                            row.Cells.Add(m_table.CreateCell(cellContents[i]));
                        }
                        else
                        {
                            row.Cells.Add(new PdfFlowTableImageCell((PdfImage)cellContents[i]));
                        }
                    }
                    else if (cellContents[i] is PdfFormXObject)
                    {
                        if (defaultFormXObjectCell)
                        {
                            row.Cells.Add(m_table.CreateCell(cellContents[i]));
                        }
                        else
                        {
                            row.Cells.Add(new PdfFlowTableFormXObjectCell((PdfFormXObject)cellContents[i]));
                        }
                    }
                    else if (cellContents[i] is PdfFlowTableCell)
                    {
                        // The cell object is added as given, not copied.
                        row.Cells.Add(cellContents[i] as PdfFlowTableCell);
                    }
                    else if (cellContents[i] is PdfFlowContent)
                    {
                        // Other flow content is wrapped in a composite cell holding that single
                        // item.
                        PdfFlowTableCompositeCell compositeCell = new PdfFlowTableCompositeCell();
                        compositeCell.Content.Add(cellContents[i] as PdfFlowContent);
                        row.Cells.Add(compositeCell);
                    }
                    else if (defaultStringCell)
                    {
                        row.Cells.Add(m_table.CreateCell(cellContents[i]));
                    }
                    else
                    {
                        // Any other value becomes a string cell through ToString.
                        row.Cells.Add(new PdfFlowTableStringCell(cellContents[i].ToString()));
                    }
                }
            }

            return row;
        }
    }
}
