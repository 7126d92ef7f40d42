/*
 * Central limits for numeric and length validation. Most are given as text with a comma decimal
 * separator, and some also as int or decimal values with the same bounds.
 */
namespace Pohoda.Core.Helpers
{
    public static class DataModelsHelper
    {
        /// <summary>
        /// Eighteen integer digits and ten fractional digits, on both sides of zero.
        /// </summary>
        public const string DecimalMin = "-999999999999999999,9999999999";
        public const string DecimalMax = "999999999999999999,9999999999";
        /// <summary>
        /// Equal to the 64-bit integer range divided by 10,000, which gives four fixed decimal
        /// places.
        /// </summary>
        public const string PriceMin = "-922337203685477,5808";
        public const string PriceMax = "922337203685477,5807";

        public const string Int32Min = "-2147483648";
        public const string Int32Max = "2147483647";
        public const int Int32MinD = -2147483648;
        public const int Int32MaxD = 2147483647;

        /// <summary>
        /// Both bounds are six characters long; in the minimum, the minus sign takes one of them.
        /// </summary>
        public const string Int6NumbersMin = "-99999";
        public const string Int6NumbersMax = "999999";
        public const int Int6NumbersMinD = -99999;
        public const int Int6NumbersMaxD = 999999;

        /// <summary>
        /// The full range of a 16-bit port number.
        /// </summary>
        public const string TcpPortMin = "0";
        public const string TcpPortMax = "65535";

        public const string TimeoutAfterPrintMin = "0";
        public const string TimeoutAfterPrintMax = "99999";

        public const string DueDateLimitMin = "0";
        public const string DueDateLimitMax = "2000";

        public const string CameraContinuousScanningIntervalMin = "300";
        public const string CameraContinuousScanningIntervalMax = "30000";

        /// <summary>
        /// Nine digits, the width of WarrantyLengthMax; the template variant below pairs four
        /// digits with 9999.
        /// </summary>
        public const int WarrantyLengthMaxLength = 9;
        public const int WarrantyLengthMin = 1;
        public const int WarrantyLengthMax = 999999999;

        public const int ItemTemplateWarrantyLengthMaxLength = 4;
        public const int ItemTemplateWarrantyLengthMax = 9999;

        /// <summary>
        /// A minimum of zero lets the identifier be empty.
        /// </summary>
        public const int IcMinLengthForCzechAndSlovak = 0;
        public const int IcMaxLengthForCzechAndSlovak = 8;
        public const int IcMinLengthForOtherCountries = 0;
        public const int IcMaxLengthForOtherCountries = 15;

        /// <summary>
        /// Numeric forms of the string bounds above, with identical values.
        /// </summary>
        public static readonly decimal DecimalMinD = -999999999999999999.9999999999m;
        public static readonly decimal DecimalMaxD = 999999999999999999.9999999999m;
        public static readonly decimal PriceMinD = -922337203685477.5808m;
        public static readonly decimal PriceMaxD = 922337203685477.5807m;
    }
}
