/*
 * A received invoice liquidation that adds no members to Liquidation.
 */
namespace Pohoda.Core.DataModels.Liquidations
{
    public class ReceivedInvoiceLiquidation : Liquidation
    {
    }
}
