/*
 * Maps a document to its list icon by its DocumentType. Refund sale vouchers are further split by
 * their refund kind, and a few types depend on Slovak locale. Types without a case return 0, which
 * Android treats as no resource. A null document throws when DocumentType is read.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Util;
using Velsara.Common.Constants.Enums;
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class DocumentTypeIconValueConverter : MvxValueConverter<IDocument, int>
    {
        protected override int Convert(IDocument value, Type targetType, object parameters, CultureInfo culture)
        {
            switch (value.DocumentType)
            {
                case DocumentTypeEnum.IssueSlip:
                    return Resource.Drawable.material_icon_issue_slip_activated;

                // Issued invoices and their credit and debit notes share one drawable.
                case DocumentTypeEnum.IssuedInvoice:
                case DocumentTypeEnum.IssuedInvoiceCreditNote:
                case DocumentTypeEnum.IssuedInvoiceDebitNote:
                    return Resource.Drawable.ic_document_2;

                // Advance received invoices share the received invoice drawable.
                case DocumentTypeEnum.ReceivedInvoice:
                case DocumentTypeEnum.ReceivedInvoiceAdvance:
                    return Resource.Drawable.material_icon_received_invoice_activated;

                case DocumentTypeEnum.ReceivedInvoiceCreditNote:
                    return Resource.Drawable.material_icon_received_credit_note_activated;

                case DocumentTypeEnum.ReceivedOrder:
                    return Resource.Drawable.material_icon_received_order_activated;

                case DocumentTypeEnum.SaleVoucher:
                    return Resource.Drawable.material_icon_issued_receipt_activated;

                case DocumentTypeEnum.IssuedOffer:
                    return Resource.Drawable.material_icon_issued_offer_activated;

                case DocumentTypeEnum.AdvanceInvoice:
                    return Resource.Drawable.material_icon_issued_advance_invoice_activated;

                // For the three refund types, the icon comes from the voucher's
                // RefundDocumentType, not from which of these DocumentType values matched.
                // RefundFullyDelivered gets an icon here even though no DocumentType case names
                // it.
                case DocumentTypeEnum.SaleVoucherRefundCashHandling:
                case DocumentTypeEnum.SaleVoucherRefundComplaint:
                case DocumentTypeEnum.SaleVoucherRefundGoodwill:
                    // The as-cast gives null when the document does not implement
                    // IRefundingSaleVoucher, which skips to the sale voucher fallback.
                    IRefundingSaleVoucher refundingSaleVoucher = value as IRefundingSaleVoucher;

                    if (refundingSaleVoucher != null)
                    {
                        // A RefundDocumentType with no case here also drops out to the sale
                        // voucher icon below.
                        switch (refundingSaleVoucher.RefundDocumentType)
                        {
                            case RefundDocumentTypeEnum.RefundComplaint:
                                return Resource.Drawable.material_icon_refund_complaint_activated;

                            case RefundDocumentTypeEnum.RefundGoodwill:
                                return Resource.Drawable.material_icon_refund_goodwill_activated;

                            case RefundDocumentTypeEnum.RefundCashHandling:
                                return Resource.Drawable.material_icon_refund_cash_handling_activated;

                            case RefundDocumentTypeEnum.RefundFullyDelivered:
                                return Resource.Drawable.material_icon_refund_fully_delivered_activated;
                        }
                    }

                    // ocekavano jako chyba (pokud by refundingSaleVoucher == null)
                    return ApplicationLocale.IsSlovak ?
                        Resource.Drawable.material_icon_sale_voucher_sk_activated : Resource.Drawable.material_icon_sale_voucher_activated;

                case DocumentTypeEnum.ReceivedOffer:
                    return Resource.Drawable.material_icon_received_offer_activated;

                // Payment orders use a Slovak-specific drawable in Slovak locale.
                case DocumentTypeEnum.ReceivedInvoicePaymentOrder:
                    return ApplicationLocale.IsSlovak ?
                        Resource.Drawable.material_icon_payment_order_sk_activated : Resource.Drawable.material_icon_payment_order_activated;

                default:
                    break;
            }
            // Reached by every type the default case breaks on; 0 stands for no icon.
            return 0;
        }
    }
}
