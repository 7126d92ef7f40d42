/*
 * Issued credit note service that also counts a credit note as liquidated when its paid sum is the
 * exact negative of its price.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Repository.Repositories.Documents;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class IssuedInvoiceCreditNoteService: IssuedInvoiceCorrectiveTaxDocumentServiceBase
        <
            IssuedInvoiceCreditNote,
            IssuedInvoiceCreditNoteRepository,
            IssuedInvoiceCreditNoteLiquidation,
            InvoiceCreditNoteLiquidationRepository
        >
    {
        protected override bool IsDocumentLiquidated(decimal documentTotalPrice, decimal documentPaidAmount)
        {
            // Example: price 500 with paid -500 passes the second clause, and price 500 with paid
            // 500 passes the base check. Price -500 with paid 500 fails both.
            return base.IsDocumentLiquidated(documentTotalPrice, documentPaidAmount) || (documentTotalPrice >= 0 && documentTotalPrice == documentPaidAmount * decimal.MinusOne);
        }
    }
}
