/*
 * General document text search. It checks the normalized document number first, then appends the
 * company-name-or-name and IC conditions from DocumentSearchedTextFilterSectionSqlGeneratorBase,
 * giving three Contains conditions on one parameter.
 */
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators.SearchedTextFilterSections
{
    public class SearchedTextFilterSectionSqlGenerator
        : DocumentSearchedTextFilterSectionSqlGeneratorBase<SearchedTextFilterSectionModel>
    {
        protected override IEnumerable<SqlFragment> CreateOrPartsFromSearchedText(DocumentFilterSectionSqlGeneratorParams<SearchedTextFilterSectionModel> filterParams, SqlQueryParameter<string> searchedTextQueryParam)
        {
            yield return this.CreateConditionThat()
                .Column(filterParams.EntityTableInfo, EntityColumnNames.DocumentNumberNormalized).Contains()
                .ValueAsQueryParam(searchedTextQueryParam).Apply();
            // Passes the same searchedTextQueryParam on, so all three conditions bind the one
            // value; without this loop only the document number would be searched.
            foreach (var sqlFragment in base.CreateOrPartsFromSearchedText(filterParams, searchedTextQueryParam))
            {
                yield return sqlFragment;
            }
        }
    }
}
