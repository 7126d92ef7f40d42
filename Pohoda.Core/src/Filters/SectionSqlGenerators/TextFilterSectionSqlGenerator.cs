/*
 * Filters rows by substring: Text is searched in AdditionalText, and Note is searched in both Note
 * and InternalNote. All produced parts are ORed, so a row matching any one of them passes. Blank
 * inputs add nothing.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionSqlGenerators;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Velsara.Common.Extensions;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
	public class TextFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<
		FilterSectionSqlGeneratorParams<TextFilterSectionModel>,
		TextFilterSectionModel,
		FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>,
		AgendaFilterSqlGeneratorResult>
	{
		protected override SqlFragment GenerateWhereSqlPart(
			FilterSectionSqlGeneratorParams<TextFilterSectionModel> filterSectionSqlGeneratorParams,
			FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
		{
			return BasicSqlGenerator.CreateOrStatement(
				CreateTextCondition(filterSectionSqlGeneratorParams)
			);
		}

		private IEnumerable<SqlFragment> CreateTextCondition(FilterSectionSqlGeneratorParams<TextFilterSectionModel> filterSectionSqlGeneratorParams)
		{
			// Whitespace-only text is skipped here, before ApplyIfValueNotNullOrEmpty checks only
			// for null or empty.
			if (filterSectionSqlGeneratorParams.FilterSectionModel.Text.IsNullOrWhiteSpace() is false)
			{
				yield return CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, "AdditionalText")
													.Contains()
													.ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.Text)
													.ApplyIfValueNotNullOrEmpty();
			}

			// One Note value yields two conditions, so a match in either the public or the
			// internal note is enough.
			if (filterSectionSqlGeneratorParams.FilterSectionModel.Note.IsNullOrWhiteSpace() is false)
			{
				yield return CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, "Note")
													.Contains()
													.ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.Note)
													.ApplyIfValueNotNullOrEmpty();
				// This searches the same Note value as the previous condition, but in the
				// InternalNote column.
				yield return CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, "InternalNote")
													.Contains()
													.ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.Note)
													.ApplyIfValueNotNullOrEmpty();
			}
		}
	}
}
