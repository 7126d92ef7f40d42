using Pohoda.Core.Api.DownloadableEntities.Dto;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.DownloadableEntities.Currencies.Dto
{
    /// <summary>
    /// Dto requestu na kompletní seznam typu měn.
    /// </summary>
    [Route("/generallist/currency")]
    public class GetAllCurrenciesRequestDto :
        GetAllEntityListRequestDtoBase<Currency>
    {
    }
}
