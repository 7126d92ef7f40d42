/*
 * Supplies the request DTO for the full centre list, which the inherited GetAllEntityList sends
 * authenticated and returns wrapped.
 */
using System.Collections.Generic;
using Pohoda.Core.Api.DownloadableEntities.Centres.Dto;
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.DownloadableEntities.Centres
{
    public class CentreApiClient : DownloadableEntityApiClientBase<Centre>
    {
        protected override IReturn<List<Centre>> CreateAllEntityListRequestDto()
        {
            return new GetAllCentreListRequestDto();
        }
    }
}
