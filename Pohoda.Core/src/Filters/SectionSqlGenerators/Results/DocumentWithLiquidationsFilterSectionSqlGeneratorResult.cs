/*
 * Result for sections over documents with liquidations. After the document-level merge, it ORs its
 * liquidation join flag into the agenda result, and the advance-invoice tax-document result builds
 * on it.
 */
using JetBrains.Annotations;

using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Results {
    public class DocumentWithLiquidationsFilterSectionSqlGeneratorResult<TAgendaFilterSqlGeneratorResult> : DocumentFilterSectionSqlGeneratorResultBase<TAgendaFilterSqlGeneratorResult> where TAgendaFilterSqlGeneratorResult : DocumentWithLiquidationsAgendaFilterSqlGeneratorResult {
        public bool IsJoinToLiquidationGenerated { get; set; }

        protected override void MergeFilterSectionResultToAgendaSqlResult([NotNull] TAgendaFilterSqlGeneratorResult filterSectionResult) {
            base.MergeFilterSectionResultToAgendaSqlResult(filterSectionResult);

            filterSectionResult.IsJoinToLiquidationGenerated = filterSectionResult.IsJoinToLiquidationGenerated || IsJoinToLiquidationGenerated;
        }
    }
}
