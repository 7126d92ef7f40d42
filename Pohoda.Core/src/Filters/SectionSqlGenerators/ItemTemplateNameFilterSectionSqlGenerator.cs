using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    /// <summary>
    /// SQL generátor pro sekci názvu øádkové šablony.
    /// </summary>
    public class ItemTemplateNameFilterSectionSqlGenerator : ItemTemplateNameFilterSectionSqlGeneratorBase<FilterSectionSqlGeneratorParams<ItemTemplateNameFilterSectionModel>, ItemTemplateNameFilterSectionModel>
    { }
}
