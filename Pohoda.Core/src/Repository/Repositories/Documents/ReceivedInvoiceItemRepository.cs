/*
 * Binds the document item repository base to received invoice items, with no extra behaviour.
 */
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class ReceivedInvoiceItemRepository : DocumentItemRepositoryBase<ReceivedInvoiceItem>
    {
        #region Constructors
        public ReceivedInvoiceItemRepository() { }
        #endregion
    }
}
