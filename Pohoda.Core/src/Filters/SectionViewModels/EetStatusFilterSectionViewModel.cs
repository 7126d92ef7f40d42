/*
 * Binds EetStatusFilterSectionModel to FilterSectionViewModelBase without adding any members.
 */
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public class EetStatusFilterSectionViewModel : FilterSectionViewModelBase<EetStatusFilterSectionModel>
    {
    }
}
