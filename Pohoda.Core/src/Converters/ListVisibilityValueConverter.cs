/*
 * Shows a list view only when the bound list has at least one item.
 */
using System.Collections;
using System.Globalization;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;

namespace Pohoda.Core.Converters
{
    public class ListVisibilityValueConverter : MvxBaseVisibilityValueConverter<IList>
    {
        protected override MvxVisibility Convert(IList list, object parameter, CultureInfo culture)
        {
            // A null list is treated like an empty one.
            if (list == null || list.Count <= 0)
            {
                return MvxVisibility.Collapsed;
            }
            return MvxVisibility.Visible;
        }
    }
}
