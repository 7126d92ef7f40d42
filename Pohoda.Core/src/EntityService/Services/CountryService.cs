/*
 * Base entity service for countries, adding no members of its own.
 */
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Repository.Repositories;

namespace Pohoda.Core.EntityService.Services
{
    public class CountryService : EntityServiceBase<Country, CountryRepository>
    {
    }
}
