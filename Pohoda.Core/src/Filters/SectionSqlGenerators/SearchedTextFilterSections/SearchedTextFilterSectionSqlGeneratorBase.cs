/*
 * Base for filter sections driven by a searched text. When the text is present, it builds the
 * where fragment as an AND of parts: by default a single OR group whose members the derived class
 * supplies. All those members share one query parameter that holds the normalized text. Derived
 * classes can override the virtual methods to change when the filter applies and to add further
 * AND parts.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

using JetBrains.Annotations;

using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;

using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators.SearchedTextFilterSections {
    public abstract class SearchedTextFilterSectionSqlGeneratorBase<TFilterSectionSqlGeneratorParams, TSearchedTextFilterSectionModel, TFilterSectionSqlGeneratorResult, TAgendaFilterSqlGeneratorResult>
        : FilterSectionSqlGeneratorBase<TFilterSectionSqlGeneratorParams, TSearchedTextFilterSectionModel, TFilterSectionSqlGeneratorResult, TAgendaFilterSqlGeneratorResult>
        where TFilterSectionSqlGeneratorParams : FilterSectionSqlGeneratorParams<TSearchedTextFilterSectionModel>
        where TSearchedTextFilterSectionModel : SearchedTextFilterSectionModel
        where TFilterSectionSqlGeneratorResult : FilterSectionSqlGeneratorResult<TAgendaFilterSqlGeneratorResult>, new()
        where TAgendaFilterSqlGeneratorResult : AgendaFilterSqlGeneratorResult {
        protected override SqlFragment GenerateWhereSqlPart([NotNull] TFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams, [NotNull] TFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult) {
            // Null or whitespace text makes the method return null instead of a fragment. Example:
            // "  " gives null, while "abc" gives the AND statement built from the parts.
            if (CanFilterBeApplied(filterSectionSqlGeneratorParams)) {
                return BasicSqlGenerator.CreateAndStatement(CreateWhereSqlAndParts(filterSectionSqlGeneratorParams));
            }

            return null;
        }

        protected virtual bool CanFilterBeApplied([NotNull] TFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams) {
            return !filterSectionSqlGeneratorParams.FilterSectionModel.SearchedText.IsNullOrWhiteSpace();
        }

        protected virtual IEnumerable<SqlFragment> CreateWhereSqlAndParts([NotNull] TFilterSectionSqlGeneratorParams filterParams) {
            // The parameter is named NormalizedSearchedText, and its value comes from a delegate
            // that applies NormalizeForSearch to the searched text. The same parameter object is
            // handed to every OR part.
            yield return CreateWhereOrPartsFromSearchedText(
                filterParams,
                searchedTextQueryParam: CreateSqlQueryParameter(() => filterParams.FilterSectionModel.SearchedText.NormalizeForSearch(), "NormalizedSearchedText")
            );
        }

        [NotNull]
        private SqlFragment CreateWhereOrPartsFromSearchedText([NotNull] TFilterSectionSqlGeneratorParams filterParams, [NotNull] SqlQueryParameter<string> searchedTextQueryParam) {
            // The derived class's parts are joined with OR, so a row matches when any one of them
            // holds.
            return BasicSqlGenerator.CreateOrStatement(CreateOrPartsFromSearchedText(filterParams, searchedTextQueryParam));
        }

        [NotNull]
        protected abstract IEnumerable<SqlFragment> CreateOrPartsFromSearchedText(TFilterSectionSqlGeneratorParams filterParams, SqlQueryParameter<string> searchedTextQueryParam);
    }
}
