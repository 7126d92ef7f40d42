/*
 * Chooses a grid icon for a refunded sale voucher item from its refund kind.
 */
using Velsara.Common.Constants.Enums;
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class GridRefundedSaleVoucherItemIconValueConverter : MvxValueConverter<RefundDocumentTypeEnum, int>
    {
        protected override int Convert(RefundDocumentTypeEnum value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case RefundDocumentTypeEnum.RefundComplaint:
                    return Resource.Drawable.material_icon_refund_complaint_activated;

                case RefundDocumentTypeEnum.RefundGoodwill:
                    return Resource.Drawable.material_icon_refund_goodwill_activated;

                // Cash handling, fully delivered and any other refund kind all fall back to the
                // activated sale voucher drawable, which has no Slovak variant here.
                default:
                    return Resource.Drawable.material_icon_sale_voucher_activated;
            }
        }
    }
}
