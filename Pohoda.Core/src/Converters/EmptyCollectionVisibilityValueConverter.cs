/*
 * Hides a view when its value is null or an empty collection; a true parameter forces it visible.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;

namespace Pohoda.Core.Converters
{
    public class EmptyCollectionVisibilityValueConverter : MvxBaseVisibilityValueConverter
    {
        protected override MvxVisibility Convert(object value, object parameter, CultureInfo culture)
        {
            // A parameter that is not a bool counts as false.
            if ((parameter as bool?).GetValueOrDefault())
            {
                return MvxVisibility.Visible;
            }

            // Only IEnumerable<object> is inspected, so a string or a List<int> does not match and
            // any such non-null value stays visible, even when empty.
            if (value != null && (!(value is IEnumerable<object> enumerable) || enumerable.Any()))
            {
                return MvxVisibility.Visible;
            }

            return MvxVisibility.Collapsed;
        }
    }
}
