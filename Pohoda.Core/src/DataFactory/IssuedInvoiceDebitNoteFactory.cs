using System.Diagnostics.CodeAnalysis;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Trida <c>IssuedInvoiceDebitNoteFactory</c> reprezentuje Zakladni tridu pro tovarni tridu vytvarejici instance vydaneho dobropisu
    ///</summary>        
    public class IssuedInvoiceDebitNoteFactory : IssuedInvoiceFactoryBase<IssuedInvoiceDebitNote, IssuedInvoiceCorrectiveTaxDocumentItem>
    {
        /// <summary>
        /// Debit notes reuse the issued-invoice base, so only the item factory differs; it builds
        /// corrective tax document items instead of ordinary invoice items.
        /// </summary>
        public override DocumentItemFactory<IssuedInvoiceDebitNote, IssuedInvoiceCorrectiveTaxDocumentItem>
            GetItemFactory()
        {
            return new IssuedInvoiceDebitNoteItemFactory();
        }
    }
}
