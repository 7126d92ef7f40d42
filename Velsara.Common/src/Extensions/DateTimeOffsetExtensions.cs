/*
 * DateTimeOffset helpers: a null-or-minimum test, normalising to a zero offset, the EET cutoff
 * test and short dd.MM.yyyy formatting. The nullable overload forwards through the
 * null-conditional operator.
 */
using Velsara.Common.Constants;
using System;

namespace Velsara.Common.Extensions
{
    public static class DateTimeOffsetExtensions
    {
        public static bool IsNullOrMinValue(this DateTimeOffset? dateTimeOffset) => !dateTimeOffset.HasValue || dateTimeOffset == DateTimeOffset.MinValue;

        public static DateTimeOffset? AdjustZoneForDateWithTime(this DateTimeOffset? dateTime) => dateTime?.AdjustZoneForDateWithTime();

        /// <summary>
        /// Adjust to UTC time.
        /// </summary>
        public static DateTimeOffset AdjustZoneForDateWithTime(this DateTimeOffset dateTime)
        {
            // ToUniversalTime keeps the same instant and only moves the offset to zero.
            if (dateTime.Offset != TimeSpan.Zero)
            {
                return dateTime.ToUniversalTime();
            }

            return dateTime;
        }

        /// <summary>
        /// Vrací, zda datum spadá před konec období platnosti EET.
        /// </summary>
        public static bool IsDateTimeInEetValidityPeriod(this DateTimeOffset dateTime)
        {
            return dateTime < DateConstants.EetValidityPeriodEnd;
        }

        /// <summary>
        /// A local time of exactly midnight prints only the date; any other time adds 24-hour hours
        /// and minutes. Both use the current culture.
        /// </summary>
        public static string ConvertDateTimeToString(this DateTimeOffset dateTimeOffset) => dateTimeOffset.TimeOfDay.Equals(TimeSpan.Zero) ? dateTimeOffset.ToString("dd.MM.yyyy") : dateTimeOffset.ToString("dd.MM.yyyy HH:mm");
    }
}
