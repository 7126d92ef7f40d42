/*
 * Builds the WHERE condition that filters item templates by their reserved, complained and
 * received-order quantities. GenerateWhereSqlPart ORs together whatever the lazy iterator
 * CreateBlockedItemTemplateCondition yields, and the iterator yields one alternative per flag set
 * on the section model. Each alternative reads its column from the entity table described by the
 * params. Only the where part is overridden here.
 */
using System.Collections.Generic;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class BlockedItemTemplateFilterSectionSqlGenerator
        : FilterSectionSqlGeneratorBase<FilterSectionSqlGeneratorParams<BlockedItemTemplateFilterSectionModel>, BlockedItemTemplateFilterSectionModel, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>, AgendaFilterSqlGeneratorResult>
    {
        /// <summary>
        /// The iterator is lazy, so the conditions are built only when CreateOrStatement enumerates
        /// them.
        /// </summary>
        protected override SqlFragment GenerateWhereSqlPart(FilterSectionSqlGeneratorParams<BlockedItemTemplateFilterSectionModel> filterSectionSqlGeneratorParams, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            return BasicSqlGenerator.CreateOrStatement(CreateBlockedItemTemplateCondition(filterSectionSqlGeneratorParams));
        }

        /// <summary>
        /// For example, with IsReserved and UnblockedItemTemplate set, this yields two fragments,
        /// PhReservedQuantity &gt; 0 and (PhReservedQuantity = 0 AND ComplaintQuantity = 0 AND
        /// ReceivedOrderQuantity = 0), which the caller ORs together.
        /// </summary>
        private IEnumerable<SqlFragment> CreateBlockedItemTemplateCondition(FilterSectionSqlGeneratorParams<BlockedItemTemplateFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            // With all four flags set, the iterator yields no fragments and this section adds no
            // alternatives to the OR.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.UnblockedItemTemplate && filterSectionSqlGeneratorParams.FilterSectionModel.IsReserved && filterSectionSqlGeneratorParams.FilterSectionModel.IsOrdered && filterSectionSqlGeneratorParams.FilterSectionModel.IsComplained)
            {
                yield break;
            }

            if (filterSectionSqlGeneratorParams.FilterSectionModel.IsReserved)
            {
                // The constant 0 is passed as a lambda and bound under the parameter name
                // IsReserved; the other quantity checks follow the same pattern with their own
                // names.
                yield return CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, "PhReservedQuantity").GreaterThan().ValueAsExpr<int>(() => 0, "IsReserved").Apply();
            }

            if (filterSectionSqlGeneratorParams.FilterSectionModel.IsComplained)
            {
                yield return CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, "ComplaintQuantity").GreaterThan().ValueAsExpr<int>(() => 0, "IsComplained").Apply();
            }

            if (filterSectionSqlGeneratorParams.FilterSectionModel.IsOrdered)
            {
                yield return CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, "ReceivedOrderQuantity").GreaterThan().ValueAsExpr<int>(() => 0, "IsOrdered").Apply();
            }

            // The unblocked case has no single column, so it needs all three quantities to be zero
            // at once.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.UnblockedItemTemplate)
            {
                var isReservedSqlCondition = CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, "PhReservedQuantity").Equal().ValueAsExpr<int>(() => 0, "IsReserved").Apply();
                var isComplainedSqlCondition = CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, "ComplaintQuantity").Equal().ValueAsExpr<int>(() => 0, "IsComplained").Apply();
                var isOrderedSqlCondition = CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, "ReceivedOrderQuantity").Equal().ValueAsExpr<int>(() => 0, "IsOrdered").Apply();
                // This inner AND group becomes one alternative of the outer OR.
                yield return BasicSqlGenerator.CreateAndStatement(isReservedSqlCondition, isComplainedSqlCondition, isOrderedSqlCondition);
            }
        }
    }
}
