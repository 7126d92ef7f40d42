/*
 * Item factory for credit notes, using corrective tax document items with no extra behaviour.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.DataFactory
{
    public class IssuedInvoiceCreditNoteItemFactory : IssuedInvoiceItemFactoryBase<IssuedInvoiceCreditNote, IssuedInvoiceCorrectiveTaxDocumentItem>
    {

    }
}
