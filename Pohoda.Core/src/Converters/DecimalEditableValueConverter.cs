using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Pohoda.Core.Converters
{
    /// <summary>
    /// Decimal editable value converter
    /// </summary>
    public class DecimalEditableValueConverter : MvxValueConverter<decimal?, string>
    {
        protected override decimal? ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            decimal parsedValue;
            // Dots are changed to the decimal separator of the current culture before parsing.
            // Unparsable text becomes 0, not null.
            decimal.TryParse(value.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator), out parsedValue);
            return parsedValue;
        }

        protected override string Convert(decimal? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return string.Empty;

            // The parameter must be a bool; null or any other type throws here.
            if ((bool)parameter)
                return value.Value.ToString();

            // Otherwise rounded to at most two decimals for display.
            return value.Value.ToString("0.##");
        }
    }
}
