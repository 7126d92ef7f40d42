/*
 * Repository for countries, using the plain entity base unchanged.
 */
using Pohoda.Core.DataModels.GeneralListItems;

namespace Pohoda.Core.Repository.Repositories
{
    public class CountryRepository : EntityRepositoryBase<Country>
    {}
}
