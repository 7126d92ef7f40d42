/*
 * Shared filter for document agendas: a text search, issue-date and amount ranges, a
 * business-partner search, synchronization status, centre and activity, and a document-number
 * range. Derived filters call base.IsDefault and base.IsEmpty and append their own sections, so
 * these seven also feed their status.
 */
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;

namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public class DocumentAgendaFilterModel : AgendaFilterModelBase
    {
        /// <summary>
        /// Each new instance starts with an active search section. It is excluded from
        /// serialization where IgnoreDataMember is honored, and it is virtual so a derived filter
        /// can substitute its own search section.
        /// </summary>
        [IgnoreDataMember]
        public virtual SearchedTextFilterSectionModel SearchedTextFilterSectionModel { get; set; } = new SearchedTextFilterSectionModel { IsActive = true };

        public IssueDateFromToFilterSectionModel IssueDateFromToFilterSectionModel { get; set; }

        public AmountFromToFilterSectionModel AmountFromToFilterSectionModel { get; set; }

        public BusinessPartnerSearchFilterSectionModel BusinessPartnerSearchedTextFilterSectionModel { get; set; }

        public SynchronizationStatusFilterSectionModel SynchronizationStatusFilterSectionModel { get; set; }

        public DocumentCenterAndActivityFilterSectionModel DocumentCenterAndActivityFilterSectionModel { get; set; }

        /// <summary>
        /// A general text-range section reused for document numbers, so its default and empty rules
        /// are those of the text range.
        /// </summary>
        public TextFromToFilterSectionModel DocumentNumberFromToFilterSectionModel { get; set; }

        protected override bool IsDefault()
        {
            return SearchedTextFilterSectionModel.IsDefault()
                && BusinessPartnerSearchedTextFilterSectionModel.IsDefault()
                && IssueDateFromToFilterSectionModel.IsDefault()
                && AmountFromToFilterSectionModel.IsDefault()
                && SynchronizationStatusFilterSectionModel.IsDefault()
                && DocumentCenterAndActivityFilterSectionModel.IsDefault()
                && DocumentNumberFromToFilterSectionModel.IsDefault();
        }

        protected override bool IsEmpty()
        {
            return SearchedTextFilterSectionModel.IsEmpty()
                && BusinessPartnerSearchedTextFilterSectionModel.IsEmpty()
                && IssueDateFromToFilterSectionModel.IsEmpty()
                && AmountFromToFilterSectionModel.IsEmpty()
                && SynchronizationStatusFilterSectionModel.IsEmpty()
                && DocumentCenterAndActivityFilterSectionModel.IsEmpty()
                && DocumentNumberFromToFilterSectionModel.IsEmpty();
        }
    }
}
