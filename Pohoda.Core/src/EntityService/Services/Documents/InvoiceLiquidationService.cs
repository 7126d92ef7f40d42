using MvvmCross;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Extensions;
using Pohoda.Core.Repository.Repositories.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Services.Documents;

/// <summary>
/// Invoice liquidation service.
/// </summary>
public class InvoiceLiquidationService : DocumentLiquidationServiceBase<InvoiceLiquidation, InvoiceLiquidationRepository>
{
    /// <summary>
    /// Gets invoice liquidations by given invoice guid.
    /// </summary>
    /// <param name="invoiceGuid">Guid of invoice.</param>
    /// <param name="token">Cancellation token.</param>
    /// <returns>List of invoice liquidations.</returns>
    public Task<List<InvoiceLiquidation>> GetLiquidationsByInvoiceGuidAsync
    (
        Guid invoiceGuid,
        CancellationToken token = default
    ) => ExecuteAsync(() =>
    {
        // Deleted liquidations are filtered out, so the list holds only live records for this
        // invoice. It is empty when there are none.
        return Repository
            .GetQuery()
            .Where(x => x.InvoiceGuid == invoiceGuid)
            .WhereNotDeleted()
            .ToList();
    }, token);

    /// <inheritdoc />
    protected override void UpdateDocumentLiquidationStatus(Guid liquidatedDocumentId)
    {
        // Resolved lazily from the container, so the recalculated invoice liquidation status is
        // kept by the invoice service.
        Mvx.IoCProvider.Resolve<InvoiceService>().UpdateDocumentLiquidationStatus(liquidatedDocumentId);
    }
}
