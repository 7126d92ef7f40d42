using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Pohoda.Core.Converters.Amounts.Prices
{
    /// <summary>
    /// An amount typed into a text box: shown with two decimals and thousand separators, empty when
    /// there is none; typed text is read back in the culture's format (group separators and spaces
    /// ignored), and blank or unreadable text gives no amount.
    /// </summary>
    public class PriceValueConverterBase : MvxValueConverter<decimal?, string>
    {
        protected virtual string Format => "#,0.00";

        protected override string Convert(decimal? value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString(Format, culture) ?? string.Empty;
        }

        protected override decimal? ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            var text = value.Replace(" ", "").Replace("\u00A0", "").Replace("\u202F", "");
            return decimal.TryParse(text, NumberStyles.Number, culture, out var amount) ? amount : null;
        }
    }
}
