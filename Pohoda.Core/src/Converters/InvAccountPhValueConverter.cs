/*
 * Maps an accounting-mode flag to one of two localized setting labels.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Core.Converters
{
    public class InvAccountPhValueConverter : MvxValueConverter<bool, string>
    {
        protected override string Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // False selects the Mph label and true selects the Ph label.
            if (value == false)
            {
                return SharedStrings.SettingsAccountedInMph;
            }
            return SharedStrings.SettingsAccountedInPh;
        }
    }
}
