/*
 * Repository for ExpenseCashTransactionItem rows, inheriting all behaviour from
 * CashTransactionItemRepositoryBase.
 */
namespace Pohoda.Core.Repository.Repositories.Documents
{
    using Pohoda.Core.DataModels.DocumentItems;

    public class ExpenseCashTransactionItemRepository : CashTransactionItemRepositoryBase<ExpenseCashTransactionItem>
    {
    }
}
