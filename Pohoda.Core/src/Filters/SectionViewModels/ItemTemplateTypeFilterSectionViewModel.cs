/*
 * Fixes FilterSectionViewModelBase to ItemTemplateTypeFilterSectionModel and adds nothing.
 */
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;

namespace Pohoda.Core.Filters.SectionViewModels;

public class ItemTemplateTypeFilterSectionViewModel : FilterSectionViewModelBase<ItemTemplateTypeFilterSectionModel>
{
}
