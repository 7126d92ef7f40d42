using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    /// <summary>
    /// An exchange rate with up to four decimals; no rate shows an empty string.
    /// </summary>
    public class CurrencyExchangeRateValueConverter : MvxValueConverter<decimal?, string>
    {
        protected override string Convert(decimal? value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString("0.####", culture) ?? string.Empty;
        }
    }
}
