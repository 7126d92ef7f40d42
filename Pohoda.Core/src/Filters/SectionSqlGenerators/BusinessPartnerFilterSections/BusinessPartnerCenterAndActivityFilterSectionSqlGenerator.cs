/*
 * Builds the WHERE fragment that limits business partners to a chosen centre and/or activity, each
 * given as an optional Guid on the section model. GenerateWhereSqlPart returns null when neither
 * Guid is set. Otherwise a lazy iterator yields one equality fragment per set Guid, and the
 * fragments are joined with AND.
 */
using System.Collections.Generic;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators.BusinessPartnerFilterSections
{
    public class BusinessPartnerCenterAndActivityFilterSectionSqlGenerator: FilterSectionSqlGeneratorBase<BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerCenterAndActivityFilterSectionModel>, BusinessPartnerCenterAndActivityFilterSectionModel, FilterSectionSqlGeneratorResult<BusinessPartnerAgendaFilterSqlGeneratorResult>, BusinessPartnerAgendaFilterSqlGeneratorResult>
    {
        protected override SqlFragment GenerateWhereSqlPart(BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerCenterAndActivityFilterSectionModel> filterSectionSqlGeneratorParams, FilterSectionSqlGeneratorResult<BusinessPartnerAgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            // Checking both values first keeps the method from passing an empty sequence to
            // CreateAndStatement.
            if (!filterSectionSqlGeneratorParams.FilterSectionModel.CenterGuid.HasValue &&
                !filterSectionSqlGeneratorParams.FilterSectionModel.ActivityGuid.HasValue)
            {
                return null;
            }

            return BasicSqlGenerator.CreateAndStatement(CreateBusinessPartnerCenterAndActivityOrStatementCondition(filterSectionSqlGeneratorParams));
        }

        /// <summary>
        /// The caller joins the yielded fragments with AND. With both Guids set, a partner must
        /// match both the centre and the activity; with only CenterGuid set, only the centre column
        /// is tested.
        /// </summary>
        private IEnumerable<SqlFragment> CreateBusinessPartnerCenterAndActivityOrStatementCondition(BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerCenterAndActivityFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            if (filterSectionSqlGeneratorParams.FilterSectionModel.CenterGuid.HasValue)
            {
                yield return CreateConditionThat()
                    .Column(filterSectionSqlGeneratorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.CentreGuid)
                    .Equal()
                    .ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.CenterGuid)
                    .ApplyIfValueNotNullOrEmpty();
            }

            // The activity test does not depend on the centre test, so ActivityGuid alone also
            // produces a single fragment.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.ActivityGuid.HasValue)
            {
                yield return CreateConditionThat()
                    .Column(filterSectionSqlGeneratorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.ActivityGuid)
                    .Equal()
                    .ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.ActivityGuid)
                    .ApplyIfValueNotNullOrEmpty();
            }
        }
    }
}
