/*
 * Registration-number section that adds no WHERE condition while its model is in the default
 * state, and otherwise uses the base class's type-and-LIKE condition.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class RegistrationNumberFilterSectionSqlGenerator : RegistrationNumberFilterSectionSqlGeneratorBase<FilterSectionSqlGeneratorParams<RegistrationNumberFilterSectionModel>, RegistrationNumberFilterSectionModel>
    {
        protected override SqlFragment CreateRegistrationNumberCondition(FilterSectionSqlGeneratorParams<RegistrationNumberFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            // A null fragment here means this section leaves the query unrestricted.
            return filterSectionSqlGeneratorParams.FilterSectionModel.IsDefault() ? null : base.CreateRegistrationNumberCondition(filterSectionSqlGeneratorParams);
        }
    }
}
