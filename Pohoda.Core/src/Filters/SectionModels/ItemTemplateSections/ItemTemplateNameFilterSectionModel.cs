/*
 * Concrete item-template name section that adds nothing to ItemTemplateNameFilterSectionModelBase.
 */
namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{   
    public class ItemTemplateNameFilterSectionModel : ItemTemplateNameFilterSectionModelBase
    {
    }
}
