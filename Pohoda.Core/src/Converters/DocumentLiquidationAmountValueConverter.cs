using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    /// <summary>
    /// The amount a liquidation pays of a document, as a price with the home currency shortcut.
    /// </summary>
    public class DocumentLiquidationAmountValueConverter : MvxValueConverter<decimal, string>
    {
        protected override string Convert(decimal value, Type targetType, object parameter, CultureInfo culture)
        {
            return Math.Abs(value).ToString("N2", culture) + " " + SharedStrings.HomeCurrencyShortcut;
        }
    }
}
