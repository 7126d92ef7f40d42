/*
 * Builds the WHERE fragment for an item-template name filter section. GenerateWhereSqlPart ORs
 * whatever CreateItemTemplateNameCondition yields, and that iterator yields one fragment in both
 * of its branches. The fragment is a contains-condition on the normalized name. When the model's
 * Text has content, that condition is ANDed with an OR of contains-conditions on code, EAN and
 * PLU, chosen by the model's ShouldSearchIn flags. SetEntityTableInfoIfNeeded runs first inside
 * the iterator, so a subclass can fill EntityTableInfo before any column is tied to it.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators;

public abstract class ItemTemplateNameFilterSectionSqlGeneratorBase<TItemTemplateNameFilterSectionSqlGeneratorParams, TItemTemplateNameFilterSectionModel> :
	FilterSectionSqlGeneratorBase<TItemTemplateNameFilterSectionSqlGeneratorParams, TItemTemplateNameFilterSectionModel, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>, Filters.AgendaFilterSqlGenerators.Results.AgendaFilterSqlGeneratorResult>
	where TItemTemplateNameFilterSectionSqlGeneratorParams : FilterSectionSqlGeneratorParams<TItemTemplateNameFilterSectionModel>
	where TItemTemplateNameFilterSectionModel : ItemTemplateNameFilterSectionModelBase
{
	/// <summary>
	/// This hook does nothing here. CreateItemTemplateNameCondition calls it before reading
	/// EntityTableInfo, so an override that assigns the table info must do it in this hook and not
	/// after the conditions are built.
	/// </summary>
	protected virtual void SetEntityTableInfoIfNeeded(TItemTemplateNameFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams)
	{
	}

	protected override SqlFragment GenerateWhereSqlPart(TItemTemplateNameFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
	{
		// The iterator is lazy, so the hook and the condition building run only when
		// CreateOrStatement enumerates the sequence.
		return BasicSqlGenerator.CreateOrStatement(CreateItemTemplateNameCondition(filterSectionSqlGeneratorParams));
	}

	protected virtual IEnumerable<SqlFragment> CreateItemTemplateNameCondition(
		TItemTemplateNameFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams)
	{
		SetEntityTableInfoIfNeeded(filterSectionSqlGeneratorParams);

		// The model's Name goes through NormalizeForSearch inside the expression and is bound
		// under the parameter name NormalizedName, matching the normalized column. This condition
		// is finished with ApplyIfValueNotNullOrEmpty, while the text conditions below use Apply.
		var normalizedNameFilter = CreateConditionThat()
			.Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(DataModels.ItemTemplate.NameNormalized))
			.Contains().ValueAsExpr<string>(() => filterSectionSqlGeneratorParams.FilterSectionModel.Name.NormalizeForSearch(), "NormalizedName")
			.ApplyIfValueNotNullOrEmpty();
		
		// Example: Name "abc" with blank Text yields only the name condition. With Text "123" and
		// only ShouldSearchInCode and ShouldSearchInPlu set, it yields the name condition AND
		// (CodeNormalized contains OR PLUAsString contains), with the EAN arm passed as null. All
		// three text arms bind the same normalized Text under the parameter name NormalizedText.
		if (filterSectionSqlGeneratorParams.FilterSectionModel.Text.IsNullOrWhiteSpace()) 
			yield return normalizedNameFilter;
		else
			yield return BasicSqlGenerator.CreateAndStatement(
				normalizedNameFilter,
				BasicSqlGenerator.CreateOrStatement(
					(filterSectionSqlGeneratorParams.FilterSectionModel.ShouldSearchInCode) ? 
						CreateConditionThat()
						.Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(DataModels.ItemTemplate.CodeNormalized))
						.Contains().ValueAsExpr<string>(() => filterSectionSqlGeneratorParams.FilterSectionModel.Text.NormalizeForSearch(), "NormalizedText")
						.Apply()
						: null,
					(filterSectionSqlGeneratorParams.FilterSectionModel.ShouldSearchInEan) ?
						CreateConditionThat()
						.Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(DataModels.ItemTemplate.EanNormalized))
						.Contains().ValueAsExpr<string>(() => filterSectionSqlGeneratorParams.FilterSectionModel.Text.NormalizeForSearch(), "NormalizedText")
						.Apply()
						: null,
					(filterSectionSqlGeneratorParams.FilterSectionModel.ShouldSearchInPlu) ?
						CreateConditionThat()
						.Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(DataModels.ItemTemplate.PLUAsString))
						.Contains().ValueAsExpr<string>(() => filterSectionSqlGeneratorParams.FilterSectionModel.Text.NormalizeForSearch(), "NormalizedText")
						.Apply()
						: null
					)
				);
	}
}
