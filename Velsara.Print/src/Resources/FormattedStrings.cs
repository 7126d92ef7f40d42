/*
 * Exposes the period names from Strings with only the first character upper-cased and the rest
 * kept as is. A value such as "daily" becomes "Daily", and each read rebuilds the string.
 */
namespace Velsara.Print.Resources
{
    public static class FormattedStrings
    {
        public static string PeriodDaily => $"{char.ToUpper(Strings.PeriodDaily[0])}{Strings.PeriodDaily.Substring(1)}";

        public static string PeriodWeekly => $"{char.ToUpper(Strings.PeriodWeekly[0])}{Strings.PeriodWeekly.Substring(1)}";

        public static string PeriodMonthly => $"{char.ToUpper(Strings.PeriodMonthly[0])}{Strings.PeriodMonthly.Substring(1)}";

        public static string PeriodQuarterly => $"{char.ToUpper(Strings.PeriodQuarterly[0])}{Strings.PeriodQuarterly.Substring(1)}";

        public static string PeriodYearly => $"{char.ToUpper(Strings.PeriodYearly[0])}{Strings.PeriodYearly.Substring(1)}";
    }
}
