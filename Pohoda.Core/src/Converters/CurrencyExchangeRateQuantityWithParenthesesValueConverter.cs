using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Pohoda.Core.Converters
{
    /// <summary>
    /// Currency exchange rate quantity with parentheses value converter.
    /// </summary>
    public class CurrencyExchangeRateQuantityWithParenthesesValueConverter : MvxValueConverter<int?, string>
    {
        protected override string Convert(int? value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null gives "()".
            return "(" + value.ToString() + ")";
        }
    }
}
