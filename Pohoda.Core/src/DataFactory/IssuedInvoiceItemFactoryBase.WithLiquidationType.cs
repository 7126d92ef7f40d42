/*
 * Item factory base for issued invoices: it creates each item through the generic document-item
 * factory for the given parent Guid and then marks it as not transferred.
 */
using System;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.DataFactory
{
    public abstract class IssuedInvoiceItemFactoryBase<TDocument, TDocumentItem, TLiquidation> : DocumentItemFactory<TDocument, TDocumentItem>
        where TDocument : IssuedInvoiceBase<TDocumentItem, TLiquidation>, new()
        where TDocumentItem : IssuedInvoiceItemBase, new()
        where TLiquidation : IssuedInvoiceLiquidationBase, new()
    {
        public override TDocumentItem Instantiate(Guid parentGuid)
        {
            var result = base.Instantiate(parentGuid);
            // The assignment follows base.Instantiate, so it replaces any transfer state the base
            // factory set on the new item.
            result.Transferred = TransferTypeEnum.None;
            return result;
        }
    }
}
