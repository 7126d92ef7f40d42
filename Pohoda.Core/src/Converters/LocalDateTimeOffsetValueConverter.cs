/*
 * Shows a nullable timestamp as local wall-clock text, or as an empty string when there is no
 * value.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    public class LocalDateTimeOffsetValueConverter : MvxValueConverter<DateTimeOffset?, string>
    {
        protected override string Convert(DateTimeOffset? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value.HasValue)
            {
                return string.Empty;
            }

            var dateTimeOffset = value.Value;
            // The local offset is taken at that instant, so daylight saving time is applied for
            // the date itself, not for today.
            var offset = TimeZoneInfo.Local.GetUtcOffset(dateTimeOffset);
            if (dateTimeOffset.Offset != offset)
            {
                dateTimeOffset = dateTimeOffset.ToOffset(offset);
            }

            // The instant stays the same and only the offset changes; for example, 10:00 +00:00 in
            // a +02:00 zone prints as 12:00:00.
            return string.Format("{0:dd.MM.yyyy HH:mm:ss}", dateTimeOffset);
        }
    }
}
