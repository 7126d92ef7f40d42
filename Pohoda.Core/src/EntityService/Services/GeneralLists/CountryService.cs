using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Repository.Repositories.GeneralLists;

namespace Pohoda.Core.EntityService.Services.GeneralLists;

/// <summary>
/// Service for working with countries.
/// </summary>
public class CountryService : GeneralListItemServiceBase<Country, CountryRepository>
{
}
