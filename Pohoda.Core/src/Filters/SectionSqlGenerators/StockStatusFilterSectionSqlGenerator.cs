/*
 * Builds one SQL WHERE fragment that filters item templates by stock level. Ordinary items are
 * compared by their free quantity, which is available quantity on the device minus reserved and
 * complaint quantities, read from the entity table alias. Complete and suite items are instead
 * judged by how many parents their non-service children can supply: each child's free quantity
 * divided by the quantity the parent uses. The subqueries for these items refer to the parent
 * through the fixed alias "it", not the entity alias. An upper bound (QuantityTo or the
 * zero/negative flags) and a lower bound (QuantityFrom) each add one OR-joined condition, and the
 * conditions are then ANDed.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionSqlGenerators;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
	public class StockStatusFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<
		FilterSectionSqlGeneratorParams<StockStatusFilterSectionModel>,
		StockStatusFilterSectionModel,
		FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>,
		AgendaFilterSqlGeneratorResult>
	{
		/// <summary>
		/// Alias of the parent item template in the subqueries. The outer query must expose the
		/// parent under this name.
		/// </summary>
		protected const string It = "it";
		protected const string ItForChild = "itfc";
		protected const string ItForChildType = "itfct";
		protected const string ItChild = "itc";
		protected const string ItChildQuantity = "itcin";
		/// <summary>
		/// Suffix added to the link-table aliases, used only by the equal-to-zero variant.
		/// </summary>
		protected const string TableAliasSuffixForInSelect = "ForInSelect";

		/// <summary>
		/// CreateStockStatusCondition yields exactly one fragment, so this OR statement has a
		/// single operand.
		/// </summary>
		protected override SqlFragment GenerateWhereSqlPart(
			FilterSectionSqlGeneratorParams<StockStatusFilterSectionModel> filterSectionSqlGeneratorParams,
			FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
		{
			return BasicSqlGenerator.CreateOrStatement(
				CreateStockStatusCondition(filterSectionSqlGeneratorParams)
			);
		}

		private IEnumerable<SqlFragment> CreateStockStatusCondition(FilterSectionSqlGeneratorParams<StockStatusFilterSectionModel> filterSectionSqlGeneratorParams)
		{
			var tableAlias = filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias;
			var stockStatusSqlConditions = new List<string>();

			// QuantityTo takes priority, so the zero and negative flags are ignored whenever it is
			// set.
			if (filterSectionSqlGeneratorParams.FilterSectionModel.QuantityTo.HasValue)
			{
				var quantityTo = filterSectionSqlGeneratorParams.FilterSectionModel.QuantityTo.Value;

				var normalItemTemplateConditionSql = GetSqlConditionForStandardItemTemplate(tableAlias, "<=", quantityTo);

				if (quantityTo >= 0)
				{
					// Example: quantityTo 2.5 gives floor 2 plus 1, which is 3. A complete or
					// suite then passes when some child supports fewer than 3 parents.
					var value = Math.Floor(quantityTo) + 1;
					var completeAndSuiteSql = GetSqlConditionForCompleteAndSuiteForLowerThanOrEqual("<", value);
					stockStatusSqlConditions.Add($"{normalItemTemplateConditionSql} OR {completeAndSuiteSql}");
				}
				else
				{
					// A negative bound adds no complete or suite condition, so only ordinary items
					// can match.
					stockStatusSqlConditions.Add(normalItemTemplateConditionSql ?? string.Empty);
				}
			}
			else
			if (filterSectionSqlGeneratorParams.FilterSectionModel.HasItemsWithNegativeStock && filterSectionSqlGeneratorParams.FilterSectionModel.HasItemsWithZero)
			{
				// With both flags set this acts like QuantityTo = 0. Ordinary items need free
				// quantity <= 0, and complete or suite items need some child ratio below 1.
				var negativeNormalItemTemplateSql = GetSqlConditionForStandardItemTemplate(tableAlias, "<=", 0);
				var completeAndSuiteSql = GetSqlConditionForCompleteAndSuiteForLowerThanOrEqual("<", 1);
				stockStatusSqlConditions.Add($"{negativeNormalItemTemplateSql} OR {completeAndSuiteSql}");
			}
			else
			if (filterSectionSqlGeneratorParams.FilterSectionModel.HasItemsWithZero)
			{
				// With only the zero flag set, ordinary items need exactly 0. The complete or
				// suite subqueries use suffixed aliases.
				var zeroNormalItemTemplateSql = GetSqlConditionForStandardItemTemplate(tableAlias, "=", 0);
				var zeroCompleteAndSuiteSql = GetSqlConditionForCompleteAndSuiteForEqualToZero();
				stockStatusSqlConditions.Add($"{zeroNormalItemTemplateSql} OR {zeroCompleteAndSuiteSql}");
			}
			else
			if (filterSectionSqlGeneratorParams.FilterSectionModel.HasItemsWithNegativeStock)
			{
				// With only the negative flag set, ordinary items need a free quantity strictly
				// below 0, and no complete or suite condition is added.
				var negativeNormalItemTemplateSql = GetSqlConditionForStandardItemTemplate(tableAlias, "<", 0);
				stockStatusSqlConditions.Add(negativeNormalItemTemplateSql ?? string.Empty);
			}

			// The lower bound is independent of the branches above and is ANDed with whichever
			// upper condition was added.
			if (filterSectionSqlGeneratorParams.FilterSectionModel.QuantityFrom.HasValue)
			{
				var quantityFrom = filterSectionSqlGeneratorParams.FilterSectionModel.QuantityFrom.Value;
				var normalItemTemplateConditionSql = GetSqlConditionForStandardItemTemplate(tableAlias, ">=", quantityFrom);
				var completeAndSuiteSql = GetSqlConditionForCompleteAndSuiteForGreaterThanOrEqual(quantityFrom);
				stockStatusSqlConditions.Add($"{normalItemTemplateConditionSql} OR {completeAndSuiteSql}");
			}

			yield return new SqlFragment(BasicSqlGenerator.CreateAndStatement(stockStatusSqlConditions));
		}

		/// <summary>
		/// Matches a complete or suite when at least one non-service child has a free-to-used ratio
		/// that meets the operator against value, because the parent's Guid must be among the
		/// parents returned for such children.
		/// </summary>
		private string GetSqlConditionForCompleteAndSuiteForLowerThanOrEqual(string valueOperator, decimal value)
		{
			var childAvailableQuantity = GetSqlSelectChildAvailableQuantity(string.Empty);
			var childQuantityUsedInComplete = GetSqlSelectChildQuantityUsedInComplete(string.Empty);
			string sqlConditionSufficientQuantity = $"((({childAvailableQuantity}) / ({childQuantityUsedInComplete})) {valueOperator} {value.ToSqlValue()})";

			var selectIdIfHasSufficientQuantity = GetSqlSelectIdIfHasSufficientQuantity(sqlConditionSufficientQuantity, string.Empty);

			var sql = $"(({It}.{nameof(ItemTemplate.Type)} = {(int)ItemTemplateTypeEnum.Complet}) OR ({It}.{nameof(ItemTemplate.Type)} = {(int)ItemTemplateTypeEnum.Suite})) " +
					$"AND (it.Guid IN ({selectIdIfHasSufficientQuantity}))";

			return $"({sql})";
		}

		private string GetSqlConditionForCompleteAndSuiteForEqualToZero()
		{
			var childAvailableQuantity = GetSqlSelectChildAvailableQuantity(TableAliasSuffixForInSelect);
			var childQuantityUsedInComplete = GetSqlSelectChildQuantityUsedInComplete(TableAliasSuffixForInSelect);
			var sqlConditionSufficientQuantity = $"((({childAvailableQuantity}) / ({childQuantityUsedInComplete})) < 1)";

			var selectIdIfHasSufficientQuantity = GetSqlSelectIdIfHasSufficientQuantity(sqlConditionSufficientQuantity, TableAliasSuffixForInSelect);

			var sql = $"(({It}.{nameof(ItemTemplate.Type)} = {(int)ItemTemplateTypeEnum.Complet}) OR ({It}.{nameof(ItemTemplate.Type)} = {(int)ItemTemplateTypeEnum.Suite}))" +
					$" AND (it.Guid IN ({selectIdIfHasSufficientQuantity}))";

			return $"({sql})";
		}

		/// <summary>
		/// Matches a complete or suite only when no non-service child supports fewer than the
		/// ceiling of value parents. A parent with no such children therefore also passes.
		/// </summary>
		private string GetSqlConditionForCompleteAndSuiteForGreaterThanOrEqual(decimal value)
		{
			// A lower bound of zero or below accepts every complete and suite, with no child
			// check.
			if (value <= 0)
			{
				return $"(({It}.{nameof(ItemTemplate.Type)} = {(int)ItemTemplateTypeEnum.Complet}) OR ({It}.{nameof(ItemTemplate.Type)} = {(int)ItemTemplateTypeEnum.Suite}))";
			}

			// Example: 2.1 becomes 3, so each child ratio must be at least 3 for the count of
			// short children to be 0.
			value = Math.Ceiling(value);
			var childAvailableQuantity = GetSqlSelectChildAvailableQuantity(string.Empty);
			var childQuantityUsedInComplete = GetSqlSelectChildQuantityUsedInComplete(string.Empty);
			var typeOfChild = GetSqlSelectTypeOfChild(string.Empty);

			string sqlConditionSufficientQuantity = $"((({childAvailableQuantity}) / ({childQuantityUsedInComplete})) < {value.ToSqlValue()})";

			var selectSubQueryAll = "SELECT COUNT(itc.ItemTemplateParentGuid)=0 " +
					"FROM ItemTemplateToItemTemplateChild AS itc " +
					$"WHERE (itc.ItemTemplateParentGuid = it.Guid) AND {typeOfChild} AND {sqlConditionSufficientQuantity}";

			var sql = $"(({It}.{nameof(ItemTemplate.Type)} = {(int)ItemTemplateTypeEnum.Complet}) OR ({It}.{nameof(ItemTemplate.Type)} = {(int)ItemTemplateTypeEnum.Suite}))" +
					$" AND ({selectSubQueryAll})";

			return $"({sql})";
		}

		/// <summary>
		/// Free quantity is available on device minus reserved minus complaint. Complete, suite and
		/// service types are excluded, so service items never match these conditions.
		/// </summary>
		private string GetSqlConditionForStandardItemTemplate(string tableAlias, string valueOperator, decimal value)
		{
			var resultQuantityFormula = $"({tableAlias}.AvailableQuantityOnDevice - {tableAlias}.PhReservedQuantity - {tableAlias}.ComplaintQuantity)";
			return $"(({resultQuantityFormula} {valueOperator} {value.ToSqlValue()})" +
					$" AND ({tableAlias}.{nameof(ItemTemplate.Type)} <> {(int)ItemTemplateTypeEnum.Complet})" +
					$" AND ({tableAlias}.{nameof(ItemTemplate.Type)} <> {(int)ItemTemplateTypeEnum.Suite})" +
					$" AND ({tableAlias}.{nameof(ItemTemplate.Type)} <> {(int)ItemTemplateTypeEnum.Service}))";
		}

		/// <summary>
		/// Free quantity of the child named by the current link row, correlated through the ItChild
		/// alias plus the suffix.
		/// </summary>
		private string GetSqlSelectChildAvailableQuantity(string tableAliasSuffix)
		{
			return $"SELECT ({ItForChild}{tableAliasSuffix}.AvailableQuantityOnDevice - {ItForChild}{tableAliasSuffix}.PhReservedQuantity - {ItForChild}{tableAliasSuffix}.ComplaintQuantity) " +
					$"FROM ItemTemplate AS {ItForChild}{tableAliasSuffix} WHERE ({ItForChild}{tableAliasSuffix}.Guid = {ItChild}{tableAliasSuffix}.ItemTemplateChildGuid)";
		}

		/// <summary>
		/// How many units of that child the parent "it" uses, found by matching both parent and
		/// child Guids in the link table.
		/// </summary>
		private string GetSqlSelectChildQuantityUsedInComplete(string tableAliasSuffix)
		{
			return $"SELECT {ItChildQuantity}{tableAliasSuffix}.Quantity " +
					$"FROM ItemTemplateToItemTemplateChild AS {ItChildQuantity}{tableAliasSuffix} " +
					$"WHERE ({ItChildQuantity}{tableAliasSuffix}.ItemTemplateParentGuid = {It}.Guid) AND ({ItChildQuantity}{tableAliasSuffix}.ItemTemplateChildGuid = {ItChild}{tableAliasSuffix}.ItemTemplateChildGuid)";
		}

		/// <summary>
		/// Returns the parent Guid for each link row of "it" whose child is not a service and meets
		/// the given quantity condition.
		/// </summary>
		private string GetSqlSelectIdIfHasSufficientQuantity(string sqlConditionSufficientQuantity, string tableAliasSuffix)
		{
			var typeOfChild = GetSqlSelectTypeOfChild(tableAliasSuffix);

			return $"SELECT {ItChild}{tableAliasSuffix}.ItemTemplateParentGuid " +
					$"FROM ItemTemplateToItemTemplateChild AS {ItChild}{tableAliasSuffix} " +
					$"WHERE ({ItChild}{tableAliasSuffix}.ItemTemplateParentGuid = {It}.Guid) AND {typeOfChild} AND {sqlConditionSufficientQuantity}";
		}

		/// <summary>
		/// The inner alias itfct carries no suffix. Only the reference to the link row does.
		/// </summary>
		private string GetSqlSelectTypeOfChild(string tableAliasSuffix)
		{
			return $"(" +
				$"(SELECT {ItForChildType}.{nameof(ItemTemplate.Type)} " +
				$"FROM ItemTemplate AS {ItForChildType} " +
				$"WHERE ({ItForChildType}.{nameof(ItemTemplate.Guid)} = {ItChild}{tableAliasSuffix}.ItemTemplateChildGuid)) <> {(int)ItemTemplateTypeEnum.Service})";
		}
	}
}
