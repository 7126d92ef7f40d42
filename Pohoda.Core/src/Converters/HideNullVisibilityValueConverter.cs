/*
 * Shows a view for any non-null value; null collapses it, or hides it while keeping its space when
 * the parameter is true.
 */
using System;
using System.Globalization;
using MvvmCross.Base;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;

namespace Pohoda.Core.Converters
{
    public class HideNullVisibilityValueConverter : MvxBaseVisibilityValueConverter
    {
        protected override MvxVisibility Convert(object value, object parameter, CultureInfo culture)
        {
            // The parameter only matters for null values, and a non-bool parameter counts as
            // false.
            if (value == null && parameter is bool && (bool)parameter)
            {
                return MvxVisibility.Hidden;
            }
            if (value != null)
            {
                return MvxVisibility.Visible;
            }
            return MvxVisibility.Collapsed;
        }
    }
}
