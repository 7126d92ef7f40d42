/*
 * Text search for item templates. The searched text is tested with Contains against four columns
 * (normalized name, normalized code, normalized EAN and PLUAsString), and each condition reuses
 * the single query parameter supplied by the base class.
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
    /// <summary>
    /// Unlike the document generators, it uses ItemTemplateSectionSqlGeneratorParams and the plain
    /// agenda result types, so it does not inherit the company-name and IC conditions.
    /// </summary>
    public class ItemTemplateSearchedTextFilterSectionSqlGenerator
        : SearchedTextFilterSectionSqlGeneratorBase<ItemTemplateSectionSqlGeneratorParams<ItemTemplateSearchedTextFilterSectionModel>,
            ItemTemplateSearchedTextFilterSectionModel,
            FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>,
            AgendaFilterSqlGeneratorResult>
    {
        /// <summary>
        /// Lazily yields one fragment per column in the order written; adding a searchable column
        /// means adding one more yield here.
        /// </summary>
        protected override IEnumerable<SqlFragment> CreateOrPartsFromSearchedText(
            ItemTemplateSectionSqlGeneratorParams<ItemTemplateSearchedTextFilterSectionModel> filterParams,
            SqlQueryParameter<string> searchedTextQueryParam)
        {
            yield return this.CreateConditionThat()
                .Column(filterParams.EntityTableInfo, EntityColumnNames.NameNormalized).Contains()
                .ValueAsQueryParam(searchedTextQueryParam).Apply();
            yield return this.CreateConditionThat()
                .Column(filterParams.EntityTableInfo, EntityColumnNames.CodeNormalized).Contains()
                .ValueAsQueryParam(searchedTextQueryParam).Apply();
            yield return this.CreateConditionThat()
                .Column(filterParams.EntityTableInfo, EntityColumnNames.EanNormalized).Contains()
                .ValueAsQueryParam(searchedTextQueryParam).Apply();
            // PLUAsString is the only column here without the Normalized suffix.
            yield return this.CreateConditionThat()
                .Column(filterParams.EntityTableInfo, EntityColumnNames.PLUAsString).Contains()
                .ValueAsQueryParam(searchedTextQueryParam).Apply();
        }
    }
}
