/*
 * Decides whether a detail field is shown: a true parameter forces it visible, null collapses it,
 * and blank strings collapse it.
 */
using System;
using System.Globalization;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;

namespace Pohoda.Core.Converters
{
    public class DetailVisibilityValueConverter : MvxBaseVisibilityValueConverter
    {
        protected override MvxVisibility Convert(object value, object parameter, CultureInfo culture)
        {
            // A parameter that is not a bool counts as false and does not force visibility.
            if ((parameter as bool?).GetValueOrDefault())
            {
                return MvxVisibility.Visible;
            }

            if (value == null)
            {
                return MvxVisibility.Collapsed;
            }

            // Only strings are checked for content; any other non-null value, such as 0 or an
            // empty collection, stays visible.
            if (value is string)
            {
                if (!string.IsNullOrWhiteSpace((string)value))
                {
                    return MvxVisibility.Visible;
                }

                return MvxVisibility.Collapsed;
            }

            return MvxVisibility.Visible;
        }
    }
}
