/*
 * Binds a bool two ways to the localized Yes and No strings.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Pohoda.Core.Converters
{
    public class BoolToTextValueConverter : MvxValueConverter<bool, string>
    {
        protected override string Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return value ? SharedStrings.Yes : SharedStrings.No;
        }

        protected override bool ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only an exact match of the Yes string gives true; No, null and any other text give
            // false.
            return value == SharedStrings.Yes;
        }
    }
}
