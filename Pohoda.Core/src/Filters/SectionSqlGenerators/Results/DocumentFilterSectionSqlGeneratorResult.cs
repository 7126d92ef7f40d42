/*
 * Results of document filter sections. The abstract base adds a document-item join flag and, after
 * the base merge, ORs it into the agenda result, so any section that generated that join leaves
 * the agenda flag set. The concrete class fixes the agenda result type to
 * DocumentAgendaFilterSqlGeneratorResult.
 */
using JetBrains.Annotations;

using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Results {
    public class DocumentFilterSectionSqlGeneratorResult : DocumentFilterSectionSqlGeneratorResultBase<DocumentAgendaFilterSqlGeneratorResult> {
    }

    public abstract class DocumentFilterSectionSqlGeneratorResultBase<TDocumentAgendaFilterSqlGeneratorResult> : FilterSectionSqlGeneratorResult<TDocumentAgendaFilterSqlGeneratorResult> where TDocumentAgendaFilterSqlGeneratorResult : DocumentAgendaFilterSqlGeneratorResult {
        public bool IsJoinToDocumentItemGenerated { get; set; }

        protected override void MergeFilterSectionResultToAgendaSqlResult([NotNull] TDocumentAgendaFilterSqlGeneratorResult filterSectionResult) {
            base.MergeFilterSectionResultToAgendaSqlResult(filterSectionResult);

            filterSectionResult.IsJoinToDocumentItemGenerated = filterSectionResult.IsJoinToDocumentItemGenerated || IsJoinToDocumentItemGenerated;
        }
    }
}
