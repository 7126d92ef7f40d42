/*
 * Issued invoice PDF sharing choices: the invoice or a bill of delivery.
 */
namespace Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums
{
    public enum IssuedInvoicePdfTypeToShareChoiceEnum
    {
        ShowInvoice,
        ShowBillOfDelivery
    }
}
