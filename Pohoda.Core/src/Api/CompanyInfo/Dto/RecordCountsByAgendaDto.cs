/*
 * Maps each agenda string key to its current and maximum record counts.
 */
using System.Collections.Generic;

namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    public class RecordCountsByAgendaDto : Dictionary<string, AgendaRecordCountDto>
    {
    }
}
