/*
 * Abstract generic layer that limits its model to ItemTemplateNameFilterSectionModelBase, so name
 * sections share one constraint. It has no members of its own.
 */
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;

namespace Pohoda.Core.Filters.SectionViewModels;

public abstract class ItemTemplateNameFilterSectionViewModelBase<TItemTemplateNameFilterSectionModel>
    : FilterSectionViewModelBase<TItemTemplateNameFilterSectionModel> where TItemTemplateNameFilterSectionModel : ItemTemplateNameFilterSectionModelBase
{

}
