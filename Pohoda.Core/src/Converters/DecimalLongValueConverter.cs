/*
 * Binds a non-nullable decimal to text and back. The display keeps up to four decimals with no
 * trailing zeros, and parsing uses the current culture.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Pohoda.Core.Converters
{
    public class DecimalLongValueConverter : MvxValueConverter<decimal, string>
    {
        protected override string Convert(decimal value, Type targetType, object parameter, CultureInfo culture)
        {
            // For example, 2.50000 shows as "2.5" and 1.23456 as "1.2346" under a culture that
            // uses a dot separator.
            return value.ToString("0.####");
        }

        protected override decimal ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            decimal parsedValue;
            // Unparsable text becomes 0.
            decimal.TryParse(value, out parsedValue);
            return parsedValue;
        }
    }
}
