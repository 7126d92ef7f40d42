using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    /// <summary>
    /// A price including VAT (DPH): the price without VAT (the value) raised by the VAT rate in
    /// percent (the parameter), shown as a price with the home currency shortcut.
    /// </summary>
    public class PriceWithDphValueConverter : MvxValueConverter<decimal, string>
    {
        protected override string Convert(decimal value, Type targetType, object parameter, CultureInfo culture)
        {
            var vatRate = parameter == null ? 0m : System.Convert.ToDecimal(parameter, CultureInfo.InvariantCulture);
            var withVat = Math.Round(value * (100m + vatRate) / 100m, 2, MidpointRounding.AwayFromZero);
            return withVat.ToString("N2", culture) + " " + SharedStrings.HomeCurrencyShortcut;
        }
    }
}
