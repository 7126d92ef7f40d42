/*
 * Adds no members. It reuses the generic name-section base with the registration-number variants
 * of the item-template name view model and model.
 */
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionViewModels;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
	public class ItemTemplateNameForRegistrationNumberFilterSectionViewFactory : ItemTemplateNameFilterSectionViewFactoryBase<ItemTemplateNameForRegistrationNumberFilterSectionViewModel, ItemTemplateNameForRegistrationNumberFilterSectionModel>
	{
	}
}
