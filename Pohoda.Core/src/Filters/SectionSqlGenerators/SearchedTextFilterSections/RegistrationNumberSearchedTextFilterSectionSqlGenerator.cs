/*
 * Text search for registration numbers: a single Contains condition on the Name column of the
 * entity table, bound to the searched-text parameter.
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
    /// Shares its params type with WarehouseRegistrationNumberFilterSectionSqlGenerator, but reads
    /// EntityTableInfo where that class reads ItemTemplateTableInfo.
    /// </summary>
    public class RegistrationNumberSearchedTextFilterSectionSqlGenerator
        : SearchedTextFilterSectionSqlGeneratorBase<RegistrationNumberTransferSectionSqlGeneratorParams<RegistrationNumberSearchedTextFilterSectionModel>,
            RegistrationNumberSearchedTextFilterSectionModel,
            FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>,
            AgendaFilterSqlGeneratorResult>
    {
        protected override IEnumerable<SqlFragment> CreateOrPartsFromSearchedText(
            RegistrationNumberTransferSectionSqlGeneratorParams<RegistrationNumberSearchedTextFilterSectionModel> filterParams,
            SqlQueryParameter<string> searchedTextQueryParam)
        {
            // Name is used as is, not as a Normalized column like the other text searches, and it
            // is the only fragment yielded.
            yield return this.CreateConditionThat()
                .Column(filterParams.EntityTableInfo, EntityColumnNames.Name).Contains()
                .ValueAsQueryParam(searchedTextQueryParam).Apply();
        }
    }
}
