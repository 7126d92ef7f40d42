/*
 * Adds a sales-related restriction to item-template transfer filters. For the agenda types
 * ItemTemplateTransferForReceivedInvoice and ItemTemplateTransferForExpenseCashTransaction the
 * iterator yields nothing. For every other agenda type it yields one raw SQL fragment, which
 * GenerateWhereSqlPart ORs in.
 */
using System.Collections.Generic;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators;

public class ItemTemplateTransferFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase
	<FilterSectionSqlGeneratorParams<ItemTemplateTransferDefaultFilterSectionModel>, ItemTemplateTransferDefaultFilterSectionModel,
		FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>, AgendaFilterSqlGeneratorResult>
{
	protected override SqlFragment GenerateWhereSqlPart(FilterSectionSqlGeneratorParams<ItemTemplateTransferDefaultFilterSectionModel> filterSectionSqlGeneratorParams,
		FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
	{
		return BasicSqlGenerator.CreateOrStatement(CreateItemTemplateTransferCondition(filterSectionSqlGeneratorParams));
	}

	private IEnumerable<SqlFragment> CreateItemTemplateTransferCondition(
		FilterSectionSqlGeneratorParams<ItemTemplateTransferDefaultFilterSectionModel> filterSectionSqlGeneratorParams)
	{
		if (filterSectionSqlGeneratorParams.FilterSectionModel.FilterAgendaType.In(Pohoda.Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForReceivedInvoice,
			    Pohoda.Core.DataModels.Enums.FilterAgendaTypeEnum.ItemTemplateTransferForExpenseCashTransaction))
			yield break;

		var tableAlias = filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias;
		// The condition is written as literal SQL on the table alias, so
		// EntityTableInfo.TableAlias must match the alias used in the agenda query. Example: a row
		// with IsSales false and PhSyncDate set is excluded. The same row with PhSyncDate NULL
		// passes, as does any row whose IsSales is NULL or true.
		var query = $"(({tableAlias}.IsSales IS NULL) OR ({tableAlias}.IsSales = true) OR ({tableAlias}.PhSyncDate IS NULL))";

		yield return new SqlFragment(query);
	}
}
