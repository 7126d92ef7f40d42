/*
 * Builds the WHERE fragment that matches business partners whose IC column equals the searched
 * text exactly, with no partial or pattern match.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators.BusinessPartnerFilterSections
{
    public class BusinessPartnerIdentificationNumberFilterSectionSqlGenerator: FilterSectionSqlGeneratorBase<BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerIdentificationNumberFilterSectionModel>, BusinessPartnerIdentificationNumberFilterSectionModel, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>, AgendaFilterSqlGeneratorResult>
    {
        protected override SqlFragment GenerateWhereSqlPart(BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerIdentificationNumberFilterSectionModel> filterSectionSqlGeneratorParams, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            // Missing or whitespace-only text skips the condition entirely, so text such as "  "
            // never becomes an equality test.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.SearchedText.IsNullOrWhiteSpace() == false)
            {
                return CreateConditionThat()
                    .Column(filterSectionSqlGeneratorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.IC)
                    .Equal()
                    .ValueAsExpr(()=> filterSectionSqlGeneratorParams.FilterSectionModel.SearchedText)
                    .ApplyIfValueNotNullOrEmpty();
            }

            // Null is returned instead of a fragment when there is nothing to search for.
            return null;
        }
    }
}
