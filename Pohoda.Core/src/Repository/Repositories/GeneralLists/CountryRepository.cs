/*
 * Repository for country list items, relying entirely on its generic base.
 */
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Filters;

namespace Pohoda.Core.Repository.Repositories.GeneralLists
{
    public class CountryRepository : GeneralListItemRepositoryBase<Country>
    {
    }
}
