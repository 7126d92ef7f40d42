/*
 * Print choices across document types, with separate members for bills of delivery and for
 * corrective tax, credit note and debit note forms. Values follow declaration order from zero.
 */
namespace Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums
{
    public enum PrintTypeChoiceEnum
    {
        PrintInvoice,
        PrintBillOfDelivery,
        PrintReceivedOrder,
        PrintAdvanceInvoice,
        PrintIssueSlip,
        PrintSaleVoucher,
        PrintIssuedOffer,
        PrintIssuedInvoiceCorrectiveTaxDocument,
        PrintIssuedInvoiceCreditNote,
        PrintIssuedInvoiceDebitNote,
        PrintAdvanceInvoiceTaxDocument
    }
}
