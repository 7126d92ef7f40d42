/*
 * Turns an optional quantity into display text and appends the unit name passed as the binding
 * parameter, separated by one space.
 */
using MvvmCross.Converters;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Pohoda.Core.Converters
{
    /// <summary>
    /// Availables the quantity on device for use with unit value converter.
    /// </summary>
    public class AvailableQuantityOnDeviceForUseWithUnitValueConverter : MvxValueConverter<decimal?, string>
    {
        protected override string Convert(decimal? value, Type targetType, object parameter, CultureInfo culture)
        {
            // No quantity means no text, and the unit is not shown on its own.
            if (!value.HasValue)
            {
                return string.Empty;
            }

            var formattedAmount = value.Value.ToString("###,###,###,##0.####");

            // A parameter that is not a string becomes null here.
            var unitName = parameter as string;

            IEnumerable<string> parts = Enumerables.Create(formattedAmount, unitName);

            // Parts are filtered with WhereNotNullOrWhitespace before joining, so under en-US
            // 1234.5 with unit "kg" gives "1,234.5 kg", and with no unit just "1,234.5".
            var result = string.Join(" ", parts.WhereNotNullOrWhitespace());

            return result;
        }
    }
}
