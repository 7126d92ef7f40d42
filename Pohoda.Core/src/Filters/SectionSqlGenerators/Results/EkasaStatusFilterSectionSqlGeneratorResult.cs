/*
 * Result of an Ekasa status section over sale vouchers. After the document-level merge, its Ekasa
 * join flag is ORed into the sale-voucher agenda result, so the flag stays set once any section
 * sets it.
 */
using JetBrains.Annotations;

using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Results {
    public class EkasaStatusFilterSectionSqlGeneratorResult : DocumentFilterSectionSqlGeneratorResultBase<SaleVoucherAgendaFilterSqlGeneratorResult> {
        public bool IsJoinToEkasaGenerated { get; set; }

        protected override void MergeFilterSectionResultToAgendaSqlResult([NotNull] SaleVoucherAgendaFilterSqlGeneratorResult filterSectionResult) {
            base.MergeFilterSectionResultToAgendaSqlResult(filterSectionResult);

            filterSectionResult.IsJoinToEkasaGenerated = filterSectionResult.IsJoinToEkasaGenerated || IsJoinToEkasaGenerated;
        }
    }
}
