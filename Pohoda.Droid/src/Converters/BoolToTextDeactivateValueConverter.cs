/*
 * Converts a bool into the shared Activate or Deactivate label for two-way binding, and converts
 * the label back.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Pohoda.Core;

namespace Pohoda.Droid.Converters
{
    public class BoolToTextDeactivateValueConverter : MvxValueConverter<bool, string>
    {
        protected override string Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value)
            {
                return SharedStrings.Deactivate;
            }
            return SharedStrings.Activate;
        }
        protected override bool ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only an exact Activate string converts back to true; Deactivate, null or any other
            // text gives false.
            return (value == SharedStrings.Activate);
        }
    }
}
