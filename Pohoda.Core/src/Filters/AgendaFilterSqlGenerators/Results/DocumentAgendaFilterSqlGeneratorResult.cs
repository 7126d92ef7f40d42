/*
 * Document result with a flag for whether the document item join exists.
 */
namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results
{
    public class DocumentAgendaFilterSqlGeneratorResult : AgendaFilterSqlGeneratorResult
    {
        public bool IsJoinToDocumentItemGenerated { get; set; }
    }
}
