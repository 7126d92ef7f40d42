/*
 * Static helpers for DateTime, nullable DateTime and DateTimeOffset: calendar arithmetic (start of
 * week or quarter, end of day, day of month), stripping time or Kind, and a test against the EET
 * cutoff. The nullable overloads forward to the non-nullable ones through the null-conditional
 * operator, so null passes straight through. Several helpers build their result with the
 * DateTime(year, month, day) constructor, which drops the time of day and yields Kind Unspecified.
 */
using System;
using Velsara.Common.Constants;

namespace Velsara.Common.Extensions
{
    public static class DateTimeExtensions
    {
        public static bool IsMinValue(this DateTime date) => date == DateTime.MinValue;

        /// <summary>
        /// Converts to UTC first, treating an Unspecified value as local time, then subtracts
        /// midnight at the start of 1970, reached by adding 1969 years to DateTime.MinValue. The
        /// cast drops any fraction of a millisecond.
        /// </summary>
        public static long MillisecondsSince1970(this DateTime dateTime)
        {
            dateTime = dateTime.ToUniversalTime();
            return (long)dateTime.Subtract(DateTime.MinValue.AddYears(1969)).TotalMilliseconds;
        }

        /// <summary>
        /// Returns one tick before the next midnight, which is 23:59:59.9999999 on the same day,
        /// with Kind Unspecified.
        /// </summary>
        public static DateTime GetLastTimeOfDay(this DateTime dateTime)
        {
            var nextDay = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day).AddDays(1);
            return nextDay.AddTicks(-1);
        }

        public static DateTime? GetLastTimeOfDay(this DateTime? dateTime) => dateTime?.GetLastTimeOfDay();

        /// <summary>
        /// Rebuilds the value from its fields down to milliseconds with the same offset, so
        /// 10:15:30.1234567 becomes 10:15:30.123.
        /// </summary>
        public static DateTimeOffset TrimTicks(this DateTimeOffset dt)
        {
            return new DateTimeOffset(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond, dt.Offset);
        }

        /// <summary>
        /// Null is treated as DateTimeOffset.MinValue, so null and MinValue compare equal and both
        /// sort before every other value.
        /// </summary>
        public static int CompareTo(this DateTimeOffset? first, DateTimeOffset? second)
        {
            first ??= DateTimeOffset.MinValue;
            second ??= DateTimeOffset.MinValue;
            return first.Value.CompareTo(second.Value);
        }

        /// <summary>
        /// Zkontroluje, jestli je datum pondělí. Pokud ne, vrací nejbližší předchozí pondělí k datu.
        /// </summary>
        public static DateTime GetNearestPreviousMonday(this DateTime date)
        {
            // Steps back by the number of days since Monday and keeps the time of day and Kind. A
            // Sunday goes back six days and never forward.
            return date.DayOfWeek switch
            {
                DayOfWeek.Monday => date,
                DayOfWeek.Tuesday => date.AddDays(-1),
                DayOfWeek.Wednesday => date.AddDays(-2),
                DayOfWeek.Thursday => date.AddDays(-3),
                DayOfWeek.Friday => date.AddDays(-4),
                DayOfWeek.Saturday => date.AddDays(-5),
                DayOfWeek.Sunday => date.AddDays(-6),
                _ => throw new Exception($"DateTimeExtensions.{nameof(GetNearestPreviousMonday)} - Undefined {nameof(DayOfWeek)}.")
            };
        }

        /// <summary>
        /// Vrací první den kvartálu, do kterého datum patří.
        /// </summary>
        public static DateTime GetNearestPreviousQuarterly(this DateTime date)
        {
            // Returns day 1 of month 1, 4, 7 or 10 at midnight; month 5 falls in the second block
            // and yields month 4, day 1.
            if (date.Month >= 1 && date.Month < 4)
            {
                return new DateTime(date.Year, 1, 1);
            }
            else if (date.Month >= 4 && date.Month < 7)
            {
                return new DateTime(date.Year, 4, 1);
            }
            else if (date.Month >= 7 && date.Month < 10)
            {
                return new DateTime(date.Year, 7, 1);
            }
            else
            {
                return new DateTime(date.Year, 10, 1);
            }
        }

        /// <summary>
        /// Vrací číslo kvartálu v roce v rozmezí 1-4
        /// </summary>
        public static int GetQuarter(this DateTime date) => (date.Month + 2) / 3;

        /// <summary>
        /// Relies on AddMonths, so the day is clamped to the target month's length; day 31 moved
        /// into a 30-day month becomes day 30. Negative values move backwards.
        /// </summary>
        public static DateTime AddQuarters(this DateTime date, int value) => date.AddMonths(value * 3);

        /// <summary>
        /// Stops at whole seconds, unlike GetLastTimeOfDay, which ends one tick before midnight.
        /// </summary>
        public static DateTime AdjustTimeToEndOfDay(this DateTime dateTime) => new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 23, 59, 59);

        public static DateTime? AdjustKindForDate(this DateTime? dateTime) => dateTime?.AdjustKindForDate();

        /// <summary>
        /// Only relabels Kind and does no conversion: the ticks and the clock time stay the same
        /// for Local or Utc input.
        /// </summary>
        public static DateTime AdjustKindForDate(this DateTime dateTime)
        {
            if (dateTime.Kind != DateTimeKind.Unspecified)
            {
                dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
            }

            return dateTime;
        }

        public static DateTime? AdjustForDate(this DateTime? dateTime) => dateTime?.AdjustForDate();

        /// <summary>
        /// Other values are rebuilt from their own year, month and day without any time-zone
        /// conversion, so a Utc value keeps its UTC calendar day.
        /// </summary>
        public static DateTime AdjustForDate(this DateTime dateTime)
        {
            if (dateTime.Kind == DateTimeKind.Unspecified && dateTime.TimeOfDay == TimeSpan.Zero)
            {
                return dateTime;
            }

            return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day);
        }

        /// <summary>
        /// Vrací posledního dne v měsíci daného datumu
        /// </summary>
        public static int GetLastDayOfMonth(this DateTime date)
        {
            // The first of the next month minus one day covers leap years: February gives 29 in a
            // leap year and 28 otherwise.
            DateTime firstOfMonth = new DateTime(date.Year, date.Month, 1);
            DateTime firstOfNextMonth = firstOfMonth.AddMonths(1);
            DateTime lastOfMonth = firstOfNextMonth.AddDays(-1);
            return lastOfMonth.Day;
        }

        /// <summary>
        /// Změní den v měsíci v daném datumu
        /// </summary>
        /// <param name="date">Objekt, v jehož datumu se bude měnit den</param>
        /// <param name="day">Nastavovaný den v měsíci</param>
        /// <exception cref="ArgumentException"><paramref name="day" /> is less than or equal to zero.</exception>
        public static DateTime ModifyDayOfDate(this DateTime date, int day)
        {
            if (day <= 0)
            {
                throw new ArgumentException($"{nameof(ModifyDayOfDate)} Invalid value of day: {day}. Number must be greater then zero.");
            }

            // A day past the end of the month is clamped, not rejected: 31 in a 30-day month gives
            // day 30. The time of day is dropped.
            var monthMaxDay = GetLastDayOfMonth(date);
            if (day > monthMaxDay)
            {
                day = monthMaxDay;
            }

            return new DateTime(date.Year, date.Month, day);
        }

        /// <summary>
        /// Vrací, zda datum spadá před konec období platnosti EET.
        /// </summary>
        public static bool IsDateTimeInEetValidityPeriod(this DateTime dateTime)
        {
            // The comparison is strict, so the end moment itself returns false.
            return dateTime < DateConstants.EetValidityPeriodEnd;
        }
    }
}
