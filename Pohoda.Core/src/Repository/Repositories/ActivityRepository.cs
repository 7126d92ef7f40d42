/*
 * Syncable repository for Activity with no members of its own.
 */
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Repository.Repositories
{
    public class ActivityRepository : SyncableEntityRepositoryBase<Activity>
    {
    }
}
