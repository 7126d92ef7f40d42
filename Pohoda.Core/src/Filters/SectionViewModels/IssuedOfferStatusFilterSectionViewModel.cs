/*
 * Fixes FilterSectionViewModelBase to the issued-offer status model and adds nothing.
 */
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionViewModels;

public class IssuedOfferStatusFilterSectionViewModel : FilterSectionViewModelBase<IssuedOfferStatusFilterSectionModel>
{
}
