/*
 * Liquidation service for received invoices. When a liquidated document's status needs updating,
 * it resolves ReceivedInvoiceService from the container and has it recompute the status for the
 * given document id.
 */
using System;
using MvvmCross;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Repository.Repositories.Documents;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class ReceivedInvoiceLiquidationService : DocumentLiquidationServiceBase<ReceivedInvoiceLiquidation, ReceivedInvoiceLiquidationRepository>
    {
        protected override void UpdateDocumentLiquidationStatus(Guid liquidatedDocumentId)
        {
            var receivedInvoiceService = Mvx.IoCProvider.Resolve<ReceivedInvoiceService>();
            receivedInvoiceService.UpdateDocumentLiquidationStatus(liquidatedDocumentId);
        }
    }
}
