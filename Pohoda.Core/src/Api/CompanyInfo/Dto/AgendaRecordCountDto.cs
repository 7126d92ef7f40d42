/*
 * Holds the current and maximum record counts for one agenda.
 */
namespace Pohoda.Core.Api.CompanyInfo.Dto
{
    public class AgendaRecordCountDto
    {
        public int CurrentCount { get; set; }

        public int MaxCount { get; set; }
    }
}
