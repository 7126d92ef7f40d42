/*
 * Repository for centres, using the syncable base unchanged.
 */
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Repository.Repositories
{
    public class CentreRepository : SyncableEntityRepositoryBase<Centre>
    {}
}
