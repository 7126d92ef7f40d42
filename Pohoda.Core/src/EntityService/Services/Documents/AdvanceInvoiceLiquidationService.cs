/*
 * Manages advance invoice liquidations: looking one up by invoice, handling a deletion made on the
 * server, and recomputing status. Recomputing the invoice's liquidation status is delegated to
 * AdvanceInvoiceService.
 */
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Extensions;
using Pohoda.Core.Repository.Repositories.Documents;
using MvvmCross;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class AdvanceInvoiceLiquidationService : DocumentLiquidationServiceBase<AdvanceInvoiceLiquidation, AdvanceInvoiceLiquidationRepository>
    {
        public Task DeleteLiquidationAfterDeletedOnApiAsync(AdvanceInvoiceLiquidation liquidation, CancellationToken token = default)
        {
            // Runs inside a transaction, so the status change and the invoice status recomputation
            // are committed together.
            return ExecuteAsyncInTransaction(() =>
            {
                DeleteLiquidationAfterDeletedOnApi(liquidation);
            }, token);
        }

        public void DeleteLiquidationAfterDeletedOnApi(AdvanceInvoiceLiquidation liquidation)
        {
            // The liquidation is kept but flagged DELETED and saved. Saving must come before the
            // invoice status is recomputed, and the deletion notification is raised last.
            liquidation.SyncStatus = DataModels.Enums.ItemSyncStatus.DELETED;
            UpdateEntity(liquidation);

            UpdateDocumentLiquidationStatus(liquidation.InvoiceGuid);

            NotifyEntityDeleted(liquidation);
        }

        public Task<AdvanceInvoiceLiquidation> GetLiquidationByInvoiceGuidAsync(Guid invoiceGuid, CancellationToken token = default)
        {
            return ExecuteAsync(() =>
            {
                // Returns the first non-deleted liquidation of the invoice, or null when there is
                // none.
                return Repository.GetQuery().Where(x => x.InvoiceGuid == invoiceGuid).WhereNotDeleted().FirstOrDefault();
            }, token);
        }

        protected override void UpdateDocumentLiquidationStatus(Guid liquidatedDocumentId)
        {
            // The invoice service is resolved on every call.
            Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().UpdateDocumentLiquidationStatus(liquidatedDocumentId);
        }
    }
}
