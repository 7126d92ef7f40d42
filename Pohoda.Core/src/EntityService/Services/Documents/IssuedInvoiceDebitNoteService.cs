/*
 * Concrete issued debit note service that closes the corrective tax document base over the debit
 * note, its repository and its liquidation types, with no added behaviour.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Repository.Repositories.Documents;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class IssuedInvoiceDebitNoteService : IssuedInvoiceCorrectiveTaxDocumentServiceBase
        <
            IssuedInvoiceDebitNote,
            IssuedInvoiceDebitNoteRepository,
            IssuedInvoiceDebitNoteLiquidation, 
            InvoiceDebitNoteLiquidationRepository
        >
    {
        
    }
}
