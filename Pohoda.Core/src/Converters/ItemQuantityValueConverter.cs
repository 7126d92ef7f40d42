using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    /// <summary>
    /// An item quantity with up to four decimals, followed by its unit when one is given as the
    /// parameter.
    /// </summary>
    public class ItemQuantityValueConverter : MvxValueConverter<decimal, string>
    {
        protected override string Convert(decimal value, Type targetType, object parameter, CultureInfo culture)
        {
            var quantity = value.ToString("0.####", culture);
            return parameter is string unit && unit.Length > 0 ? quantity + " " + unit : quantity;
        }
    }
}
