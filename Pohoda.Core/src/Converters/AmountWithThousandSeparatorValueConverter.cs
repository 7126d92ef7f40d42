/*
 * Formats a decimal with digit grouping and up to four decimals, using the current culture's
 * separators.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Pohoda.Core.Converters
{
    public class AmountWithThousandSeparatorValueConverter : MvxValueConverter<decimal, string>
    {
        protected override string Convert(decimal value, Type targetType, object parameter, CultureInfo culture)
        {
            // Under en-US, 1234567.5 gives "1,234,567.5" and zero gives "0".
            return value.ToString("###,###,###,##0.####");
        }
    }
}
