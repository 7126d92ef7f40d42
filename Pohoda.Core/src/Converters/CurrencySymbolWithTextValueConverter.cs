/*
 * Inserts a currency symbol into a format string passed as the binding parameter. For example,
 * "Price ({0})" with "€" gives "Price (€)". A missing or blank parameter shows the symbol alone.
 */
using MvvmCross.Converters;
using Velsara.Common.Extensions;
using System;
using System.Globalization;

namespace Pohoda.Core.Converters
{
    public class CurrencySymbolWithTextValueConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string currencySymbol, Type targetType, object formatParam, CultureInfo culture)
        {
            var textFormat = formatParam as string;
            var format = textFormat != null && !textFormat.IsNullOrWhiteSpace() ? textFormat : "{0}";

            return string.Format(format, currencySymbol);
        }
    }
}
