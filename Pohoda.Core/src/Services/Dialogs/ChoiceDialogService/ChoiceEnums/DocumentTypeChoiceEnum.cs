/*
 * Document types offered in a choice dialog, including sale voucher refund variants and received
 * invoices. Values are implicit and count from zero in declaration order, so inserting a member
 * shifts every later value.
 */
namespace Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums
{
    public enum DocumentTypeChoiceEnum
    {
        ReceivedOrder,
        Invoice,
        AdvanceInvoice,
        ReceiptCashTransaction,
        SaleVoucher,
        IssueSlip,
        IssuedOffer,
        ExpenseCashTransaction,
        SaleVoucherRefundedDocument,
        SaleVoucherPartiallyRefundedDocument,
        SaleVoucherRefundingDocumentWithBinding,
        ReceivedInvoice
    }
}
