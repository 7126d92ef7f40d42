/*
 * Binds the generic filter section view model base to its section model and adds nothing.
 */
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public class BusinessPartnerAdditionalDataFilterSectionViewModel : FilterSectionViewModelBase<BusinessPartnerAdditionalDataFilterSectionModel>
    { }
}
