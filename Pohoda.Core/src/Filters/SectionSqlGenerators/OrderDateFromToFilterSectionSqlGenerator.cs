/*
 * Filters orders by their validity period. The DateFrom and DateTo columns must both lie within
 * the range taken from the model's DateFromToFilter, because the two InDateRange conditions are
 * joined with AND.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Builders;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators;

public class OrderDateFromToFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase
	<DocumentFilterSectionSqlGeneratorParams<OrderDateFromToFilterSectionModel>, OrderDateFromToFilterSectionModel,
		DocumentFilterSectionSqlGeneratorResult, DocumentAgendaFilterSqlGeneratorResult>
{
	protected override SqlFragment GenerateWhereSqlPart(DocumentFilterSectionSqlGeneratorParams<OrderDateFromToFilterSectionModel> generatorParams,
		DocumentFilterSectionSqlGeneratorResult result)
	{

		// The range bounds are passed as lambdas, so they are read from the model when the builder
		// evaluates them. The column names are string literals, not nameof, and must match the
		// mapped columns.
		var generatesDateFrom = CreateConditionThat().Column(generatorParams.EntityTableInfo, "DateFrom")
			.InDateRange(() => generatorParams.FilterSectionModel.DateFromToFilter.DateFrom, () => generatorParams.FilterSectionModel.DateFromToFilter.DateTo).Apply();
		
		var generatesDateTo = CreateConditionThat().Column(generatorParams.EntityTableInfo, "DateTo")
			.InDateRange(() => generatorParams.FilterSectionModel.DateFromToFilter.DateFrom, () => generatorParams.FilterSectionModel.DateFromToFilter.DateTo).Apply();

		// Example: for a range from D1 to D2, an order whose DateFrom falls inside the range but
		// whose DateTo lies outside it fails the AND and is excluded.
		return BasicSqlGenerator.CreateAndStatement(generatesDateFrom, generatesDateTo);
	}
}
