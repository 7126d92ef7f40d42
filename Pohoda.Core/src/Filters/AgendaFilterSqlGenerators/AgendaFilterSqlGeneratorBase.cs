/*
 * Assembles a complete SQL query for an agenda filter model in two stages. First,
 * CreateSqlGeneratorResultForModel fills a result object with select, from, order-by and paging
 * text. Subclasses then merge filter sections into it through ApplyFilterSection, which resolves a
 * generator for the section model's type, builds and initializes its params, and merges that
 * generator's output back. Second, GetAgendaFilterSqlQueryResult joins the parts in the order
 * SELECT, FROM, joins, WHERE, GROUP BY, ORDER BY, LIMIT and pairs the text with the collected
 * query parameters. Rows whose sync status marks them deleted are always excluded.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Providers;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
	[IocRegisterIncludingInterfacesAsMultiInstance]
	public abstract class AgendaFilterSqlGeneratorBase<TEntity, TFilterSectionParams, TAgendaFilterModel, TAgendaFilterSqlGeneratorResult> : IAgendaFilterSqlGenerator<TAgendaFilterModel>
		where TEntity : IGuidSupport, ISyncStatusSupport
		where TFilterSectionParams : IFilterSectionSqlGeneratorParams
		where TAgendaFilterModel : AgendaFilterModelBase
		where TAgendaFilterSqlGeneratorResult : AgendaFilterSqlGeneratorResult, new()
	{
		protected abstract TFilterSectionParams CreateFilterSectionParamsInstance<TFilterSectionModel>() where TFilterSectionModel : FilterSectionModelBase;

		public AgendaFilterSqlQueryResult GenerateQuerySql(TAgendaFilterModel model)
		{
			// GetSelectSqlPartColumns is passed as a delegate, so a subclass override of it
			// decides the column list. Other callers of CreateSqlGeneratorResultForModel may pass
			// a different column source.
			var result = CreateSqlGeneratorResultForModel(model, GetSelectSqlPartColumns);
			var queryResult = GetAgendaFilterSqlQueryResult(result);

			return queryResult;
		}

		protected AgendaFilterSqlQueryResult GetAgendaFilterSqlQueryResult(TAgendaFilterSqlGeneratorResult result)
		{
			var selectSqlPart = CreateSelectSqlPartFromGeneratorResult(result);
			var fromSqlPart = CreateFromSqlPartFromGeneratorResult(result);
			var orderBySqlPart = CreateOrderBySqlPartFromGeneratorResult(result);
			var joinSqlPart = CreateJoinSqlPartFromGeneratorResult(result);
			var whereSqlPart = CreateWhereSqlPartFromGeneratorResult(result);
			var groupBySqlPart = CreateGroupBySqlPartFromGeneratorResult(result);
			var takeSkipSqlPart = CreateTakeSkipSqlPartFromGeneratorResult(result);

			// The parts are built in one order but concatenated in SQL clause order. A null
			// OrderBySqlPart adds nothing, because string concatenation treats null as empty.
			return new AgendaFilterSqlQueryResult(new SqlFragment(
				selectSqlPart + fromSqlPart + joinSqlPart + whereSqlPart + groupBySqlPart + orderBySqlPart + takeSkipSqlPart,
				result.SqlQueryParameters));
		}

		private string CreateSelectSqlPartFromGeneratorResult(TAgendaFilterSqlGeneratorResult result)
		{
			var sqlPart = "SELECT " + result.SelectSqlPart;

			return sqlPart;
		}

		private string CreateFromSqlPartFromGeneratorResult(TAgendaFilterSqlGeneratorResult result)
		{
			var sqlPart = " FROM " + result.FromSqlPart;

			return sqlPart;
		}

		private string CreateJoinSqlPartFromGeneratorResult(TAgendaFilterSqlGeneratorResult result)
		{
			// Null or blank join strings are dropped, and the rest are separated by single spaces
			// in list order.
			var joins1ToNList = result.JoinSqlPartList.WhereNotNullOrWhitespace().ToList();
			if (!joins1ToNList.Any())
			{
				return string.Empty;
			}

			var sqlPart = " " + joins1ToNList.JoinStringsWith(" ");

			return sqlPart;
		}

		private string CreateWhereSqlPartFromGeneratorResult(TAgendaFilterSqlGeneratorResult result)
		{
			// This adds the non-deleted condition to the result's own list each time it runs, so
			// building the query changes the result object.
			result = CreateWhereSqlConditionForNonDeletedItems(result);
			// Conditions are sorted by Order. Between two conditions, the Operator of the later
			// one is written, so the first condition's Operator is never used. For example, A
			// (Order 0) followed by B (Order 1, Operator " OR ") gives " WHERE (A) OR (B)". The
			// parentheses keep each condition's own operators grouped.
			var whereConditions = result.WhereSqlPartList
				.WhereNotNull()
				.Where(x => !x.Condition.IsNullOrWhiteSpace())
				.OrderBy(x => x.Order)
				.ToList();

			var whereConditionsCount = whereConditions.Count;
			if (whereConditionsCount == 0)
			{
				return string.Empty;
			}

			var sqlPart = new StringBuilder();
			sqlPart.Append(" WHERE ");

			for (var i = 0; i < whereConditionsCount; i++)
			{
				var whereCondition = whereConditions[i];

				sqlPart.Append('(');
				sqlPart.Append(whereCondition.Condition);
				sqlPart.Append(')');

				if (i != whereConditionsCount - 1)
				{
					var nextOperatorIndex = i + 1;
					sqlPart.Append(whereConditions[nextOperatorIndex].Operator);
				}
			}

			return sqlPart.ToString();
		}

		private TAgendaFilterSqlGeneratorResult CreateWhereSqlConditionForNonDeletedItems(TAgendaFilterSqlGeneratorResult result)
		{
			var tableInfo = GetEntityTableInfo();

			// The enum values are cast to long and written as literals, giving three inequalities
			// on SyncStatus under the entity alias and no query parameters.
			var condition =
				$"({tableInfo.TableAlias}.{nameof(ISyncStatusSupport.SyncStatus)} <> {(long) ItemSyncStatus.DELETED})" +
				$" AND ({tableInfo.TableAlias}.{nameof(ISyncStatusSupport.SyncStatus)} <> {(long) ItemSyncStatus.DELETED_TO_SEND})" +
				$" AND ({tableInfo.TableAlias}.{nameof(ISyncStatusSupport.SyncStatus)} <> {(long) ItemSyncStatus.NEW_AND_DELETED})";

			result.WhereSqlPartList.Add(new WhereSqlPart(condition));

			return result;
		}

		private string CreateGroupBySqlPartFromGeneratorResult(TAgendaFilterSqlGeneratorResult result)
		{
			var groupBys = result.GroupBySqlPartList.WhereNotNullOrWhitespace().ToList();
			if (!groupBys.Any())
			{
				return string.Empty;
			}

			// Null or blank group-by expressions are dropped, and the rest are comma-separated in
			// list order.
			return $" GROUP BY {groupBys.JoinStringsWith(",")}";
		}

		private string CreateOrderBySqlPartFromGeneratorResult(TAgendaFilterSqlGeneratorResult result)
		{
			var sqlPart = result.OrderBySqlPart;

			return sqlPart;
		}

		private string CreateTakeSkipSqlPartFromGeneratorResult(TAgendaFilterSqlGeneratorResult result)
		{
			// With no paging the part is a single space, which leaves the query text valid.
			var sqlPart = " " + result.TakeSkipSqlPart;

			return sqlPart;
		}

		protected FilterQueryTableInfo GetEntityTableInfo()
		{
			var database = Mvx.IoCProvider.Resolve<IDatabaseProvider>();
			var tableAlias = GetEntityTableAlias();
			// The table name comes from the connection mapping of TEntity. The alias comes from
			// GetEntityTableAlias, which returns null unless it is overridden.
			var tableInfo = new FilterQueryTableInfo(database.Connection.GetMapping(typeof(TEntity)).TableName, tableAlias);
			return tableInfo;
		}

		/// <summary>
		/// Gets the table alias of main entity table. 
		/// Override this method only when main entity table alias is not null.
		/// </summary>
		/// <returns>Table alias of main entity table. Default: null</returns>
		protected virtual string GetEntityTableAlias()
		{
			return null;
		}

		private string GenerateSelectSqlPart(Func<IEnumerable<string>> getSelectSqlPartFunc)
		{
			var sqlColumns = getSelectSqlPartFunc();
			var sqlPart = sqlColumns.JoinStringsWith(",");

			return sqlPart;
		}

		protected virtual IEnumerable<string> GetSelectSqlPartColumns()
		{
			// Selects every mapped column of TEntity, each prefixed with the entity alias.
			// GetEntityTableInfo is called again for each column as the sequence is enumerated.
			return Mvx.IoCProvider
				.Resolve<IDatabaseProvider>()
				.Connection
				.GetMapping(typeof(TEntity))
				.Columns
				.Select(c => $"{GetEntityTableInfo().TableAlias}.{c.Name}");
		}

		private string GenerateFromSqlPart()
		{
			var tableAlias = GetEntityTableInfo();
			var sqlPart = tableAlias.TableName + " AS " + tableAlias.TableAlias;

			return sqlPart;
		}

		protected virtual string GenerateOrderBySqlPart(TAgendaFilterModel model)
		{
			return null;
		}

		private string GenerateTakeSkipSqlPart(TAgendaFilterModel model)
		{
			// A null PagingInfo means no limit. Otherwise, TakeCount 20 and SkipCount 40 give
			// LIMIT 20 OFFSET 40, which is rows 41 to 60.
			if (model.PagingInfo == null)
			{
				return "";
			}

			var sqlPart = $"LIMIT {model.PagingInfo.TakeCount} OFFSET {model.PagingInfo.SkipCount}";
			return sqlPart;
		}

		protected virtual TAgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForModel(
			TAgendaFilterModel model, 
			Func<IEnumerable<string>> getSelectSqlPartFunc)
		{
			// Only select, from, order-by and paging are set here. The join, where and group-by
			// lists are left for filter sections to fill.
			var result = new TAgendaFilterSqlGeneratorResult
			{
				SelectSqlPart = GenerateSelectSqlPart(getSelectSqlPartFunc),
				FromSqlPart = GenerateFromSqlPart(),
				OrderBySqlPart = GenerateOrderBySqlPart(model),
				TakeSkipSqlPart = GenerateTakeSkipSqlPart(model)
			};

			return result;
		}

		protected virtual void InitializeAgendaFilterParams<TFilterSectionModel>(
			TFilterSectionParams filterParams, 
			TFilterSectionModel filterSectionModel,
			TAgendaFilterSqlGeneratorResult agendaFilterSqlGeneratorResult)
			where TFilterSectionModel : FilterSectionModelBase
		{
			// IsGroupByEntityIdGenerated is copied from the result at this moment, so a section
			// sees whether the result already reports a group by on the entity id.
			filterParams.FilterSectionModel = filterSectionModel;
			filterParams.EntityTableInfo = GetEntityTableInfo();
			filterParams.EntityType = typeof(TEntity);
			filterParams.IsGroupByEntityIdGenerated = agendaFilterSqlGeneratorResult.IsGroupByEntityIdGenerated;
		}

		protected void ApplyFilterSection<TFilterSectionModel>(TFilterSectionModel filterSectionModel,
			TAgendaFilterSqlGeneratorResult agendaFilterSqlGeneratorResult)
			where TFilterSectionModel : FilterSectionModelBase
		{
			// The section generator is resolved by the section model's generic type, so a
			// generator for that type has to be registered. Params come from the subclass factory
			// and are initialized through the virtual hook before GenerateSql runs, and the output
			// is merged back into the same agenda result.
			var filterSectionSqlGenerator = Mvx.IoCProvider.Resolve<IFilterSectionSqlGenerator<TFilterSectionModel>>();
			var filterSectionParams = CreateFilterSectionParamsInstance<TFilterSectionModel>();

			InitializeAgendaFilterParams(filterSectionParams, filterSectionModel, agendaFilterSqlGeneratorResult);

			var filterSectionSqlGeneratorResult = filterSectionSqlGenerator.GenerateSql(filterSectionParams);
			filterSectionSqlGeneratorResult.MergeFilterSectionResultToAgendaSqlResult(agendaFilterSqlGeneratorResult);
		}
	}
}
