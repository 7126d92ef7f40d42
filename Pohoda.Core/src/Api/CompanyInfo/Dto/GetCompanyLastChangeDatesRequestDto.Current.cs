/*
 * A ServiceStack GET to /company/lastchanges that takes no parameters; IReturn types its response
 * as CompanyLastChangeDatesDto.
 */
using ServiceStack;

namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    [Route("/company/lastchanges")]
    public class GetCompanyLastChangeDatesRequestDto : IReturn<CompanyLastChangeDatesDto>, IGet
    {
    }
}
