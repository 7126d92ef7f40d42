/*
 * Formats an optional amount in the current culture's currency format. Null shows as zero, for
 * example "$0.00" under en-US.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Pohoda.Core.Converters
{
    public class CurrencyValueConverter : MvxValueConverter<decimal?, string>
    {
        protected override string Convert(decimal? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return 0.ToString("C");

            return value.Value.ToString("C");
        }
    }
}
