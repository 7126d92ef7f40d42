/*
 * Builds the WHERE fragment for an advance payment filter section from two flags, paid and not
 * paid, by checking the DeductedAmount column. At most one condition is yielded, and it is wrapped
 * in an OR statement. When both flags are set, or neither is, the sequence is empty and the
 * section does not narrow the result.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class AdvancePaymentFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<DocumentFilterSectionSqlGeneratorParams<AdvancePaymentFilterSectionModel>, AdvancePaymentFilterSectionModel, DocumentFilterSectionSqlGeneratorResult, DocumentAgendaFilterSqlGeneratorResult>
    {
        protected override SqlFragment GenerateWhereSqlPart(DocumentFilterSectionSqlGeneratorParams<AdvancePaymentFilterSectionModel> filterSectionSqlGeneratorParams, DocumentFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {            
            return BasicSqlGenerator.CreateOrStatement(CreateAdvancePaymentWhereSqlParts(filterSectionSqlGeneratorParams));
        }

        private IEnumerable<SqlFragment> CreateAdvancePaymentWhereSqlParts(DocumentFilterSectionSqlGeneratorParams<AdvancePaymentFilterSectionModel> generatorParams)
        {            
            // Selecting both states or neither would match every row, so no condition is produced
            // in either case.
            if((generatorParams.FilterSectionModel.IsPayed && generatorParams.FilterSectionModel.NotPayed) ||
               (!generatorParams.FilterSectionModel.IsPayed && !generatorParams.FilterSectionModel.NotPayed))
            {
                yield break;
            }

            if(generatorParams.FilterSectionModel.IsPayed)
            {
                // Paid means a non-zero DeductedAmount of either sign, so two comparisons against
                // 0 are OR-joined below; both bind their value under the name IsPayed.
                var greaterThanZeroSqlPart = CreateConditionThat().Column(generatorParams.EntityTableInfo, "DeductedAmount").GreaterThan().ValueAsExpr(() => 0, "IsPayed").Apply();
                var lowerThanZeroSqlPart = CreateConditionThat().Column(generatorParams.EntityTableInfo, "DeductedAmount").LowerThan().ValueAsExpr(() => 0, "IsPayed").Apply();

                yield return BasicSqlGenerator.CreateOrStatement(greaterThanZeroSqlPart, lowerThanZeroSqlPart);

                // Stops here so the not paid branch is never evaluated once the paid condition has
                // been produced.
                yield break;
            }

            if(generatorParams.FilterSectionModel.NotPayed)
            {
                var equalZeroSqlPart = CreateConditionThat().Column(generatorParams.EntityTableInfo, "DeductedAmount").Equal().ValueAsExpr(() => 0, "NotPayed").Apply();
                // A NULL DeductedAmount never equals 0 in SQL, so an explicit IS NULL test on the
                // table alias is OR-joined to treat rows with no deducted amount as not paid.
                var isNullSqlPart = new SqlFragment($"{generatorParams.EntityTableInfo.TableAlias}.DeductedAmount IS NULL");

                yield return BasicSqlGenerator.CreateOrStatement(equalZeroSqlPart, isNullSqlPart);
            }
        }
    }
}
