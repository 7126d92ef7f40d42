/*
 * Reads expense cash transactions by narrowing GetQuery to rows whose TransactionType is Issue, so
 * queries started from GetQuery see only those rows.
 */
namespace Pohoda.Core.Repository.Repositories.Documents
{
    using Pohoda.Core.DataModels.Documents;
    using Pohoda.Core.DataModels.DocumentItems;
    using Pohoda.Core.DataModels.Enums;
    using SQLite;

    public class ExpenseCashTransactionRepository : CashTransactionRepositoryBase<ExpenseCashTransaction, ExpenseCashTransactionItem>
    {
        public override TableQuery<ExpenseCashTransaction> GetQuery()
        {
            return base.GetQuery().Where(x => x.TransactionType == TransactionTypeEnum.Issue);
        }
    }
}
