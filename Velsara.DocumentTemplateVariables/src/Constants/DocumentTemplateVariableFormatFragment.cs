/*
 * Date format tokens that DocumentTemplateVariableOutputFormatter matches exactly, case included,
 * each mapped to one date part; for 5 March 2024, m gives 3 and mm gives 03.
 */
namespace Velsara.DocumentTemplateVariables.Constants
{
    public class DocumentTemplateVariableFormatFragment
    {
        public const string DayShort = "d";
        public const string DayLong = "dd";
        public const string MonthLong = "mm";
        public const string MonthShort = "m";
        public const string MonthText = "mmmm";
        public const string Quarter = "q";
        public const string YearLong = "yyyy";
        public const string YearShort = "yy";
    }
}
