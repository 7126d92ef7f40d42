/*
 * A ServiceStack GET to /company/stamp/base64 that takes no parameters; IReturn types its response
 * as CompanyStampDto.
 */
using ServiceStack;

namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    [Route("/company/stamp/base64")]
    public class GetCompanyStampRequestDto : IReturn<CompanyStampDto>, IGet
    {
    }
}
