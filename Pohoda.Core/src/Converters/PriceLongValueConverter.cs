/*
 * Shows an amount with up to four decimals followed by the home currency shortcut, and parses such
 * text back.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    public class PriceLongValueConverter : MvxValueConverter<decimal, string>
    {
        protected override string Convert(decimal value, Type targetType, object parameter, CultureInfo culture)
        {
            // Trailing zeros are dropped, so 12.5000 prints as "12.5" plus a space and the
            // shortcut, with the decimal separator taken from the current culture.
            return value.ToString("0.####") + " " + SharedStrings.HomeCurrencyShortcut;
        }

        protected override decimal ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // The shortcut is removed before parsing, and the trailing space left behind is
            // accepted by the default number style; text that fails to parse gives 0.
            decimal.TryParse(value.Replace(SharedStrings.HomeCurrencyShortcut, ""), out decimal result);
            return result;
        }
    }
}
