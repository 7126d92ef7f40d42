/*
 * Filters the document-template agenda by searched text alone. The status is None when that
 * section is empty, Default when it is default, and UserSpecified otherwise.
 */
using System.Runtime.Serialization;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;


namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public class DocumentTemplateAgendaFilterModel : AgendaFilterModelBase
    {
        [IgnoreDataMember]
        public virtual SearchedTextFilterSectionModel SearchedTextFilterSectionModel { get; set; } = new SearchedTextFilterSectionModel { IsActive = true };

        protected override bool IsDefault()
        {
            return SearchedTextFilterSectionModel.IsDefault();
        }

        protected override bool IsEmpty()
        {
            return SearchedTextFilterSectionModel.IsEmpty();
        }
    }
}
