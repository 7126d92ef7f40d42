/*
 * Result of an advance-invoice tax-document section. After the base merge of the join, where,
 * group-by, item and liquidation data, it also folds its tax-document and invoice-item join flags
 * into the agenda result with a logical OR. Example: an agenda flag of false and a section flag of
 * true gives true, and a true agenda flag never goes back to false.
 */
using JetBrains.Annotations;

using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Results {
    public class AdvanceInvoiceTaxDocumentsFilterSectionSqlGeneratorResult : DocumentWithLiquidationsFilterSectionSqlGeneratorResult<AdvanceInvoiceAgendaFilterSqlGeneratorResult> {
        public bool IsJoinToTaxDocumentsGenerated { get; set; }

        public bool IsJoinToInvoiceItemsGenerated { get; set; }

        protected override void MergeFilterSectionResultToAgendaSqlResult([NotNull] AdvanceInvoiceAgendaFilterSqlGeneratorResult filterSectionResult) {
            base.MergeFilterSectionResultToAgendaSqlResult(filterSectionResult);

            filterSectionResult.IsJoinToTaxDocumentsGenerated = filterSectionResult.IsJoinToTaxDocumentsGenerated || IsJoinToTaxDocumentsGenerated;
            filterSectionResult.IsJoinToInvoiceItemsGenerated = filterSectionResult.IsJoinToInvoiceItemsGenerated || IsJoinToInvoiceItemsGenerated;
        }
    }
}
