using Pohoda.Core.Api.Consts.RouteConstants;

namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    /// <summary>
    /// Get company stamp request
    /// </summary>
    [ServiceStack.Route(CompanyInfoRoute.GetCompanyStamp, ServiceStack.ApplyTo.Get)]
    public class GetCompanyStampRequestDto : ServiceStack.IReturn<CompanyStampDto>
    {
    }
}
