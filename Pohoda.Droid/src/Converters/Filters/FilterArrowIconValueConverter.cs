/*
 * Maps whether a filter is active to the opened or the closed filter arrow drawable id.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters.Filters
{
    public class FilterArrowIconValueConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool isFilterActive, Type targetType, object parameter, CultureInfo culture)
        {
            return isFilterActive ? Resource.Drawable.ic_filter_opened : Resource.Drawable.ic_filter_closed;
        }
    }
}
