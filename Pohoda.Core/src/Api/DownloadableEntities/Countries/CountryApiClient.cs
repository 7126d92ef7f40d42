/*
 * Supplies the country request DTO, which implements IReturn directly rather than the shared list
 * base; the inherited GetAllEntityList sends it authenticated.
 */
using System.Collections.Generic;
using Pohoda.Core.Api.DownloadableEntities.Countries.Dto;
using Pohoda.Core.DataModels.GeneralListItems;
using ServiceStack;

namespace Pohoda.Core.Api.DownloadableEntities.Countries
{
    public class CountryApiClient : DownloadableEntityApiClientBase<Country>
    {
        protected override IReturn<List<Country>> CreateAllEntityListRequestDto()
        {
            return new GetAllCountryListRequestDto();
        }
    }
}
