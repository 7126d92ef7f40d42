/*
 * Binds the generic filter section view model base to its section model type and adds no members.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public class BlockedItemTemplateFilterSectionViewModel : FilterSectionViewModelBase<BlockedItemTemplateFilterSectionModel>
    {     }
}
