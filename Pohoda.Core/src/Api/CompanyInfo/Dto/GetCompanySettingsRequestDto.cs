/*
 * Empty GET request: the Route attribute supplies the URL, and IReturn fixes Company as the
 * response type.
 */
using Pohoda.Core.Api.Consts.RouteConstants;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    [ServiceStack.Route(CompanyInfoRoute.GetCompanySettingsRoute, ServiceStack.ApplyTo.Get)]
    public class GetCompanySettingsRequestDto : ServiceStack.IReturn<Company>
    {
    }
}
