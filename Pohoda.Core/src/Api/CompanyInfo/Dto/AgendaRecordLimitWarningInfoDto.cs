/*
 * Info entry whose Data is an agenda's record counts; its Type stays Info.
 */
using Pohoda.Core.Api.Core.SynchronizationInfo;

namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    public class AgendaRecordLimitWarningInfoDto : AdditionalInfoDto<AgendaRecordCountDto>
    {

    }
}
