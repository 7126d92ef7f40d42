/*
 * Debit-note menu that keeps every rule of the corrective-document base, including the missing
 * copy action.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Services.EntityActionMenuProviders.Documents
{
    public class IssuedInvoiceDebitNoteActionMenuProvider : IssuedInvoiceCorrectiveTaxDocumentActionMenuProviderBase<IssuedInvoiceDebitNote, IssuedInvoiceDebitNoteLiquidation>
    {
    }
}
