/*
 * Converts decimals to fixed-point text and back, using the current culture for both formatting
 * and parsing.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    public class DecimalWithoutCurrencyValueConverter : MvxValueConverter<decimal, string>
    {
        protected override string Convert(decimal value, Type targetType, object parameter, CultureInfo culture)
        {
            // "F" always prints the culture's default number of decimals, so 5 shows as "5.00"
            // when that default is two.
            return value.ToString("F");
        }

        protected override decimal ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Text that fails to parse leaves result at 0.
            decimal.TryParse(value, out decimal result);
            return result;
        }
    }
}
