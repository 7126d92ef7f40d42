/*
 * Empty GET request: the Route attribute supplies the URL, and IReturn fixes
 * GeneralListLastChangeDatesDto as the response type.
 */
using Pohoda.Core.Api.Consts.RouteConstants;

namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    [ServiceStack.Route(CompanyInfoRoute.GetGeneralListLastChangeDatesRoute, ServiceStack.ApplyTo.Get)]
    public class GetGeneralListLastChangeDatesRequestDto : ServiceStack.IReturn<GeneralListLastChangeDatesDto>
    {
    }
}
