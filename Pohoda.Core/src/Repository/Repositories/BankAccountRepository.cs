/*
 * Repository for bank accounts, using the syncable base unchanged.
 */
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Repository.Repositories
{
    public class BankAccountRepository : SyncableEntityRepositoryBase<BankAccount>
    {}
}
