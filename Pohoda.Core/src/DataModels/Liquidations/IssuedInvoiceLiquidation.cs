/*
 * An issued invoice liquidation stored in the shared InvoiceLiquidation table.
 */
namespace Pohoda.Core.DataModels.Liquidations
{
    using SQLite;

    [Table(IssuedInvoiceLiquidationBase.TableName)]
    public class IssuedInvoiceLiquidation : IssuedInvoiceLiquidationBase
    {
    }
}
