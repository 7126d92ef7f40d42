/*
 * Repository for companies, using the syncable base unchanged.
 */
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Repository.Repositories
{
    public class CompanyRepository : SyncableEntityRepositoryBase<Company>
    {}
}
