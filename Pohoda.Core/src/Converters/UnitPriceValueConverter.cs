using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    /// <summary>
    /// A unit price: at least two and up to four decimals, followed by the home currency shortcut.
    /// </summary>
    public class UnitPriceValueConverter : MvxValueConverter<decimal, string>
    {
        protected override string Convert(decimal value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.ToString("#,0.00##", culture) + " " + SharedStrings.HomeCurrencyShortcut;
        }
    }
}
