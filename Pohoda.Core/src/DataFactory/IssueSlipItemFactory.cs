/*
 * Clones issue slip items. After the base item factory makes the copy, the link to the received
 * order item is carried over and the transferred quantity is reset to zero, so the copy starts
 * with nothing moved yet.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataTypes.Results;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Trida <c>IssueSlipItemFactory</c> reprezentuje tovarni tridu vytvarejici instance polozky vydejky
    ///</summary>        
    public class IssueSlipItemFactory : DocumentItemFactory<IssueSlip, IssueSlipItem>
    {
        public override async Task<DocumentItemCloneResult<IssueSlipItem>> CloneDocumentItemInstance(IssueSlipItem originalDocumentItem)
        {
            var result = await base.CloneDocumentItemInstance(originalDocumentItem);

            // A null result from the base is returned unchanged, and no item field is touched.
            if (result != null)
            {
                result.DocumentItem.ReceivedOrderItemGuid = originalDocumentItem.ReceivedOrderItemGuid;
                result.DocumentItem.TransferredQuantity = decimal.Zero;
            }

            return result;
        }
    }
}
