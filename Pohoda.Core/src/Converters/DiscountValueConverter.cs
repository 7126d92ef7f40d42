using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    /// <summary>
    /// A discount in percent, as "10 %"; no discount shows an empty string.
    /// </summary>
    public class DiscountValueConverter : MvxValueConverter<decimal, string>
    {
        protected override string Convert(decimal value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == 0 ? string.Empty : value.ToString("0.##", culture) + " %";
        }
    }
}
