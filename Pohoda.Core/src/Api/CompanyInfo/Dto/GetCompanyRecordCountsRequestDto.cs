/*
 * Empty GET request: the Route attribute supplies the URL, and IReturn fixes
 * RecordCountsByAgendaDto as the response type.
 */
using Pohoda.Core.Api.Consts.RouteConstants;

namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    [ServiceStack.Route(CompanyInfoRoute.GetCompanyRecordCountsRoute, ServiceStack.ApplyTo.Get)]
    public class GetCompanyRecordCountsRequestDto : ServiceStack.IReturn<RecordCountsByAgendaDto>
    {
    }
}
