/*
 * Holds two date format strings: day.month.year, and that plus 24-hour hours and minutes.
 */
namespace Velsara.Print.Constants
{
    public static class PrinterRendererConstants
    {
        public const string DateFormat = "dd.MM.yyyy";
        public const string DateAndPartTimeFormat = "dd.MM.yyyy HH:mm";
    }
}
