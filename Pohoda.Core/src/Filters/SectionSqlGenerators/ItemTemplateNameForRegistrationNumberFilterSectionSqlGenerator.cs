/*
 * Narrows the item-template name filter for the registration-number case. When the model carries
 * an ItemTemplateId, the inherited name and text search is replaced by a single equality on the
 * Guid column; otherwise the base condition is yielded unchanged. In both paths the hook points
 * EntityTableInfo at the table that the SQLite mapping of ItemTemplate names.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MvvmCross;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Providers;
using SQLite;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators;

public class ItemTemplateNameForRegistrationNumberFilterSectionSqlGenerator : 
	ItemTemplateNameFilterSectionSqlGeneratorBase<FilterSectionSqlGeneratorParams<ItemTemplateNameForRegistrationNumberFilterSectionModel>,
		ItemTemplateNameForRegistrationNumberFilterSectionModel>
{
	protected override void SetEntityTableInfoIfNeeded(FilterSectionSqlGeneratorParams<ItemTemplateNameForRegistrationNumberFilterSectionModel> filterSectionSqlGeneratorParams)
	{
		base.SetEntityTableInfoIfNeeded(filterSectionSqlGeneratorParams);
		
		// Resolves the database provider from the MvvmCross IoC container and casts its connection
		// to SQLiteConnection, so GetMapping can supply the mapped table name instead of a
		// hard-coded one.
		var tableName = ((SQLiteConnection)Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection).GetMapping<DataModels.ItemTemplate>().TableName;
		
		// Overwrites any EntityTableInfo already on the params each time the hook runs.
		filterSectionSqlGeneratorParams.EntityTableInfo = new FilterQueryTableInfo(tableName, null);
	}

	protected override IEnumerable<SqlFragment> CreateItemTemplateNameCondition(
		FilterSectionSqlGeneratorParams<ItemTemplateNameForRegistrationNumberFilterSectionModel>
			filterSectionSqlGeneratorParams)
	{
		if (filterSectionSqlGeneratorParams.FilterSectionModel.ItemTemplateId.IsNullOrEmpty())
		{
			foreach (var conditionSqlFragment in base.CreateItemTemplateNameCondition(filterSectionSqlGeneratorParams))
			{
				yield return conditionSqlFragment;
			}
			yield break;
		}
		
		// The base method is skipped on this path, so the hook must be called here before the Guid
		// column is tied to EntityTableInfo.
		SetEntityTableInfoIfNeeded(filterSectionSqlGeneratorParams);
		// ItemTemplateId.Value is read only on this path, after ItemTemplateId has passed the
		// IsNullOrEmpty check.
		yield return CreateConditionThat()
			.Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(DataModels.ItemTemplate.Guid))
			.Equal().ValueAsExpr<Guid>
				(() => filterSectionSqlGeneratorParams.FilterSectionModel.ItemTemplateId.Value,
					nameof(filterSectionSqlGeneratorParams.FilterSectionModel.ItemTemplateId))
			.Apply();
	}
}
