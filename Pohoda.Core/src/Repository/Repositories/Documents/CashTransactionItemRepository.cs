/*
 * Repository for CashTransactionItem rows, using CashTransactionItemRepositoryBase as is.
 */
namespace Pohoda.Core.Repository.Repositories.Documents
{
    using Pohoda.Core.DataModels.DocumentItems;

    public class CashTransactionItemRepository : CashTransactionItemRepositoryBase<CashTransactionItem>
    {
    }
}
