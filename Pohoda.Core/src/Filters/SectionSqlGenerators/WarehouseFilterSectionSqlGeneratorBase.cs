/*
 * Builds the warehouse part of an agenda filter's WHERE clause. Up to three conditions are
 * combined by CreateOrStatement: the selected warehouse as division, the selected warehouse as
 * root division, and a list of warehouse ids. Derived classes only choose, through TableInfoFunc,
 * which table the first two conditions refer to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public abstract class WarehouseFilterSectionSqlGeneratorBase<
        TFilterSectionSqlGeneratorParams,
        TFilterSectionModel> :
        FilterSectionSqlGeneratorBase<
            TFilterSectionSqlGeneratorParams,
            TFilterSectionModel,
            FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>, AgendaFilterSqlGeneratorResult>
        where TFilterSectionSqlGeneratorParams : FilterSectionSqlGeneratorParams<TFilterSectionModel>, IFilterSectionSqlGeneratorParams
        where TFilterSectionModel : FilterSectionModelBase, IWarehouseFilterSectionModel
    {
        /// <summary>
        /// Invoked twice each time the conditions are enumerated, once per equality condition.
        /// </summary>
        protected abstract Func<TFilterSectionSqlGeneratorParams, FilterQueryTableInfo> TableInfoFunc { get; }
        protected override SqlFragment GenerateWhereSqlPart(TFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            return BasicSqlGenerator.CreateOrStatement(CreateWarehouseCondition(filterSectionSqlGeneratorParams));
        }

        protected IEnumerable<SqlFragment> CreateWarehouseCondition(TFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams)
        {
            // Both equality conditions compare against SelectedWarehouseId and are skipped when it
            // is null or empty.
            yield return this.CreateConditionThat()
                .Column(TableInfoFunc(filterSectionSqlGeneratorParams), EntityColumnNames.WarehouseDivisionGuid)
                .Equal()
                .ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.SelectedWarehouseId).ApplyIfValueNotNullOrEmpty();
            yield return this.CreateConditionThat()
                .Column(TableInfoFunc(filterSectionSqlGeneratorParams), EntityColumnNames.RootWarehouseDivisionGuid)
                .Equal()
                .ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.SelectedWarehouseId).ApplyIfValueNotNullOrEmpty();
            // WarehouseWithFollowingNodes must not be null, because Count is read directly; an
            // empty list adds nothing.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.WarehouseWithFollowingNodes.Count == 0)
            {
                yield break;
            }
            // Single quotes are doubled because the ids are placed into literal SQL, not
            // parameters. For ids a and b'c the result is IN ('a','b''c') after the column name,
            // which is written without the table from TableInfoFunc.
            var escapedWarehouseIds = filterSectionSqlGeneratorParams.FilterSectionModel.WarehouseWithFollowingNodes.Select(x => x?.Replace("'", "''"));
            var warehouseIdsContainsString = $" {EntityColumnNames.WarehouseDivisionGuid} IN ('{escapedWarehouseIds.JoinStringsWith(@"','")}')";
            yield return new SqlFragment(warehouseIdsContainsString);
        }
    }
}
