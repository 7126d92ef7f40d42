/*
 * Stores receipt cash transactions. Each query starts from the base query narrowed to the Receipt
 * transaction type, so inherited lookups only see receipts.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using SQLite;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class ReceiptCashTransactionRepository : CashTransactionRepositoryBase<ReceiptCashTransaction, ReceiptCashTransactionItem>
    {
        #region Queries

        public override TableQuery<ReceiptCashTransaction> GetQuery()
        {
            // Every inherited method that builds on GetQuery gets this filter.
            return base.GetQuery().Where(x => x.TransactionType == TransactionTypeEnum.Receipt);
        }
        #endregion
    }
}
