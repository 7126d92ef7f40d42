/*
 * Shared base for issued-invoice factories. The variable symbol is derived from the document
 * number, and cloning adds the accounting date to what the accountable document factory already
 * copies.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.Helpers;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Trida <c>IssuedInvoiceFactoryBase</c> reprezentuje zakladni tridu pro tovarni tridu slouzici pro tvorbu instanci vydanych faktur
    ///</summary>        
    public abstract class IssuedInvoiceFactoryBase<TDocument, TDocumentItem> : AccountableDocumentFactory<TDocument, TDocumentItem>
        where TDocument : IssuedInvoiceBase<TDocumentItem>, IDateAccountingSupport, new()
        where TDocumentItem : IssuedInvoiceItemBase, new()
    {
        protected override void LoadSymVar(ref TDocument document)
        {
            // The variable symbol is parsed from DocumentNumber, so its value depends on the
            // number already being assigned when this runs.
            document.SymVar = DocumentHelper.ParseSymVar(document.DocumentNumber);
        }

        protected override async Task<TDocument> CloneDocumentInstance(TDocument document)
        {
            // The accounting date is copied through the IssuedInvoiceBase cast, after the base
            // clone has finished.
            var clone = await base.CloneDocumentInstance(document);
            ((IssuedInvoiceBase<TDocumentItem>)clone).DateAccounting = ((IssuedInvoiceBase<TDocumentItem>)document).DateAccounting;
            
            return clone;
        }
    }
}
