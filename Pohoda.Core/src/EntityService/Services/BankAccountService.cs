/*
 * Provides bank accounts sorted by Name with an invariant-culture, case-insensitive comparison, so
 * names that differ only in letter case sort together. The constructor resolves an
 * EntitySynchronizationInfoRepository from the container and exposes it to subclasses through a
 * protected property.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Repository.Repositories;

namespace Pohoda.Core.EntityService.Services
{
    public class BankAccountService 
        : SyncableEntityServiceBase<BankAccount, BankAccountRepository>
    {
        protected EntitySynchronizationInfoRepository EntitySynchronizationInfoRepository { get; set; }

        public BankAccountService() 
        {
            EntitySynchronizationInfoRepository = Mvx.IoCProvider.Resolve<EntitySynchronizationInfoRepository>();
        }

        public async Task<List<BankAccount>> GetOrderedBankAccountListAsync(CancellationToken token = default)
        {
            return (await GetAllEntitiesAsync(token)).OrderBy(x => x.Name, System.StringComparer.InvariantCultureIgnoreCase).ToList();
        }
    }
}
