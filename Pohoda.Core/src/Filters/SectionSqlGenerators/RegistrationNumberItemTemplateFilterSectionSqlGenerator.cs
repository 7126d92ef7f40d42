/*
 * Limits rows to those whose ItemTemplateGuid column equals the section model's ItemTemplateId,
 * with the SQL parameter named after that property.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.RegistrationNumberSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using System;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class RegistrationNumberItemTemplateFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<FilterSectionSqlGeneratorParams<RegistrationNumberItemTemplateFilterSectionModel>, RegistrationNumberItemTemplateFilterSectionModel, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>, AgendaFilterSqlGeneratorResult>
    {
        protected override SqlFragment GenerateWhereSqlPart(FilterSectionSqlGeneratorParams<RegistrationNumberItemTemplateFilterSectionModel> filterSectionSqlGeneratorParams, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            // Apply is used rather than a conditional variant, so this section contributes the
            // equality whenever it runs, whatever ItemTemplateId holds.
            return CreateConditionThat()
                   .Column(filterSectionSqlGeneratorParams.EntityTableInfo, "ItemTemplateGuid")
                   .Equal()
                   .ValueAsExpr<Guid>(() => filterSectionSqlGeneratorParams.FilterSectionModel.ItemTemplateId, nameof(filterSectionSqlGeneratorParams.FilterSectionModel.ItemTemplateId))
                   .Apply();
        }
    }
}
