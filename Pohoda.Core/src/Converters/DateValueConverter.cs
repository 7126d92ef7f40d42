/*
 * Binds an optional date two ways to text. It displays the current culture's short date, and blank
 * or unparsable input converts back to null.
 */
using MvvmCross.Converters;
using Velsara.Common.Extensions;
using System;
using System.Globalization;

namespace Pohoda.Core.Converters
{
    public class DateValueConverter : MvxValueConverter<DateTime?, string>
    {
        protected override string Convert(DateTime? date, Type targetType, object parameter, CultureInfo culture)
        {
            if (date.HasValue)
            {
                return date.Value.ToShortDateString();
            }
            return string.Empty;
        }

        protected override DateTime? ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.IsNullOrWhiteSpace())
            {
                return null;
            }

            DateTime result;
            // TryParse reads the text in the current culture, the same culture that formats the
            // short date for display.
            if (DateTime.TryParse(value, out result))
            {
                return result;
            }
            return null;
        }
    }
}
