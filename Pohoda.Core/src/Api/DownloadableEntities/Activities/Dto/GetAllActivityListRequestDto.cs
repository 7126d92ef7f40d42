using Pohoda.Core.Api.DownloadableEntities.Dto;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.DownloadableEntities.Activities.Dto
{
    /// <summary>
    /// Dto requestu na kompletní seznam činností.
    /// </summary>
    [Route("/company/activity")]
    public class GetAllActivityListRequestDto :
        GetAllEntityListRequestDtoBase<Activity>
    {
    }
}
