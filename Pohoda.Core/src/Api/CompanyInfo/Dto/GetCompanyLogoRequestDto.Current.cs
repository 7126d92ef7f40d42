/*
 * A ServiceStack GET to /company/logo/base64 that takes no parameters; IReturn types its response
 * as CompanyLogoDto.
 */
using ServiceStack;

namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    [Route("/company/logo/base64")]
    public class GetCompanyLogoRequestDto : IReturn<CompanyLogoDto>, IGet
    {
    }
}
