/*
 * Shared text search for document agendas. It fixes the params and result types to the document
 * variants. For any model derived from SearchedTextFilterSectionModel it yields two Contains
 * conditions on the same parameter: one on the combined normalized company-name-or-name column and
 * one on IC.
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
    public abstract class DocumentSearchedTextFilterSectionSqlGeneratorBase<TSearchedTextFilterSectionModel>
        : SearchedTextFilterSectionSqlGeneratorBase<DocumentFilterSectionSqlGeneratorParams<TSearchedTextFilterSectionModel>,
            TSearchedTextFilterSectionModel,
            DocumentFilterSectionSqlGeneratorResult,
            DocumentAgendaFilterSqlGeneratorResult>
        where TSearchedTextFilterSectionModel : SearchedTextFilterSectionModel
    {
        /// <summary>
        /// Derived generators can override this and call base to keep these two conditions.
        /// SearchedTextFilterSectionSqlGenerator does so after adding its document number
        /// condition.
        /// </summary>
        protected override IEnumerable<SqlFragment> CreateOrPartsFromSearchedText(DocumentFilterSectionSqlGeneratorParams<TSearchedTextFilterSectionModel> filterParams, SqlQueryParameter<string> searchedTextQueryParam)
        {
            yield return this.CreateConditionThat()
                .Column(filterParams.EntityTableInfo, EntityColumnNames.CompanyNameOrNameNormalized).Contains()
                .ValueAsQueryParam(searchedTextQueryParam).Apply();
            yield return this.CreateConditionThat()
                .Column(filterParams.EntityTableInfo, EntityColumnNames.IC).Contains()
                .ValueAsQueryParam(searchedTextQueryParam).Apply();
        }
    }
}
