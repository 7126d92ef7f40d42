/*
 * Amount range filter for item templates that uses the shared base logic unchanged and adds no
 * behaviour of its own.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class AmountFilterSectionSqlGenerator : AmountFilterSectionSqlGeneratorBase<FilterSectionSqlGeneratorParams<AmountFilterSectionModel>, AmountFilterSectionModel>
    {

    }
}
