/*
 * Converts a bool to one of two EET icon drawable ids: true gives the eet_no drawable and false
 * gives eet_yes.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class PaymentTypeIsIncludedInEetIconValueConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(
            bool isUsed,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            return isUsed ? Resource.Drawable.eet_no : Resource.Drawable.eet_yes;
        }
    }
}
