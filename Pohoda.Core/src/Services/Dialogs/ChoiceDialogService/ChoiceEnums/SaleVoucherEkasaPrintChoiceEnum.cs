/*
 * Ekasa actions for sale vouchers: continuous and daily closings, a document copy, service info,
 * and unblocking with a zero document.
 */
namespace Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums
{
    public enum SaleVoucherEkasaPrintChoiceEnum
    {
        PrintContinuousClosing,
        PrintDailyClosing,
        PrintDocumentCopy,
        PrintServiceInfo,
        UnblockingEkasaWithZeroDocument,
    }
}
