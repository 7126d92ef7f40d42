/*
 * Adds nothing of its own, but limits the liquidation base to issued-invoice liquidations and
 * invoice liquidation repositories with parameterless constructors.
 */
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Repository.Repositories.Documents;


namespace Pohoda.Core.EntityService.Services.Documents
{
    public abstract class IssuedInvoiceLiquidationServiceBase<TLiquidation, TRepository> : DocumentLiquidationServiceBase<TLiquidation,TRepository>
       where TLiquidation : IssuedInvoiceLiquidationBase, new()
       where TRepository : InvoiceLiquidationRepositoryBase<TLiquidation>, new()
    {

    }
}
