/*
 * Binds the document item repository base to received order items, with no extra behaviour.
 */
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class ReceivedOrderItemRepository : DocumentItemRepositoryBase<ReceivedOrderItem>
    {
        #region Constructors
        public ReceivedOrderItemRepository() { }
        #endregion
    }
}
