/*
 * Formats a nullable DateTime as day.month.year time text, or as an empty string when there is no
 * value.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    public class LocalDateTimeValueConverter : MvxValueConverter<DateTime?, string>
    {
        protected override string Convert(DateTime? dateTime, Type targetType, object parameter, CultureInfo culture)
        {
            if (dateTime.HasValue)
            {
                // The value is printed as stored, with no time-zone conversion and regardless of
                // its Kind.
                return string.Format("{0:dd.MM.yyyy HH:mm:ss}", dateTime.Value);
            }

            return string.Empty;
        }
    }
}
