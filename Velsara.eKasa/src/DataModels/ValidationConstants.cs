/*
 * Range limits as strings with a comma decimal separator, shared by the price and percentage
 * attributes.
 */
namespace Velsara.eKasa.DataModels
{
    internal static class ValidationConstants
    {
        public const string PriceMin = "-9999999999,0";
        public const string PriceMax = "9999999999,0";
        public const string PercentMin = "-100,0";
        public const string PercentMax = "100,0";
    }
}
