/*
 * Formats an optional amount with space-grouped digits, two to four decimals and a currency
 * symbol.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Pohoda.Core.Converters
{
    public class CurrencyLongValueConverter : MvxValueConverter<decimal?, string>
    {
        protected override string Convert(decimal? value, Type targetType, object parameter, CultureInfo culture)
        {
            value = value ?? 0;
            // Null counts as zero. Spaces in the pattern are literals, so small values leave
            // leading blanks that TrimStart removes: 1234567.5 gives "1 234 567.50" and then the
            // symbol. The symbol comes from CurrentCulture, not from the culture argument.
            return string.Format("{0:### ### ### ##0.00##} {1}", value, CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol).TrimStart(' ');
        }
    }
}
