/*
 * Narrows a document query to a single business partner. The filter counts as applicable when the
 * base searched-text rules allow it or when a partner id is set. Its WHERE fragments start with an
 * equality test on the entity's partner column, and the base class's searched-text fragments
 * follow.
 */
using System.Collections.Generic;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class BusinessPartnerFilterSectionSqlGenerator : SearchedTextFilterSectionSqlGeneratorBase<BusinessPartnerSearchFilterSectionModel>
    {
        protected override bool CanFilterBeApplied(DocumentFilterSectionSqlGeneratorParams<BusinessPartnerSearchFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            // Either condition is enough, so a partner id with no searched text still switches the
            // filter on.
            return base.CanFilterBeApplied(filterSectionSqlGeneratorParams)
                || !filterSectionSqlGeneratorParams.FilterSectionModel.SearchedEntityId.IsNullOrEmpty();
        }

        protected override IEnumerable<SqlFragment> CreateWhereSqlAndParts(
            DocumentFilterSectionSqlGeneratorParams<BusinessPartnerSearchFilterSectionModel> filterParams,
            DocumentFilterSectionSqlGeneratorResult filterResult)
        {
            // Yielded before the inherited fragments, so the partner condition always comes first
            // in the sequence.
            yield return CreateConditionThat()
                .Column(filterParams.EntityTableInfo, "BusinessPartnerGuid")
                .Equal()
                .ValueAsExpr(() => filterParams.FilterSectionModel.SearchedEntityId)
                .ApplyIfValueNotNull();

            foreach (var sqlAndPart in base.CreateWhereSqlAndParts(filterParams, filterResult))
                yield return sqlAndPart;
        }
    }
}
