/*
 * Lists the two rules for printable table column widths: fill needed or available space.
 */
namespace Velsara.Print.TextFormatting.Tables.Constants
{
    //http://www.reportico.org/documentation/percent.html
    public enum PrintableTableColumnWidthComputationRuleEnum
    {
        FillNeededSpace = 0,
        FillAvailableSpace = 1
    }
}
