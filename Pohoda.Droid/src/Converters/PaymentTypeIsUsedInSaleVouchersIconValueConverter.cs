/*
 * Shows whether a payment type is used in sale vouchers by choosing a used or unused drawable.
 * Each has a Slovak-specific variant, picked from the current locale on every conversion.
 */
using Pohoda.Core.Util;
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class PaymentTypeIsUsedInSaleVouchersIconValueConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool isUsed, Type targetType, object parameter, CultureInfo culture)
        {
            if (isUsed)
            {
                return ApplicationLocale.IsSlovak ?
                    Resource.Drawable.material_icon_is_used_in_sale_receipts_true_sk : Resource.Drawable.material_icon_is_used_in_sale_receipts_true;
            }
            //else
            return ApplicationLocale.IsSlovak ?
                Resource.Drawable.material_icon_is_used_in_sale_receipts_false_sk : Resource.Drawable.material_icon_is_used_in_sale_receipts_false;
        }
    }
}
