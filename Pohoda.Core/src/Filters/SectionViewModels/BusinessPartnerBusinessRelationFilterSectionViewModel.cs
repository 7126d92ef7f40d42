/*
 * Filter section view model for the business-relation section model, adding nothing to the shared
 * base.
 */
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public class BusinessPartnerBusinessRelationFilterSectionViewModel
        : FilterSectionViewModelBase<BusinessPartnerBusinessRelationFilterSectionModel>
    {
    }
}
