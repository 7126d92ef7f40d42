/*
 * Refuses to delete a document that has a liquidation linked to a cash transaction. The user is
 * told why before any inherited delete check runs.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.DocumentLiquidationHandler;
using System.Linq;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.DeleteEntity.Documents
{
    public abstract class DocumentWithLiquidationDeleteService<TDocumentWithLiquidations, TLiquidation> : DocumentDeleteService<TDocumentWithLiquidations>
        where TDocumentWithLiquidations : class, IDocumentWithLiquidations, new()
        where TLiquidation : class, ISyncableEntity, ILiquidation, new()
    {
        protected abstract string CannotDeleteLiquidatedDocumentMessage { get; }

        protected override async Task<bool> CanDeleteEntity()
        {
            // The liquidation check comes first, so for a liquidated document the base checks,
            // including the item template rights check, are skipped.
            if (await IsDocumentLiquidated())
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowMessageAsync(CannotDeleteLiquidatedDocumentMessage);
                return false;
            }

            return await base.CanDeleteEntity();
        }

        protected async Task<bool> IsDocumentLiquidated()
        {
            IDocumentLiquidationService<TLiquidation> documentLiquidationService = Mvx.IoCProvider.Resolve<IDocumentLiquidationService<TLiquidation>>();
            // Loads the document's liquidation grid rows by its guid and treats any row with a
            // CashTransactionGuid as liquidated; with no rows the result is false.
            return (await documentLiquidationService.LoadDocumentLiquidationGridDataAsync(Entity.Guid)).Any(i => i.CashTransactionGuid != null);       
        }

    }
}
