/*
 * Liquidation service for issued corrective tax documents that binds the liquidation type to its
 * repository.
 */
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Repository.Repositories.Documents;
using System;
using MvvmCross;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class IssuedInvoiceCorrectiveTaxDocumentLiquidationService : IssuedInvoiceLiquidationServiceBase
        <
        IssuedInvoiceCorrectiveTaxDocumentLiquidation, 
        InvoiceCorrectiveTaxDocumentLiquidationRepository
        >
    {
        protected override void UpdateDocumentLiquidationStatus(Guid liquidatedDocumentId)
        {
            // The status recompute for the liquidated document is delegated to the corrective tax
            // document service, resolved from the container.
            Mvx.IoCProvider.Resolve<IssuedInvoiceCorrectiveTaxDocumentService>().UpdateDocumentLiquidationStatus(liquidatedDocumentId);
        }
    }
}
