/*
 * A ServiceStack GET to /company/settings that takes no parameters; the response deserializes
 * straight into the Company data model.
 */
using Pohoda.Core.DataModels;
using ServiceStack;

namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    [Route("/company/settings")]
    public class GetCompanySettingsRequestDto : IReturn<Company>, IGet
    {
    }
}
