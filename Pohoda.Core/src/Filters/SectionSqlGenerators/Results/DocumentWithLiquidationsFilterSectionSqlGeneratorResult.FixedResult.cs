/*
 * Adds to the document section result a flag that tells whether a section generated the
 * liquidation join.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Results
{
    public class DocumentWithLiquidationsFilterSectionSqlGeneratorResult : DocumentFilterSectionSqlGeneratorResultBase<DocumentWithLiquidationsAgendaFilterSqlGeneratorResult>
    {
        public bool IsJoinToLiquidationGenerated { get; set; }

        protected override void MergeFilterSectionResultToAgendaSqlResult(DocumentWithLiquidationsAgendaFilterSqlGeneratorResult filterSectionResult)
        {
            base.MergeFilterSectionResultToAgendaSqlResult(filterSectionResult);

            // The base merge runs first, and the flag is then ORed in, so a true value already in
            // the agenda result is never reset to false.
            filterSectionResult.IsJoinToLiquidationGenerated = filterSectionResult.IsJoinToLiquidationGenerated || IsJoinToLiquidationGenerated;
        }
    }
}
