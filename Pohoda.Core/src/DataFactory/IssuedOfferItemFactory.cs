/*
 * Clones issued offer items through the generic item factory and resets the delivered quantity on
 * each copy.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataTypes.Results;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Trida <c>IssuedOfferItemFactory</c> reprezentuje tovarni tridu vytvarejici instance polozky vydane nabidky
    ///</summary>        
    public class IssuedOfferItemFactory : DocumentItemFactory<IssuedOffer, IssuedOfferItem>
    {
        public override async Task<DocumentItemCloneResult<IssuedOfferItem>> CloneDocumentItemInstance(IssuedOfferItem originalDocumentItem)
        {
            var result = await base.CloneDocumentItemInstance(originalDocumentItem);
            // A copy starts with nothing delivered. For example, an item with 3 of 5 delivered is
            // cloned with Delivered set to 0.
            result.DocumentItem.Delivered = decimal.Zero;

            return result;
        }
    }
}
