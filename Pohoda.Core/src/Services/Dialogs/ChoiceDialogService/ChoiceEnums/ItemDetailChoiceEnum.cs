/*
 * Detail views a choice dialog can open for an item: the item itself or one of eleven document
 * kinds. Values are implicit from zero, so reordering the members changes them.
 */
namespace Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums
{
    public enum ItemDetailChoiceEnum
    {
        ShowReceivedOrder,
        ShowAdvanceInvoice,
        ShowIssuedInvoice,
        ShowItemDetail,
        ShowIssueSlip,
        ShowIssuedOffer,
        ShowSaleVoucher,
        ShowIssuedInvoiceCorrectiveTaxDocument,
        ShowSaleVoucherRefundedDocument,
        ShowSaleVoucherPartiallyRefundedDocument,
        ShowSaleVoucherRefundingDocumentWithBinding,
        ShowAdvanceInvoiceTaxDocument,
    }
}
