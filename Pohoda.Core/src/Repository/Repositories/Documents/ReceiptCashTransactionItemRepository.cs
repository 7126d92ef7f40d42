/*
 * Binds the cash transaction item repository base to receipt items and adds no behaviour of its
 * own.
 */
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class ReceiptCashTransactionItemRepository : CashTransactionItemRepositoryBase<ReceiptCashTransactionItem>
    {
        #region Constructors
        public ReceiptCashTransactionItemRepository() { }
        #endregion
    }
}
