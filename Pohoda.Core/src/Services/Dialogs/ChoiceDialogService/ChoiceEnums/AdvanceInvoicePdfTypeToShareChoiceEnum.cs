/*
 * Choices offered when sharing an advance invoice PDF: the invoice or a bill of delivery.
 */
namespace Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums
{
    public enum AdvanceInvoicePdfTypeToShareChoiceEnum
    {
        ShowAdvanceInvoice,
        ShowBillOfDelivery
    }
}
