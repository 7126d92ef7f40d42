/*
 * Narrows a document text search to one business partner. The filter applies when the base would
 * apply it or when a partner id is chosen, and the partner equality condition is emitted ahead of
 * the base's conditions.
 */
using System.Collections.Generic;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators.SearchedTextFilterSections
{
    public class BusinessPartnerFilterSectionSqlGenerator
        : DocumentSearchedTextFilterSectionSqlGeneratorBase<BusinessPartnerSearchFilterSectionModel>
    {
        /// <summary>
        /// Example: with no searched text but SearchedEntityId set, the base check returns false
        /// and the second operand returns true, so the section still applies.
        /// </summary>
        protected override bool CanFilterBeApplied(
            DocumentFilterSectionSqlGeneratorParams<BusinessPartnerSearchFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            return base.CanFilterBeApplied(filterSectionSqlGeneratorParams)
                   || !filterSectionSqlGeneratorParams.FilterSectionModel.SearchedEntityId.IsNullOrEmpty();
        }

        /// <summary>
        /// The partner condition comes first and is ANDed with whatever the base adds, including
        /// the text search when there is searched text (with none, the partner alone limits).
        /// </summary>
        protected override IEnumerable<SqlFragment> CreateWhereSqlAndParts(
            DocumentFilterSectionSqlGeneratorParams<BusinessPartnerSearchFilterSectionModel> filterParams)
        {
            // This condition is emitted only when SearchedEntityId is not null, so with searched
            // text but no partner only the base conditions remain.
            yield return this.CreateConditionThat()
                .Column(filterParams.EntityTableInfo, EntityColumnNames.BusinessPartnerGuid)
                .Equal()
                .ValueAsExpr(() => filterParams.FilterSectionModel.SearchedEntityId)
                .ApplyIfValueNotNull();
            // This calls the base check, not this override, so a partner-only filter stops here
            // instead of asking the base for text conditions.
            if (!base.CanFilterBeApplied(filterParams))
            {
                yield break;
            }

            foreach (var whereSqlAndPart in base.CreateWhereSqlAndParts(filterParams))
            {
                yield return whereSqlAndPart;
            }
        }
    }
}
