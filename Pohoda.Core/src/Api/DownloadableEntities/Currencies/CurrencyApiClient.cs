/*
 * Supplies the request DTO for the full currency list, which the inherited GetAllEntityList sends
 * authenticated and returns wrapped.
 */
using System.Collections.Generic;
using Pohoda.Core.Api.DownloadableEntities.Currencies.Dto;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.DownloadableEntities.Currencies
{
    public class CurrencyApiClient : DownloadableEntityApiClientBase<Currency>
    {
        protected override IReturn<List<Currency>> CreateAllEntityListRequestDto()
        {
            return new GetAllCurrenciesRequestDto();
        }
    }
}
