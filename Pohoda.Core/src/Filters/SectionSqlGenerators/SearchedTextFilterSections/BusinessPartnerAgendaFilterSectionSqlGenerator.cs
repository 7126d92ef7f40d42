/*
 * Adds business-partner agenda columns to a text search. For the searched text it yields four
 * Contains conditions: on the normalized company name, the normalized name, the normalized city
 * and the IC column. All of them are bound to the one query parameter that the base class passes
 * in.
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
    public class BusinessPartnerAgendaFilterSectionSqlGenerator
        : SearchedTextFilterSectionSqlGeneratorBase<BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerAgendaSearchFilterSectionModel>,
            BusinessPartnerAgendaSearchFilterSectionModel,
            FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>,
            AgendaFilterSqlGeneratorResult>
    {
        /// <summary>
        /// This is an iterator, so nothing is built until the caller enumerates it. The conditions
        /// come out in the order written, and every one reuses searchedTextQueryParam rather than
        /// creating its own parameter.
        /// </summary>
        protected override IEnumerable<SqlFragment> CreateOrPartsFromSearchedText(
            BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerAgendaSearchFilterSectionModel> filterParams,
            SqlQueryParameter<string> searchedTextQueryParam)
        {
            yield return this.CreateConditionThat()
                .Column(filterParams.EntityTableInfo, EntityColumnNames.CompanyNameNormalized)
                .Contains()
                .ValueAsQueryParam(searchedTextQueryParam)
                .Apply();
            yield return this.CreateConditionThat()
                .Column(filterParams.EntityTableInfo, EntityColumnNames.NameNormalized).Contains()
                .ValueAsQueryParam(searchedTextQueryParam)
                .Apply();
            yield return this.CreateConditionThat()
                .Column(filterParams.EntityTableInfo, EntityColumnNames.CityNormalized).Contains()
                .ValueAsQueryParam(searchedTextQueryParam)
                .Apply();
            // IC is the only column here whose name lacks the Normalized suffix used by the other
            // three.
            yield return this.CreateConditionThat()
                .Column(filterParams.EntityTableInfo, EntityColumnNames.IC).Contains()
                .ValueAsQueryParam(searchedTextQueryParam)
                .Apply();
        }
    }
}
