using Pohoda.Core.Api.Consts.RouteConstants;

namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    /// <summary>
    /// Get company logo request
    /// </summary>
    [ServiceStack.Route(CompanyInfoRoute.GetCompanyLogo, ServiceStack.ApplyTo.Get)]
    public class GetCompanyLogoRequestDto : ServiceStack.IReturn<CompanyLogoDto>
    {
    }
}
