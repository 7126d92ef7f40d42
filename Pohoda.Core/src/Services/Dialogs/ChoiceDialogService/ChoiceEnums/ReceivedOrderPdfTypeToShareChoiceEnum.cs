/*
 * Received order PDF sharing choices: the order or a bill of delivery.
 */
namespace Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums
{
    public enum ReceivedOrderPdfTypeToShareChoiceEnum
    {
        ShowReceivedOrder,
        ShowBillOfDelivery
    }
}
