/*
 * Restricts item templates by their Type column according to six flags on the model. When all six
 * flags are set the iterator yields nothing. Otherwise it yields one OR of equality conditions,
 * one for each set flag, each comparing Type with the integer the code pairs with that flag.
 * GenerateWhereSqlPart wraps that single fragment in a further OR.
 */
using System.Collections.Generic;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators;

public class ItemTemplateTypeFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase
	<FilterSectionSqlGeneratorParams<ItemTemplateTypeFilterSectionModel>, ItemTemplateTypeFilterSectionModel,
		FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>, AgendaFilterSqlGeneratorResult>
{
	protected override SqlFragment GenerateWhereSqlPart(FilterSectionSqlGeneratorParams<ItemTemplateTypeFilterSectionModel> filterSectionSqlGeneratorParams,
		FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
	{
		return BasicSqlGenerator.CreateOrStatement(CreateCondition(filterSectionSqlGeneratorParams));
	}

	private IEnumerable<SqlFragment> CreateCondition(
		FilterSectionSqlGeneratorParams<ItemTemplateTypeFilterSectionModel> filterSectionSqlGeneratorParams)
	{
		// All six flags set is treated as no filter: nothing is yielded, so rows are not
		// restricted by Type at all.
		if (filterSectionSqlGeneratorParams.FilterSectionModel.IsCard  &&
		    filterSectionSqlGeneratorParams.FilterSectionModel.IsText  &&
		    filterSectionSqlGeneratorParams.FilterSectionModel.IsService  &&
		    filterSectionSqlGeneratorParams.FilterSectionModel.IsComplete  &&
		    filterSectionSqlGeneratorParams.FilterSectionModel.IsProduct  &&
		    filterSectionSqlGeneratorParams.FilterSectionModel.IsSuite
		   )
			yield break;

		// Each flag maps to one literal: IsCard 1, IsText 2, IsService 3, IsComplete 4, IsProduct
		// 5, IsSuite 6. Each literal is bound under its own parameter name, such as TypeCard, and
		// an unset flag leaves its variable null.
		var typeCardFilter = filterSectionSqlGeneratorParams.FilterSectionModel.IsCard
			? CreateConditionThat()
			  .Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(DataModels.ItemTemplate.Type))
			  .Equal().ValueAsExpr<int>(
				  () => 1, "TypeCard").Apply()
			: null;
		var typeTextFilter = filterSectionSqlGeneratorParams.FilterSectionModel.IsText
			? CreateConditionThat()
			  .Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(DataModels.ItemTemplate.Type))
			  .Equal().ValueAsExpr<int>(
				  () => 2, "TypeText").Apply()
			: null;
		var typeServiceFilter = filterSectionSqlGeneratorParams.FilterSectionModel.IsService
			? CreateConditionThat()
			  .Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(DataModels.ItemTemplate.Type))
			  .Equal().ValueAsExpr<int>(
				  () => 3, "TypeService").Apply()
			: null;
		var typeCompleteFilter = filterSectionSqlGeneratorParams.FilterSectionModel.IsComplete
			? CreateConditionThat()
			  .Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(DataModels.ItemTemplate.Type))
			  .Equal().ValueAsExpr<int>(
				  () => 4, "TypeComplete").Apply()
			: null;
		var typeProductFilter = filterSectionSqlGeneratorParams.FilterSectionModel.IsProduct
			? CreateConditionThat()
			  .Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(DataModels.ItemTemplate.Type))
			  .Equal().ValueAsExpr<int>(
				  () => 5, "TypeProduct").Apply()
			: null;
		var typeSuiteFilter = filterSectionSqlGeneratorParams.FilterSectionModel.IsSuite
			? CreateConditionThat()
			  .Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(DataModels.ItemTemplate.Type))
			  .Equal().ValueAsExpr<int>(
				  () => 6, "TypeSuite").Apply()
			: null;

		// Example: with only IsCard and IsService set, the arguments are Type = 1, null, Type = 3,
		// null, null, null, giving a condition that matches Type 1 or 3. The null entries stand
		// for the unchecked types.
		yield return BasicSqlGenerator.CreateOrStatement(
			typeCardFilter,
			typeTextFilter,
			typeServiceFilter,
			typeCompleteFilter,
			typeProductFilter,
			typeSuiteFilter);
	}
}
