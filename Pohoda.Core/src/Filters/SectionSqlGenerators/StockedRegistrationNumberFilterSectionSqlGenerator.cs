/*
 * Adds the condition AvailableQuantity > 0 when ShowStockedRegistrationNumber is set, and
 * otherwise adds no part, leaving the AND statement with no operands.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
	public class StockedRegistrationNumberFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<
		FilterSectionSqlGeneratorParams<StockedRegistrationNumberFilterSectionModel>,
		StockedRegistrationNumberFilterSectionModel,
		FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>,
		AgendaFilterSqlGeneratorResult>
	{
		protected override SqlFragment GenerateWhereSqlPart(
			FilterSectionSqlGeneratorParams<StockedRegistrationNumberFilterSectionModel> filterSectionSqlGeneratorParams,
			FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
		{
			return BasicSqlGenerator.CreateAndStatement(
				CreateConditionParts(filterSectionSqlGeneratorParams)
			);
		}

		private IEnumerable<SqlFragment> CreateConditionParts(FilterSectionSqlGeneratorParams<StockedRegistrationNumberFilterSectionModel> filterSectionSqlGeneratorParams)
		{
			// When the option is off, the enumeration is empty and registration numbers are not
			// filtered by stock.
			if (filterSectionSqlGeneratorParams.FilterSectionModel.ShowStockedRegistrationNumber is false)
			{
				yield break;
			}

			// The column is not qualified with the entity table alias, so it resolves against
			// whatever the enclosing query exposes.
			yield return new SqlFragment("(AvailableQuantity > 0)");
		}
	}
}
