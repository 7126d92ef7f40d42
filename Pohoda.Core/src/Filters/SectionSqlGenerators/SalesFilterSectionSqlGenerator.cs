/*
 * Filters on the boolean IsSales column from two ticks, HasOffer and HasNotOffer.
 * GenerateWhereSqlPart ORs whatever CreateSalesCondition yields, which is at most one equality.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class SalesFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<FilterSectionSqlGeneratorParams<SalesFilterSectionModel>, SalesFilterSectionModel, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>, AgendaFilterSqlGeneratorResult>
    {
        protected override SqlFragment GenerateWhereSqlPart(FilterSectionSqlGeneratorParams<SalesFilterSectionModel> filterSectionSqlGeneratorParams, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            return CreateSalesCondition(filterSectionSqlGeneratorParams).CreateOrStatement();
        }

        private IEnumerable<SqlFragment> CreateSalesCondition(FilterSectionSqlGeneratorParams<SalesFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            // Serves as both the column name and the parameter name.
            const string isSalesPropertyName = "IsSales";

            // Only HasOffer ticked: IsSales must be true. When both or neither are ticked, neither
            // branch runs and nothing is yielded.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.HasOffer && !filterSectionSqlGeneratorParams.FilterSectionModel.HasNotOffer)
            {
                yield return CreateConditionThat()
                             .Column(filterSectionSqlGeneratorParams.EntityTableInfo, isSalesPropertyName)
                             .Equal()
                             .ValueAsExpr(() => true, isSalesPropertyName)
                             .Apply();
            }
            else if (!filterSectionSqlGeneratorParams.FilterSectionModel.HasOffer && filterSectionSqlGeneratorParams.FilterSectionModel.HasNotOffer)
            {
                // Only HasNotOffer ticked: IsSales must be false; reusing the parameter name of
                // the true branch is possible because at most one branch runs.
                yield return CreateConditionThat()
                             .Column(filterSectionSqlGeneratorParams.EntityTableInfo, isSalesPropertyName)
                             .Equal()
                             .ValueAsExpr(() => false, isSalesPropertyName)
                             .Apply();
            }
        }
    }
}
