/*
 * Result of a business-partner address section that carries a delivery-address join flag; it keeps
 * the base merge unchanged.
 */
using JetBrains.Annotations;

using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Results {
    public class BusinessPartnerAddressFilterSectionSqlGeneratorResult : FilterSectionSqlGeneratorResult<BusinessPartnerAgendaFilterSqlGeneratorResult> {
        public bool IsJoinToDeliveryAddressGenerated { get; set; }
    }
}
