/*
 * Picks one of two recolored drawables from a bound flag named isSlovak: true gives
 * material_icon_ares_recolored and false gives material_ares_recolored. The app locale itself is
 * not consulted.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class QueryBusinessPartnerInfoIconValueConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool isSlovak, Type targetType, object parameter, CultureInfo culture)
        {
            if (isSlovak)
            {
                return Resource.Drawable.material_icon_ares_recolored;
            }
            //else
            return Resource.Drawable.material_ares_recolored;
        }
    }
}
