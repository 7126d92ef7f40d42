/*
 * Binds this status filter section model to the generic filter section base unchanged.
 */
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public class EkasaStatusFilterSectionViewModel : FilterSectionViewModelBase<EkasaStatusFilterSectionModel>
    {
    }
}
