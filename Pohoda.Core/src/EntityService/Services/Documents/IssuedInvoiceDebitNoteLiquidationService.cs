/*
 * Liquidation service for issued debit notes. Its only addition routes the liquidated document's
 * status recompute to IssuedInvoiceDebitNoteService, which is resolved from the MvvmCross
 * container on each call.
 */
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Repository.Repositories.Documents;
using System;
using MvvmCross;               

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class IssuedInvoiceDebitNoteLiquidationService : IssuedInvoiceLiquidationServiceBase
        <
        IssuedInvoiceDebitNoteLiquidation, 
        InvoiceDebitNoteLiquidationRepository
        >
    {
        protected override void UpdateDocumentLiquidationStatus(Guid liquidatedDocumentId)
        {
           Mvx.IoCProvider.Resolve<IssuedInvoiceDebitNoteService>().UpdateDocumentLiquidationStatus(liquidatedDocumentId);
        }
    }
}
