/*
 * Detail views reachable from a cash transaction item: the item, an invoice, an advance invoice or
 * a received invoice.
 */
namespace Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums
{
    public enum OpenCashTransactionItemChoiceEnum
    {
        OpenItemDetail,
        OpenInvoiceDetail,
        OpenAdvanceInvoiceDetail,
        OpenReceivedInvoiceDetail
    }
}
