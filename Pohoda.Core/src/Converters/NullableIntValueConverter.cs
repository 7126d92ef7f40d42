/*
 * Converts a nullable int to text for editing and back, with empty text meaning null.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Converters
{
    public class NullableIntValueConverter : MvxValueConverter<int?, string>
    {
        protected override string Convert(int? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }
            return value.ToString();
        }

        protected override int? ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or empty text gives null.
            if (value.IsNullOrEmpty())
            {
                return null;
            }
            // Text that fails to parse, such as "7x" or an overflowing number, gives 0, not null.
            int.TryParse(value, out int number);
            return number;
        }
    }
}
