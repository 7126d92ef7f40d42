/*
 * Filters a business partner's document list by document type and payment state. It reports empty
 * or default only when both sections do.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public class BusinessPartnerDocumentListAgendaFilterModel : AgendaFilterModelBase
    {
        /// <summary>
        /// Neither section is initialized here, so both must be assigned before the status is
        /// computed, because each check dereferences them.
        /// </summary>
        public BusinessPartnerDocumentListDocumentTypeFilterSectionModel BusinessPartnerDocumentListDocumentTypeFilterSectionModel { get; set; }

        public BusinessPartnerDocumentListDocumentPaymentStateFilterSectionModel BusinessPartnerDocumentListDocumentPaymentStateFilterSectionModel { get; set; }

        protected override bool IsDefault()
        {
            return BusinessPartnerDocumentListDocumentTypeFilterSectionModel.IsDefault()
                && BusinessPartnerDocumentListDocumentPaymentStateFilterSectionModel.IsDefault();
        }

        protected override bool IsEmpty()
        {
            return BusinessPartnerDocumentListDocumentTypeFilterSectionModel.IsEmpty()
                && BusinessPartnerDocumentListDocumentPaymentStateFilterSectionModel.IsEmpty();
        }
    }
}
