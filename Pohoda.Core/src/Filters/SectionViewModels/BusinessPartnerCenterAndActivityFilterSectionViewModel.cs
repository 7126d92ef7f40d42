/*
 * Binds the business-partner centre and activity section model to the shared centre-and-activity
 * selection logic, with no additions.
 */
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public class BusinessPartnerCenterAndActivityFilterSectionViewModel
        : CenterAndActivityFilterSectionViewModelBase<BusinessPartnerCenterAndActivityFilterSectionModel>
    {
    }
}
