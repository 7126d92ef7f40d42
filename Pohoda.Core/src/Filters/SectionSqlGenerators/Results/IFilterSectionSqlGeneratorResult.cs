/*
 * Result of one filter section generator, which merges itself into the agenda-level SQL result it
 * is given.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Results
{
    public interface IFilterSectionSqlGeneratorResult
    {
        void MergeFilterSectionResultToAgendaSqlResult(AgendaFilterSqlGeneratorResult agendaFilterSqlGeneratorResult);
    }
}
