/*
 * Picks the summary arrow for a document item list: collapsed shows the bottom arrow drawable,
 * expanded shows the top arrow drawable.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class DocumentItemListSummaryArrowIconValueConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool isExpanded, Type targetType, object parameter, CultureInfo culture)
        {
            if (!isExpanded)
            {
                return Resource.Drawable.material_icon_bottom_arrow;
            }

            return Resource.Drawable.material_icon_top_arrow;
        }
    }
}
