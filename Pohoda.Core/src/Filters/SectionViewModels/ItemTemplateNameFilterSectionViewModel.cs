/*
 * Fixes the item-template name view model base to ItemTemplateNameFilterSectionModel and adds
 * nothing.
 */
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;

namespace Pohoda.Core.Filters.SectionViewModels;

public class ItemTemplateNameFilterSectionViewModel : ItemTemplateNameFilterSectionViewModelBase<ItemTemplateNameFilterSectionModel>
{
}
