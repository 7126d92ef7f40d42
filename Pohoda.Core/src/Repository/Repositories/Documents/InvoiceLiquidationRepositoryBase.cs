/*
 * Common base for issued invoice liquidation repositories, restricting the type to
 * IssuedInvoiceLiquidationBase.
 */
namespace Pohoda.Core.Repository.Repositories.Documents
{
    using Pohoda.Core.DataModels.Liquidations;

    public class InvoiceLiquidationRepositoryBase<TLiquidation> : LiquidationRepositoryBase<TLiquidation> 
         where TLiquidation : IssuedInvoiceLiquidationBase, new()
    {
    }
}
