/*
 * Adds nothing, so it behaves exactly like SearchedTextFilterSectionModel.
 */
namespace Pohoda.Core.Filters.SectionModels.SearchFilterSections
{
    public class ItemTemplateSearchedTextFilterSectionModel : SearchedTextFilterSectionModel
    {
    }
}
