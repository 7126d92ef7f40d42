/*
 * Formats values as SQL literal text: dates as tick counts, decimals in invariant culture,
 * booleans as 1 or 0, and guids as quoted hyphenated strings.
 */
using System;
using System.Globalization;

namespace Pohoda.Core.Extensions
{
	public static class SqlConvertExtensions
	{
		public static string ToSqlString(this DateTime date)
		{
			// Only the date part is kept, so any two times on the same day give the same tick
			// count.
			return $"{date.Date.Ticks}";
		}

		public static string ToSqlString(this decimal number)
		{
			return number.ToString(CultureInfo.InvariantCulture);
		}

		public static string ToSqlString(this bool boolValue)
		{
			return boolValue ? "1" : "0";
		}

		public static string ToSqlString(this Guid guid)
		{
			return $"'{guid:D}'";
		}
	}
}
