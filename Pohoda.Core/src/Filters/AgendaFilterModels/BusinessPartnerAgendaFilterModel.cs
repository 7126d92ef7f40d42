/*
 * Filters the business-partner agenda with a text-search section plus nine field sections. The
 * sections are combined with &&, so the filter counts as empty or default only when each section
 * does, and the base class turns these two answers into the published status.
 */
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;

namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public class BusinessPartnerAgendaFilterModel : AgendaFilterModelBase
    {
        /// <summary>
        /// Each new instance starts with an active search section. IgnoreDataMember keeps the
        /// searched text out of serializers that honor the attribute, and virtual lets a derived
        /// filter supply its own section.
        /// </summary>
        [IgnoreDataMember]
        public virtual BusinessPartnerAgendaSearchFilterSectionModel SearchedTextFilterSectionModel { get; set; } = new BusinessPartnerAgendaSearchFilterSectionModel { IsActive = true };

        /// <summary>
        /// These sections have no initializer and stay null until assigned. Both checks below
        /// dereference them, so they must be set before SetAgendaFilterStatus runs.
        /// </summary>
        public BusinessPartnerIdentificationNumberFilterSectionModel BusinessPartnerIdentificationNumberFilterSectionModel { get; set; }

        public BusinessPartnerAddressFilterSectionModel BusinessPartnerAddressFilterSectionModel { get; set; }

        public BusinessPartnerBusinessDataFilterSectionModel BusinessPartnerBusinessDataFilterSectionModel { get; set; }

        public BusinessPartnerPaymentDataFilterSectionModel BusinessPartnerPaymentDataFilterSectionModel { get; set; }

        public BusinessPartnerBusinessRelationFilterSectionModel BusinessPartnerBusinessRelationFilterSectionModel { get; set; }

        public BusinessPartnerAdditionalDataFilterSectionModel BusinessPartnerAdditionalDataFilterSectionModel { get; set; }

        public BusinessPartnerCenterAndActivityFilterSectionModel BusinessPartnerCenterAndActivityFilterSectionModel { get; set; }

        public BusinessPartnerDuplicateRecordFilterSectionModel BusinessPartnerDuplicateRecordFilterSectionModel { get; set; }

        public BusinessPartnerAddressUsageFilterSectionModel BusinessPartnerAddressUsageFilterSectionModel { get; set; }

        protected override bool IsDefault()
        {
            // Example: if only the address section holds a non-default value, this returns false
            // at that term and the later sections are not evaluated. The status then becomes
            // UserSpecified, unless IsEmpty holds.
            return SearchedTextFilterSectionModel.IsDefault()
                && BusinessPartnerBusinessRelationFilterSectionModel.IsDefault()
                && BusinessPartnerIdentificationNumberFilterSectionModel.IsDefault()
                && BusinessPartnerAddressFilterSectionModel.IsDefault()
                && BusinessPartnerBusinessDataFilterSectionModel.IsDefault()
                && BusinessPartnerPaymentDataFilterSectionModel.IsDefault()
                && BusinessPartnerAdditionalDataFilterSectionModel.IsDefault()
                && BusinessPartnerCenterAndActivityFilterSectionModel.IsDefault()
                && BusinessPartnerDuplicateRecordFilterSectionModel.IsDefault()
                && BusinessPartnerAddressUsageFilterSectionModel.IsDefault();
        }

        protected override bool IsEmpty()
        {
            // The base class calls this before IsDefault. A single section holding any value makes
            // it false, and IsDefault then decides between Default and UserSpecified.
            return SearchedTextFilterSectionModel.IsEmpty()
                && BusinessPartnerBusinessRelationFilterSectionModel.IsEmpty()
                && BusinessPartnerIdentificationNumberFilterSectionModel.IsEmpty()
                && BusinessPartnerAddressFilterSectionModel.IsEmpty()
                && BusinessPartnerBusinessDataFilterSectionModel.IsEmpty()
                && BusinessPartnerPaymentDataFilterSectionModel.IsEmpty()
                && BusinessPartnerAdditionalDataFilterSectionModel.IsEmpty()
                && BusinessPartnerCenterAndActivityFilterSectionModel.IsEmpty()
                && BusinessPartnerDuplicateRecordFilterSectionModel.IsEmpty()
                && BusinessPartnerAddressUsageFilterSectionModel.IsEmpty();
        }
    }
}
