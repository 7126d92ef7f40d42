/*
 * Factory for issued credit notes. Their items use the corrective tax document item type and are
 * built by IssuedInvoiceCreditNoteItemFactory.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.DataFactory
{
    public class IssuedInvoiceCreditNoteFactory : IssuedInvoiceFactoryBase<IssuedInvoiceCreditNote, IssuedInvoiceCorrectiveTaxDocumentItem>
    {
        public override DocumentItemFactory<IssuedInvoiceCreditNote, IssuedInvoiceCorrectiveTaxDocumentItem> GetItemFactory() => new IssuedInvoiceCreditNoteItemFactory();
    }
}
