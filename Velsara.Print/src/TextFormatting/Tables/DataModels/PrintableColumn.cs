using Velsara.Print.TextFormatting.Tables.Constants;

namespace Velsara.Print.TextFormatting.Tables.DataModels
{
    /// <summary>
    /// Column definition whose identity is Key alone. Rows store cells per column, so two instances
    /// with an equal Key address the same cell.
    /// </summary>
    public class PrintableColumn
    {
        public string Key { get; }

        public string Title { get; set; }


        /// <summary>
        /// Default data cell alignment used to sepcify alignment for column's data cells (anything but header row).
        /// Header cell uses <see cref="HeaderCellAlignment" /> instead. Default alignment is <see cref="PrintableTableCellAlignmentEnum.Left"/>
        /// </summary>
        public PrintableTableCellAlignmentEnum DataCellAlignment { get; set; }

        /// <summary>
        /// Header cell alignment used to specify header cell alignment. Default alignment is 
        /// <see cref="PrintableTableCellAlignmentEnum.Left"/> if alignment is not specified by user.
        /// </summary>
        public PrintableTableCellAlignmentEnum HeaderCellAlignment { get; set; }

        /// <summary>
        /// Rule to calculate column's width on print time
        /// </summary>
        public PrintableTableColumnWidthComputationRuleEnum WidthComputationRule { get; set; }

        /// <summary>
        /// Header cell data are bold by default
        /// </summary>
        public bool IsHeaderCellBold { get; set; }

        /// <summary>
        /// Data cells (in anything but header row) are not bold by default
        /// </summary>
        public bool IsDataCellBold { get; set; }

        /// <summary>
        /// Only the header cell starts bold. Every other property keeps its type default until a
        /// With method or setter changes it.
        /// </summary>
        public PrintableColumn(string key)
        {
            Key = key;
            IsHeaderCellBold = true;
        }


        /// <summary>
        /// A header row built while IsHeaderRowFormattingUsed is false reports IsHeaderRow false.
        /// It then takes the data alignment and the data bold setting.
        /// </summary>
        public PrintableTableCellAlignmentEnum GetCellAlignment(PrintableTableRow row)
        {
            return row.IsHeaderRow ? HeaderCellAlignment : DataCellAlignment;
        }

        public bool IsCellBold(PrintableTableRow row)
        {
            return row.IsHeaderRow ? IsHeaderCellBold : IsDataCellBold;
        }


        public PrintableColumn WithTitle(string title)
        {
            Title = title;
            return this;
        }

        public PrintableColumn WithHeaderCellAlignment(PrintableTableCellAlignmentEnum alignment)
        {
            HeaderCellAlignment = alignment;
            return this;
        }

        public PrintableColumn WithDataCellAlignment(PrintableTableCellAlignmentEnum alignment)
        {
            DataCellAlignment = alignment;
            return this;
        }

        /// <summary>
        /// Sets header and data alignment together. A later WithHeaderCellAlignment or
        /// WithDataCellAlignment can still override one of them.
        /// </summary>
        public PrintableColumn WithCellAlignment(PrintableTableCellAlignmentEnum alignment)
        {
            HeaderCellAlignment = alignment;
            DataCellAlignment = alignment;
            return this;
        }

        public PrintableColumn WithWidthComputationRule(PrintableTableColumnWidthComputationRuleEnum rule)
        {
            WidthComputationRule = rule;
            return this;
        }

        protected bool Equals(PrintableColumn other)
        {
            return string.Equals(Key, other.Key);
        }

        /// <summary>
        /// The type check makes a derived column never equal to a base column, even with the same
        /// Key.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((PrintableColumn) obj);
        }

        /// <summary>
        /// Key is get-only, so the hash stays stable while the column is used as a dictionary key.
        /// </summary>
        public override int GetHashCode()
        {
            return (Key != null ? Key.GetHashCode() : 0);
        }
    }
}
