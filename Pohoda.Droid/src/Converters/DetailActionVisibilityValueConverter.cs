/*
 * Shows the action only when the string has non-blank text and the parameter is false; the
 * parameter is cast straight to bool, so it must be a bool.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class DetailActionVisibilityValueConverter : MvxValueConverter<string, ViewStates>
    {
        protected override ViewStates Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            var hideWhenFilled = (bool)parameter;

            return !string.IsNullOrWhiteSpace(value) && !hideWhenFilled? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
