/*
 * Result of a sale-voucher payment section. After the document-level merge, it ORs its payment
 * join flag into the sale-voucher agenda result, so a join generated by any section remains
 * recorded.
 */
using JetBrains.Annotations;

using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Results {
    public class SaleVoucherPaymentFilterSectionSqlGeneratorResult : DocumentFilterSectionSqlGeneratorResultBase<SaleVoucherAgendaFilterSqlGeneratorResult> {
        public bool IsJoinToPaymentGenerated { get; set; }

        protected override void MergeFilterSectionResultToAgendaSqlResult([NotNull] SaleVoucherAgendaFilterSqlGeneratorResult filterSectionResult) {
            base.MergeFilterSectionResultToAgendaSqlResult(filterSectionResult);

            filterSectionResult.IsJoinToPaymentGenerated = filterSectionResult.IsJoinToPaymentGenerated || IsJoinToPaymentGenerated;
        }
    }
}
