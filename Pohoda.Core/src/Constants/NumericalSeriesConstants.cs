/*
 * Symbols and allowed lengths for two parts of a numerical series. The device part may be 1 to 2
 * long and the order number part 2 to 5.
 */
namespace Pohoda.Core.Constants
{
    public static class NumericalSeriesConstants
    {
        public const string DeviceSymbol = "z";
        public const string OrderNumberSymbol = "č";
        public const int DeviceMinLength = 1;
        public const int DeviceMaxLength = 2;
        public const int OrderNumberMinLength = 2;
        public const int OrderNumberMaxLength = 5;
    }
}
