/*
 * Base for search-text filter sections that turns the searched text into a WHERE fragment. When
 * the text is not blank, it normalises the text into one query parameter, builds an OR of
 * contains-conditions over the entity table's columns, and wraps the result in an AND. Blank text
 * yields no fragment. Subclasses can change when the filter applies, add further AND parts, or
 * replace the searched columns.
 */
using System;
using System.Linq.Expressions;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Velsara.Common.Extensions;

using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public abstract class SearchedTextFilterSectionSqlGeneratorBase<TSearchedTextFilterSectionModel>:FilterSectionSqlGeneratorBase<DocumentFilterSectionSqlGeneratorParams<TSearchedTextFilterSectionModel>,TSearchedTextFilterSectionModel,DocumentFilterSectionSqlGeneratorResult,DocumentAgendaFilterSqlGeneratorResult>
        where TSearchedTextFilterSectionModel:SearchedTextFilterSectionModel
    {
        protected override SqlFragment GenerateWhereSqlPart(DocumentFilterSectionSqlGeneratorParams<TSearchedTextFilterSectionModel> filterSectionSqlGeneratorParams, DocumentFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {
            // Returning null means this section adds no condition to the query.
            if(CanFilterBeApplied(filterSectionSqlGeneratorParams))
            {
                return BasicSqlGenerator.CreateAndStatement(CreateWhereSqlAndParts(filterSectionSqlGeneratorParams, filterSectionSqlGeneratorResult));
            }

            return null;
        }

        protected virtual bool CanFilterBeApplied(DocumentFilterSectionSqlGeneratorParams<TSearchedTextFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            // Null, empty and whitespace-only text all disable the filter; for example, "  "
            // produces no condition.
            return !filterSectionSqlGeneratorParams.FilterSectionModel.SearchedText.IsNullOrWhiteSpace();
        }

        protected virtual IEnumerable<SqlFragment> CreateWhereSqlAndParts(DocumentFilterSectionSqlGeneratorParams<TSearchedTextFilterSectionModel> filterParams,
            DocumentFilterSectionSqlGeneratorResult filterResult)
        {
            // The normalised text goes into one parameter named NormalizedSearchedText, and every
            // OR condition reuses it instead of putting the text into the SQL.
            yield return CreateWhereOrPartsFromSearchedText(filterParams,
                CreateSqlQueryParameter(() => filterParams.FilterSectionModel.SearchedText.NormalizeForSearch(), "NormalizedSearchedText"));

        }

        private SqlFragment CreateWhereOrPartsFromSearchedText(DocumentFilterSectionSqlGeneratorParams<TSearchedTextFilterSectionModel> filterParams,
            SqlQueryParameter<string> searchedTextQueryParam)
        {
            return BasicSqlGenerator.CreateOrStatement(CreateOrPartsFromSearchedText(filterParams, searchedTextQueryParam));
        }

        protected virtual IEnumerable<SqlFragment> CreateOrPartsFromSearchedText(DocumentFilterSectionSqlGeneratorParams<TSearchedTextFilterSectionModel> filterParams,
            SqlQueryParameter<string> searchedTextQueryParam)
        {
            // A row matches when either column contains the parameter's text. An override of this
            // method replaces both columns unless it also yields the base ones.
            yield return CreateConditionThat().Column(filterParams.EntityTableInfo, "CompanyNameOrNameNormalized").Contains()
                .ValueAsQueryParam(searchedTextQueryParam).Apply();
            yield return CreateConditionThat().Column(filterParams.EntityTableInfo, "IC").Contains()
                .ValueAsQueryParam(searchedTextQueryParam).Apply();
        }
    }
}
