/*
 * Document types that can be created for a business partner; the members take implicit values
 * counting from zero in declaration order.
 */
namespace Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums
{
    public enum CreateDocumentForBusinessPartnerChoiceEnum
    {
        CreateReceivedOrder,
        CreateAdvanceInvoice,
        CreateInvoice,
        CreateCashTransaction,
        CreateSaleVoucher
    }
}
