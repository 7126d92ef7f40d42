/*
 * Maps a sale voucher to its document icon drawable, first by voucher type and, for refunds, also
 * by refund document type.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Util;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Droid.Converters
{
    public class SaleVoucherTypeIconValueConverter : MvxValueConverter<SaleVoucher, int>
    {
        protected override int Convert(SaleVoucher value, Type targetType, object parameters, CultureInfo culture)
        {
            // CashPay and DiscountCard each have one icon; any other voucher type gets the generic
            // other-document icon, which depends on the locale.
            switch (value.SaleVoucherType)
            {
                case SaleVoucherType.Refund:
                    // Refunds are split further by refund document type, and an unlisted kind also
                    // falls back to the locale-dependent generic icon.
                    switch (value.RefundDocumentType)
                    {
                        case RefundDocumentTypeEnum.CompleteUseVoucher:
                            return Resource.Drawable.document_voucher;
                        case RefundDocumentTypeEnum.PartialUseVoucher:
                            return Resource.Drawable.document_voucher_partial;
                        case RefundDocumentTypeEnum.ReturningOfOveritem:
                            return Resource.Drawable.document_voucher_return;
                        case RefundDocumentTypeEnum.CashRefund:
                            return Resource.Drawable.document_voucher_cashback;
                        default:
                            // For example, a refund of an unmapped kind under the Slovak locale
                            // gives ic_document_other, and under any other locale
                            // ic_document_other_en.
                            return ApplicationLocale.IsSlovak ? Resource.Drawable.ic_document_other : Resource.Drawable.ic_document_other_en;
                    }
                case SaleVoucherType.CashPay:
                    return Resource.Drawable.document_credit;
                case SaleVoucherType.DiscountCard:
                    return Resource.Drawable.document_discount_card;
                default:
                    return ApplicationLocale.IsSlovak ? Resource.Drawable.ic_document_other : Resource.Drawable.ic_document_other_en;
            }
        }
    }
}
