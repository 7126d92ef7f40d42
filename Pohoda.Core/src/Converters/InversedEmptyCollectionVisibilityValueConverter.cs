/*
 * Shows a view only when its value is null or an empty collection, the reverse of the
 * empty-collection converter, and takes no parameter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;

namespace Pohoda.Core.Converters
{
    public class InversedEmptyCollectionVisibilityValueConverter : MvxBaseVisibilityValueConverter
    {
        protected override MvxVisibility Convert(object value, object parameter, CultureInfo culture)
        {
            // Non-null values that are not IEnumerable<object>, such as strings, always collapse
            // the view.
            if (value != null && (!(value is IEnumerable<object> enumerable) || enumerable.Any()))
            {
                return MvxVisibility.Collapsed;
            }

            return MvxVisibility.Visible;
        }
    }
}
