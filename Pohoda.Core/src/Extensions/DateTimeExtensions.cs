using System;

namespace Pohoda.Core.Extensions
{
	public static class DateTimeExtensions
	{
		public static DateTime NormalizeTimeZone(this DateTime date)
		{
			// Pokud je date typu UTC a je v lokální podobě čas 01:00:00 nebo 00:00:00,
			// pak je date ve skutečnosti datum bez počátečního času.
			// Pokud se nemá jednat o skutečně zadaný čas, pak potřebujeme převést datum
			// na datum s nezadaným časem (v našem případě 00:00:00).
			// Tato situace může nastat při převodu míst zeměpisně východněji,
			// kde v tu dobu nastával čas o jednu hodinu později nebo při převodu dat ze serveru.
			if (date.Kind == DateTimeKind.Utc)
			{
				var localDateTime = date.ToLocalTime();
				if ((localDateTime.Hour == 0 || localDateTime.Hour == 1) && localDateTime.Minute == 0 && localDateTime.Second == 0 && localDateTime.Millisecond == 0)
				{
					// Shifting to local time and taking Date drops the 00:00 or 01:00 time,
					// keeping the local calendar day tagged as UTC.
					date = DateTime.SpecifyKind(localDateTime, DateTimeKind.Utc).Date;
				}
			}
			else if (date.Kind == DateTimeKind.Local)
			{
				// A local value becomes the same instant in UTC, so the result is always UTC.
				date = date.ToUniversalTime();
			}
			else if (date.Kind == DateTimeKind.Unspecified)
			{
				// Unspecified values are taken as already UTC, and only the kind changes.
				date = DateTime.SpecifyKind(date, DateTimeKind.Utc);
			}

			return date;
		}

		public static bool IsBetween(this DateTime date, DateTime firstDate, DateTime secondDate)
		{
			// The bounds may be given in either order; both ends are inclusive.
			if (firstDate > secondDate)
			{
				var tempDate = firstDate;
				firstDate = secondDate;
				secondDate = tempDate;
			}

			return date >= firstDate && date <= secondDate;
		}

		public static bool IsBetween(this DateTimeOffset date, DateTimeOffset firstDate, DateTimeOffset secondDate)
		{
			if (firstDate > secondDate)
			{
				var tempDate = firstDate;
				firstDate = secondDate;
				secondDate = tempDate;
			}

			return date >= firstDate && date <= secondDate;
		}

		public static DateTime EndOfDay(this DateTime date)
		{
			// Example: 5 May 14:30 gives 5 May 23:59:59.9999999.
			return date.Date.AddDays(1).AddTicks(-1); // 1 tick is 100 nanoseconds
		}
	}
}
