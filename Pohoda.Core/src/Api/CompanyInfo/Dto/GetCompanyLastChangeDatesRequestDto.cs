/*
 * Empty GET request: the Route attribute supplies the URL, and IReturn fixes
 * CompanyLastChangeDatesDto as the response type.
 */
using Pohoda.Core.Api.Consts.RouteConstants;

namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    [ServiceStack.Route(CompanyInfoRoute.GetCompanyLastChangeDatesRoute, ServiceStack.ApplyTo.Get)]
    public class GetCompanyLastChangeDatesRequestDto : ServiceStack.IReturn<CompanyLastChangeDatesDto>
    {
    }
}
