/*
 * Builds a WHERE fragment matching records whose Guid is among the selected ids, which are written
 * inline as quoted strings in an IN list. It also supplies OR as this section's left operand.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.RegistrationNumberSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using System;
using System.Collections.Generic;
using System.Linq;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class SelectedRegistrationNumberSectionSqlGenerator : FilterSectionSqlGeneratorBase<RegistrationNumberTransferSectionSqlGeneratorParams<SelectedRegistrationNumberFilterSectionModel>, SelectedRegistrationNumberFilterSectionModel, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>, AgendaFilterSqlGeneratorResult>
    {
        protected override SqlFragment GenerateWhereSqlPart(RegistrationNumberTransferSectionSqlGeneratorParams<SelectedRegistrationNumberFilterSectionModel> filterSectionSqlGeneratorParams, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            // Ids for which IsEmpty() is true are skipped, and the rest are formatted as
            // hyphenated strings. For two ids the result is <alias>.Guid IN ('id1','id2').
            List<string> ids = filterSectionSqlGeneratorParams.FilterSectionModel.SelectedIds
                .Where(x => !x.IsEmpty())
                .Select(g => g.ToString("D"))
                .ToList();

            // When no usable id remains, no fragment is returned.
            if (ids.Count == 0)
            {
                return null;
            }

            return new SqlFragment($" {filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias}.Guid IN ('{ids.JoinStringsWith("','")}') ");
        }

        /// <summary>
        /// Overrides the base class's left operand with OR.
        /// </summary>
        protected override string GenerateWhereLeftOperand()
        {
            return " OR ";
        }
    }
}
