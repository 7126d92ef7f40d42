/*
 * Fixes FilterSectionViewModelBase to TextFromToFilterSectionModel and adds nothing.
 */
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionViewModels;

public class TextFromToFilterSectionViewModel : FilterSectionViewModelBase<TextFromToFilterSectionModel>
{
}
