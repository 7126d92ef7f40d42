/*
 * Binds the duplicate-record section model to the generic filter section base, adding no members.
 */
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public class BusinessPartnerDuplicateRecordFilterSectionViewModel
        : FilterSectionViewModelBase<BusinessPartnerDuplicateRecordFilterSectionModel>
    {
    }
}
