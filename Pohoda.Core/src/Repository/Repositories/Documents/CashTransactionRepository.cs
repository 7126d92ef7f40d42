/*
 * Repository for plain cash transactions with CashTransactionItem items, adding nothing to
 * CashTransactionRepositoryBase.
 */
namespace Pohoda.Core.Repository.Repositories.Documents
{
    using Pohoda.Core.DataModels.Documents;
    using Pohoda.Core.DataModels.DocumentItems;
    using Pohoda.Core.DataTypes;
    using Pohoda.Core.Filters.AgendaFilterModels;

    public class CashTransactionRepository : CashTransactionRepositoryBase<CashTransaction<CashTransactionItem>, CashTransactionItem>
    {
    }
}
