/*
 * Issue slip PDF sharing choices: the issue slip itself or a bill of delivery.
 */
namespace Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums
{
    public enum IssueSlipPdfTypeToShareChoiceEnum
    {
        ShowIssueSlip,
        ShowBillOfDelivery
    }
}
