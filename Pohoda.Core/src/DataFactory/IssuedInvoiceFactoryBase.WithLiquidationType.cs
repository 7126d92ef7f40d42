/*
 * Factory base for issued invoices that overrides the LoadSymVar hook of the accountable-document
 * factory, deriving the variable symbol from the document number through
 * DocumentHelper.ParseSymVar.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Helpers;
using Pohoda.Core.Util;

namespace Pohoda.Core.DataFactory
{
    public abstract class IssuedInvoiceFactoryBase<TDocument, TDocumentItem, TLiquidation> : AccountableDocumentFactory<TDocument, TDocumentItem>
        where TDocument : IssuedInvoiceBase<TDocumentItem, TLiquidation>, new()
        where TDocumentItem : IssuedInvoiceItemBase, new()
        where TLiquidation : IssuedInvoiceLiquidationBase, new()
    {
        protected override void LoadSymVar(ref TDocument document)
        {
            // The symbol comes from whatever DocumentNumber the document holds when the hook runs,
            // so a number assigned later is not reflected here.
            document.SymVar = DocumentHelper.ParseSymVar(document.DocumentNumber);
        }
    }
}
