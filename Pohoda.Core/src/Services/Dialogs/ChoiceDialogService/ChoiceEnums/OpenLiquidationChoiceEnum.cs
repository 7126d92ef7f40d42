/*
 * Opens either a liquidation detail or a cash transaction detail.
 */
namespace Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums
{
    public enum OpenLiquidationChoiceEnum
    {
        OpenLiquidationDetail,
        OpenCashTransactionDetail
    }
}
