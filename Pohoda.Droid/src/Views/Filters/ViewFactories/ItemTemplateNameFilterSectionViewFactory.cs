/*
 * Adds no members. The whole name section comes from the generic base, closed over the
 * item-template name view model and model types.
 */
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionViewModels;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
	public class ItemTemplateNameFilterSectionViewFactory : ItemTemplateNameFilterSectionViewFactoryBase<ItemTemplateNameFilterSectionViewModel, ItemTemplateNameFilterSectionModel>
	{
	}
}
