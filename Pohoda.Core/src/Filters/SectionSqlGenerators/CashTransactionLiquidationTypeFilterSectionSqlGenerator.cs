/*
 * Filters documents by whether their items are transferred: IsLiquidation keeps Transferred = 1
 * and IsCashTransaction keeps Transferred = 0. Each of the three overrides checks the same rule:
 * only when exactly one of the two flags is set does it produce SQL, and otherwise it returns null
 * or nothing. The join, where and group-by parts depend on each other. The WHERE uses the document
 * item alias that the LEFT JOIN introduces, and the GROUP BY on the entity Guid collapses the
 * several rows that one document gets when it has several items. Both generated parts are recorded
 * on the shared result object.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class CashTransactionLiquidationTypeFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<DocumentFilterSectionSqlGeneratorParams<CashTransactionLiquidationTypeFilterSectionModel>, CashTransactionLiquidationTypeFilterSectionModel, DocumentFilterSectionSqlGeneratorResult, DocumentAgendaFilterSqlGeneratorResult>
    {
        protected override string GenerateJoinSqlPart(DocumentFilterSectionSqlGeneratorParams<CashTransactionLiquidationTypeFilterSectionModel> filterSectionSqlGeneratorParams, DocumentFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {
            // The join is skipped if an earlier section has already joined the document item
            // table, which prevents a duplicate alias. It is also skipped when both flags or
            // neither flag are set, because no item condition is then emitted.
            if (filterSectionSqlGeneratorParams.IsJoinToDocumentItemGenerated || (filterSectionSqlGeneratorParams.FilterSectionModel.IsLiquidation && filterSectionSqlGeneratorParams.FilterSectionModel.IsCashTransaction) || (!filterSectionSqlGeneratorParams.FilterSectionModel.IsLiquidation && !filterSectionSqlGeneratorParams.FilterSectionModel.IsCashTransaction))
            {
                return null;
            }

            // Marking the result lets later sections see that the item table alias already exists.
            filterSectionSqlGeneratorResult.IsJoinToDocumentItemGenerated = true;
            // The join links items to their document through MasterGuid = Guid. A document with
            // three items therefore yields three rows before grouping.
            return $"LEFT JOIN {filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableName} AS {filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableAlias} ON ({filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias}.Guid={filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableAlias}.MasterGuid)";
        }

        protected override SqlFragment GenerateWhereSqlPart(DocumentFilterSectionSqlGeneratorParams<CashTransactionLiquidationTypeFilterSectionModel> filterSectionSqlGeneratorParams, DocumentFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {
            return BasicSqlGenerator.CreateOrStatement(CreateCashTransactionLiquidationTypeWhereSqlParts(filterSectionSqlGeneratorParams));
        }

        private IEnumerable<SqlFragment> CreateCashTransactionLiquidationTypeWhereSqlParts(DocumentFilterSectionSqlGeneratorParams<CashTransactionLiquidationTypeFilterSectionModel> generatorParams)
        {
            // Because of this guard, at most one of the two fragments below is ever yielded, so
            // the OR holds a single condition.
            if ((generatorParams.FilterSectionModel.IsLiquidation && generatorParams.FilterSectionModel.IsCashTransaction) || (!generatorParams.FilterSectionModel.IsLiquidation && !generatorParams.FilterSectionModel.IsCashTransaction))
            {
                yield break;
            }

            if (generatorParams.FilterSectionModel.IsLiquidation)
            {
                // This is raw SQL built from the alias, with no bound parameter.
                var sqlConditionPart = generatorParams.DocumentItemTableInfo.TableAlias + ".Transferred = 1 ";
                yield return new SqlFragment(sqlConditionPart);
            }

            if (generatorParams.FilterSectionModel.IsCashTransaction)
            {
                var sqlConditionPart = generatorParams.DocumentItemTableInfo.TableAlias + ".Transferred = 0 ";
                yield return new SqlFragment(sqlConditionPart);
            }
        }

        protected override string GenerateGroupBySqlPart(DocumentFilterSectionSqlGeneratorParams<CashTransactionLiquidationTypeFilterSectionModel> filterSectionSqlGeneratorParams, DocumentFilterSectionSqlGeneratorResult result)
        {
            // This uses the same exclusive-flag test as the join, so grouping is added exactly
            // when the item join may have multiplied rows.
            if ((filterSectionSqlGeneratorParams.FilterSectionModel.IsLiquidation && filterSectionSqlGeneratorParams.FilterSectionModel.IsCashTransaction) || (!filterSectionSqlGeneratorParams.FilterSectionModel.IsLiquidation && !filterSectionSqlGeneratorParams.FilterSectionModel.IsCashTransaction))
            {
                return null;
            }

            // This flag tells other sections that grouping by the entity Guid is already present.
            result.IsGroupByEntityIdGenerated = true;
            return filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias + ".Guid";
        }
    }
}
