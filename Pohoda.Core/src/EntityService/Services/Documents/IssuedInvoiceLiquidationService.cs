/*
 * Serves liquidations of issued invoices. It lists the non-deleted liquidations of one invoice and
 * passes status updates to the issued invoice service.
 */
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Extensions;
using Pohoda.Core.Repository.Repositories.Documents;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class IssuedInvoiceLiquidationService : IssuedInvoiceLiquidationServiceBase<IssuedInvoiceLiquidation, InvoiceLiquidationRepository>
    {
        public Task<System.Collections.Generic.List<IssuedInvoiceLiquidation>> GetLiquidationsByInvoiceGuidAsync(Guid invoiceGuid, CancellationToken token = default)
        {
            // Filters by invoice, drops deleted rows, and builds the list inside ExecuteAsync.
            return ExecuteAsync(() =>  Repository.GetQuery()
                .Where(x => x.InvoiceGuid == invoiceGuid).WhereNotDeleted().ToList(), token);
        }

        protected override void UpdateDocumentLiquidationStatus(Guid liquidatedDocumentId)
        {
            // Resolved anew on each call, not cached.
            MvvmCross.Mvx.IoCProvider.Resolve<IssuedInvoiceService>().UpdateDocumentLiquidationStatus(liquidatedDocumentId);
        }
    }
}
