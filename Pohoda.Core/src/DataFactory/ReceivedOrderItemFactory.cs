/*
 * Clones received order items through the generic item factory and resets the delivered quantity
 * on every copy.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataTypes.Results;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Trida <c>ReceivedOrderItemFactory</c> reprezentuje tovarni tridu vytvarejici instance polozky prijate objednavky
    ///</summary>        
    public class ReceivedOrderItemFactory : DocumentItemFactory<ReceivedOrder, ReceivedOrderItem>
    {
        public override async Task<DocumentItemCloneResult<ReceivedOrderItem>> CloneDocumentItemInstance(ReceivedOrderItem originalDocumentItem)
        {
            var result = await base.CloneDocumentItemInstance(originalDocumentItem);
            // A copied order item starts undelivered. For example, an original with 4 of 10
            // delivered becomes 0 on the copy.
            result.DocumentItem.Delivered = decimal.Zero;

            return result;
        }
    }
}
