/*
 * Clones issued invoice items on top of the shared issued-invoice item base. The copy drops its
 * advance-invoice link, has its transfer type adjusted and keeps its received order item link.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes.Results;
using Velsara.Common.Extensions;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Trida <c>IssuedInvoiceItemFactory</c> reprezentuje tovarni tridu vytvarejici instance polozky vydane faktury
    ///</summary>        
    public class IssuedInvoiceItemFactory : IssuedInvoiceItemFactoryBase<IssuedInvoice, IssuedInvoiceItem>
    {
        public override async Task<DocumentItemCloneResult<IssuedInvoiceItem>> CloneDocumentItemInstance(IssuedInvoiceItem originalIssuedInvoiceItem)
        {
            var clone = await base.CloneDocumentItemInstance(originalIssuedInvoiceItem);
            // A cloned item never points back to an advance invoice.
            clone.DocumentItem.AdvanceInvoiceGuid = null;

            // Rounding-VAT items and items taken from an advance invoice become plain items
            // (None). Any other transfer type, such as LiquidationFromAdvanceInvoice, is copied
            // unchanged.
            clone.DocumentItem.Transferred = originalIssuedInvoiceItem.Transferred.In(TransferTypeEnum.VatCalculatedFromRounding, TransferTypeEnum.ItemFromAdvanceInvoice)
                ? TransferTypeEnum.None
                : originalIssuedInvoiceItem.Transferred;

            clone.DocumentItem.ReceivedOrderItemGuid = originalIssuedInvoiceItem.ReceivedOrderItemGuid;

            return clone;
        }
    }
}
