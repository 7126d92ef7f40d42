using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Trida <c>IssuedInvoiceDebitNoteItemFactory</c> reprezentuje tovarni tridu vytvarejici instance polozky vydaneho dobropisu
    ///</summary>        
    public class IssuedInvoiceDebitNoteItemFactory :
        IssuedInvoiceItemFactoryBase<IssuedInvoiceDebitNote, IssuedInvoiceCorrectiveTaxDocumentItem>
    {
    }
}
