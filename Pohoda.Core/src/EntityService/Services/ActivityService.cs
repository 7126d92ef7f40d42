/*
 * Returns all activities sorted by Code. It reuses the base class's GetAllEntitiesAsync and orders
 * the loaded list in memory once the load has finished.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.Repository.Repositories;

namespace Pohoda.Core.EntityService.Services
{
    public class ActivityService
        : SyncableEntityServiceBase<Activity, ActivityRepository>
    {

        public async Task<List<Activity>> GetOrderedActivityListAsync(CancellationToken token = default)
        {
            return (await GetAllEntitiesAsync(token)).OrderBy(x => x.Code).ToList();
        }
    }
}
