using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    /// <summary>
    /// A price with two decimals and thousand separators, followed by the home currency shortcut.
    /// </summary>
    public class PriceValueConverter : MvxValueConverter<decimal, string>
    {
        protected override string Convert(decimal value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.ToString("N2", culture) + " " + SharedStrings.HomeCurrencyShortcut;
        }
    }
}
