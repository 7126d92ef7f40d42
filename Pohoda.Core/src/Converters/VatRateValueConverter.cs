using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    /// <summary>
    /// A VAT rate in percent, as "21 %"; no rate shows an empty string.
    /// </summary>
    public class VatRateValueConverter : MvxValueConverter<decimal?, string>
    {
        protected override string Convert(decimal? value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? string.Empty : value.Value.ToString("0.##", culture) + " %";
        }
    }
}
