/*
 * Formats decimals as text for display and parses edited text back into a decimal, both in the
 * current culture because neither call passes the culture argument.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    public class DecimalValueConverter : MvxValueConverter<decimal, string>
    {
        protected override string Convert(decimal value, Type targetType, object parameter, CultureInfo culture)
        {
            // The pattern shows at most two decimals and drops trailing zeros, so 3.10 shows as
            // "3.1" and 3.456 as "3.46".
            return value.ToString("0.##");
        }

        protected override decimal ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Empty or unparseable text leaves result at 0, so the bound model receives 0 and no
            // exception is raised.
            decimal.TryParse(value, out decimal result);
            return result;
        }
    }
}
