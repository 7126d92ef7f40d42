/*
 * Repository for cash registers, using the syncable base unchanged.
 */
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Repository.Repositories
{
    public class CashRegisterRepository : SyncableEntityRepositoryBase<CashRegister>
    {}
}
