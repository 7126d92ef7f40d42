/*
 * Shows whether a company is ready for offline use: false selects the not-synchronized drawable
 * and true the synchronized one.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class CompanySyncIconValueConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool isReadyForOfflineUsage, Type targetType, object parameter, CultureInfo culture)
        {
            if (!isReadyForOfflineUsage)
            {
                return Resource.Drawable.material_not_synchronized;
            }
            //else
            return Resource.Drawable.material_synchronized;
        }
    }
}
