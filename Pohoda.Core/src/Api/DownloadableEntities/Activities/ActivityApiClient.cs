/*
 * Supplies the request DTO for the full activity list, which the inherited GetAllEntityList sends
 * authenticated and returns as an ApiResponse.
 */
using System.Collections.Generic;
using Pohoda.Core.Api.DownloadableEntities.Activities.Dto;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.DownloadableEntities.Activities
{
    public class ActivityApiClient : DownloadableEntityApiClientBase<Activity>
    {
        protected override IReturn<List<Activity>> CreateAllEntityListRequestDto()
        {
            return new GetAllActivityListRequestDto();
        }
    }
}
