/*
 * Shows whether a payment type is used in other agendas: true selects the used drawable and false
 * the unused drawable, with no locale variants.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class PaymentTypeIsUsedInOtherAgendasIconValueConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool isUsed, Type targetType, object parameter, CultureInfo culture)
        {
            if (isUsed)
            {
                return Resource.Drawable.material_icon_is_used_in_other_agendas_true;
            }
            //else
            return Resource.Drawable.material_icon_is_used_in_other_agendas_false;
        }
    }
}
