/*
 * A ServiceStack GET to /company/RecordCountsByAgenda that takes no parameters; IReturn types its
 * response as RecordCountsByAgendaDto.
 */
using ServiceStack;

namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    [Route("/company/RecordCountsByAgenda")]
    public class GetCompanyRecordCountsRequestDto : IReturn<RecordCountsByAgendaDto>, IGet
    {
    }
}
