/*
 * Choice values for which invoice PDF, invoice or delivery bill, to share.
 */
namespace Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums
{
	public enum InvoicePdfTypeToShareChoiceEnum
	{
		ShowInvoice,
		ShowBillOfDelivery,
	}
}
