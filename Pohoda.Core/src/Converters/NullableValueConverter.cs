/*
 * Converts values for bindings whose target may be a nullable type, so that blank input turns into
 * null.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    public class NullableValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The view value goes straight to ChangeType for the requested type.
            return System.Convert.ChangeType(value, targetType);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // GetUnderlyingType returns null for non-nullable targets, and those use a plain
            // ChangeType.
            var notNullableType = Nullable.GetUnderlyingType(targetType);
            if (notNullableType == null)
            {
                return System.Convert.ChangeType(value, targetType);
            }

            if (value == null)
            {
                return null;
            }

            // A blank string becomes null and is never parsed.
            if (value is string stringValue && string.IsNullOrWhiteSpace(stringValue))
            {
                return null;
            }

            // Other values are converted to the underlying type; for example, "42" with target
            // int? becomes 42, parsed in the current culture.
            return System.Convert.ChangeType(value, notNullableType);
        }
    }
}
