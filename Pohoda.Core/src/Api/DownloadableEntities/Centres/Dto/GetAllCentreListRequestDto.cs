using Pohoda.Core.Api.DownloadableEntities.Dto;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.DownloadableEntities.Centres.Dto
{
    /// <summary>
    /// Dto requestu na kompletní seznam středisek.
    /// </summary>
    [Route("/company/centre")]
    public class GetAllCentreListRequestDto :
        GetAllEntityListRequestDtoBase<Centre>
    {
    }
}
