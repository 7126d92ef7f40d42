/*
 * Converts a nullable day count to text for editing and back, with blank text meaning no limit
 * (null).
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    public class DueDateLimitConverter : MvxValueConverter<int?, string>
    {
        protected override int? ConvertBack(string valueObj, Type targetType, object parameter, CultureInfo culture)
        {
            // Empty or whitespace text clears the value to null.
            if (string.IsNullOrWhiteSpace(valueObj))
            {
                return null;
            }

            // Text that fails to parse, such as "12a" or a number too large for int, yields 0, not
            // null.
            int.TryParse(valueObj.ToString(), out int number);
            return number;
        }

        protected override string Convert(int? value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null limit shows as an empty field, which ConvertBack turns back into null.
            if (value == null)
            {
                return string.Empty;
            }

            return value.Value.ToString();
        }
    }
}
