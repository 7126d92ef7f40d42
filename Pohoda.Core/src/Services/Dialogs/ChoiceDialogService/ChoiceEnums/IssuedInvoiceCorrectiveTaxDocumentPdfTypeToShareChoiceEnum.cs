/*
 * PDF sharing choices for a corrective tax document: the general corrective document, a credit
 * note, a debit note, or a bill of delivery.
 */
namespace Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums
{
    public enum IssuedInvoiceCorrectiveTaxDocumentPdfTypeToShareChoiceEnum
    {
        ShowIssuedInvoiceCorrectiveTaxDocument,
        ShowIssuedInvoiceCreditNote,
        ShowIssuedInvoiceDebitNote,
        ShowBillOfDelivery,
    }
}
