/*
 * Inputs for item-template filter sections; they add nothing to the base params beyond their own
 * interface.
 */
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionSqlGenerators.Params {
    public class ItemTemplateSectionSqlGeneratorParams<TFilterSectionModel> : FilterSectionSqlGeneratorParams<TFilterSectionModel>, IItemTemplateSectionSqlGeneratorParams where TFilterSectionModel : IFilterSectionModel {
    }
}
