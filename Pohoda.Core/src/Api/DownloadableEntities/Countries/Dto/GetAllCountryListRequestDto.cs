using System.Collections.Generic;
using Pohoda.Core.DataModels.GeneralListItems;
using ServiceStack;

namespace Pohoda.Core.Api.DownloadableEntities.Countries.Dto
{
    /// <summary>
    /// Dto requestu pro získání všech údajů o zemi.
    /// </summary>
    [Route("/GeneralList/CountriesWithEnglishNames")]
    public class GetAllCountryListRequestDto : IReturn<List<Country>>, IGet
    {
    }
}
