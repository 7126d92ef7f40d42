/*
 * Builds the OR alternatives for a free-text document search. The searched text is matched with a
 * contains test against the normalized document number column, and the base class's alternatives
 * follow.
 */
using System.Collections.Generic;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Pohoda.Core.Util;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class SearchedTextFilterSectionSqlGenerator : SearchedTextFilterSectionSqlGeneratorBase<SearchedTextFilterSectionModel>
    {
        protected override IEnumerable<SqlFragment> CreateOrPartsFromSearchedText(
            DocumentFilterSectionSqlGeneratorParams<SearchedTextFilterSectionModel> filterParams,
            SqlQueryParameter<string> searchedTextQueryParam)
        {
            // The same query parameter object is also handed to the base below, so this condition
            // and the inherited ones share one bound value.
            yield return CreateConditionThat()
                .Column(filterParams.EntityTableInfo, "DocumentNumberNormalized")
                .Contains()
                .ValueAsQueryParam(searchedTextQueryParam)
                .Apply();

            foreach (var sqlAndPart in base.CreateOrPartsFromSearchedText(filterParams, searchedTextQueryParam))
                yield return sqlAndPart;
        }
    }
}
