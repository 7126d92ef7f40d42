/*
 * Lists cell alignments for printable tables: left (zero) or right.
 */
namespace Velsara.Print.TextFormatting.Tables.Constants
{
    public enum PrintableTableCellAlignmentEnum
    {
        Left = 0,
        Right = 1,
    }
}
