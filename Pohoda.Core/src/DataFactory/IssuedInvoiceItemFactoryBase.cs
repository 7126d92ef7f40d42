/*
 * Base item factory for issued-invoice document types. The generic item factory creates new items,
 * and they are then marked as not transferred.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Trida <c>IssuedInvoiceItemFactoryBase</c> reprezentuje zakladni tovarni tridu vytvarejici instance polozky vydane faktury
    ///</summary>        
    public abstract class IssuedInvoiceItemFactoryBase<TDocument, TDocumentItem> : DocumentItemFactory<TDocument, TDocumentItem>
        where TDocument : IssuedInvoiceBase<TDocumentItem>, new()
        where TDocumentItem : IssuedInvoiceItemBase, new()
    {
        public override TDocumentItem Instantiate(System.Guid parentGuid)
        {
            var item = base.Instantiate(parentGuid);
            // Transferred is set explicitly, so every new item starts as a plain item whatever
            // value the base left there.
            item.Transferred = TransferTypeEnum.None;

            return item;
        }
    }
}
