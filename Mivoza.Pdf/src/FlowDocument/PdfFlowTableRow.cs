using System;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.FlowDocument
{
    /// <summary>
    /// Defines PDF flow table row.
    /// </summary>
    public class PdfFlowTableRow
    {
        /// <summary>
        /// Table that owns this row. It is set or cleared by the row collection and is null while
        /// the row is detached.
        /// </summary>
        private PdfFlowTableContent m_table;
        private PdfFlowTableCellCollection m_cells;
        private PdfBrush m_background;
        private double m_minHeight;

        private bool m_enableRowSplit;

        /// <summary>
        /// Initializes new instance of PdfFlowTableRow.
        /// </summary>
        public PdfFlowTableRow()
        {
            // Row split is on by default.
            m_cells = new PdfFlowTableCellCollection(this);
            m_enableRowSplit = true;
        }

        /// <summary>
        /// Initializes new instance of PdfFlowTableRow inserting specified cells.
        /// </summary>
        /// <param name="cellContents">Cell's contents.</param>
        public PdfFlowTableRow(params object[] cellContents)
            : this()
        {
            // Null contents are skipped rather than left as gaps, so later values move left by one
            // column.
            if (cellContents != null)
            {
                for (int i = 0; i < cellContents.Length; i++)
                {
                    if (cellContents[i] != null)
                    {
                        m_cells.Add(new PdfFlowTableStringCell(cellContents[i].ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// True if any non-null cell reports ConnectDrive. Both picture cell types always report
        /// false.
        /// </summary>
        internal bool CanSplit
        {
            get
            {
                bool canSplit = false;

                for (int i = 0; i < m_cells.Count; i++)
                {
                    if (m_cells[i] != null)
                    {
                        canSplit = canSplit || m_cells[i].ConnectDrive;
                    }
                }

                return canSplit;
            }
        }
        #region Public Properties

        /// <summary>
        /// Gets table that contain the PDF flow table row.
        /// </summary>
        public PdfFlowTableContent Table
        {
            get
            {
                return m_table;
            }

            internal set
            {
                m_table = value;
            }
        }

        /// <summary>
        /// Gets collection of cells in PDF flow table row.
        /// </summary>
        public PdfFlowTableCellCollection Cells
        {
            get
            {
                return m_cells;
            }
        }

        /// <summary>
        /// Gets or sets PDF flow table row background brush.
        /// </summary>
        public PdfBrush Background
        {
            get
            {
                return m_background;
            }

            set
            {
                m_background = value;
            }
        }

        /// <summary>
        /// <para>Gets or sets PDF flow table row minimum height.</para>
        /// <para>Specify minimum height to use table minimum row height.</para>
        /// </summary>
        public double MinHeight
        {
            get
            {
                // A minimum height of zero falls back to the owning table's MinRowHeight. A
                // detached row reports 0.
                if (m_minHeight > 0.0)
                {
                    return m_minHeight;
                }
                else if (m_table != null)
                {
                    return m_table.MinRowHeight;
                }

                return m_minHeight;
            }

            set
            {
                if (value < 0.0)
                {
                    throw new ArgumentOutOfRangeException("MinHeight");
                }

                m_minHeight = value;
            }
        }

        /// <summary>
        /// <para>Gets or sets value indicating whether row content can be splited if it doesn't fit available content space.</para>
        /// </summary>
        public bool EnableRowSplit
        {
            get
            {
                return m_enableRowSplit;
            }

            set
            {
                m_enableRowSplit = value;
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Copies the row through each cell's Clone. Null cells stay in place, so column
        /// positions are kept. The copy has no table.
        /// </summary>
        internal virtual PdfFlowTableRow Clone()
        {
            PdfFlowTableRow row = new PdfFlowTableRow();

            row.EnableRowSplit = m_enableRowSplit;
            // This copies the stored value, not the table fallback, so the copy inherits the table
            // minimum only after it is attached.
            row.MinHeight = m_minHeight;
            row.Background = m_background;

            for (int i = 0; i < m_cells.Count; i++)
            {
                if (m_cells[i] != null)
                {
                    row.Cells.Add(m_cells[i].Clone());
                }
                else
                {
                    row.Cells.Add(null);
                }
            }

            return row;
        }

        #endregion
    }
}
