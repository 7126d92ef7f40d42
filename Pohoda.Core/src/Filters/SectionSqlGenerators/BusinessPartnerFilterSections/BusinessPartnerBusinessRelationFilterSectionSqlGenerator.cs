/*
 * Builds the WHERE fragment that restricts business partners by their customer and supplier flags.
 * GenerateWhereSqlPart uses CanReturnOnlySupplierOrCustomerWhenBothSelectedInFilter to pick one of
 * two lazy iterators and joins its fragments with AND or OR. Both iterators yield nothing when
 * IsNotSelected is true. Each flag is turned into its SQL form by ToSqlString and held in a local
 * that the value lambda captures.
 */
using System.Collections.Generic;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Velsara.Common.Extensions;
using Pohoda.Core.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators.BusinessPartnerFilterSections
{
    public class BusinessPartnerBusinessRelationFilterSectionSqlGenerator: FilterSectionSqlGeneratorBase<FilterSectionSqlGeneratorParams<BusinessPartnerBusinessRelationFilterSectionModel>, BusinessPartnerBusinessRelationFilterSectionModel, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>, AgendaFilterSqlGeneratorResult>
    {
        protected override SqlFragment GenerateWhereSqlPart(FilterSectionSqlGeneratorParams<BusinessPartnerBusinessRelationFilterSectionModel> filterSectionSqlGeneratorParams, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            // Without the combination option, the flags must match exactly. For example,
            // IsCustomer true and IsSupplier false yields IsCustomer equal to the true form AND
            // IsSupplier equal to the false form. Partners that are both customer and supplier are
            // then excluded.
            if (!filterSectionSqlGeneratorParams.FilterSectionModel.CanReturnOnlySupplierOrCustomerWhenBothSelectedInFilter)
            {
                return BasicSqlGenerator.CreateAndStatement(CreateBusinessPartnerBusinessRelationWhereSqlParts(filterSectionSqlGeneratorParams));
            }

            // With the option set, only the checked flags are tested and joined by OR. With both
            // checked, a partner that is only a customer, only a supplier, or both will match.
            return BasicSqlGenerator.CreateOrStatement(CreateBusinessPartnerBusinessRelationWithCombinationWhereSqlParts(filterSectionSqlGeneratorParams));
        }

        /// <summary>
        /// Yields two equality fragments, one per flag, so an unchecked flag still produces a test
        /// for its false value.
        /// </summary>
        private IEnumerable<SqlFragment> CreateBusinessPartnerBusinessRelationWhereSqlParts(FilterSectionSqlGeneratorParams<BusinessPartnerBusinessRelationFilterSectionModel> generatorParams)
        {
            if (generatorParams.FilterSectionModel.IsNotSelected == false)
            {
                var isCustomerState = generatorParams.FilterSectionModel.IsCustomer.ToSqlString();

                yield return CreateConditionThat()
                    .Column(generatorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.IsCustomer)
                    .Equal()
                    .ValueAsExpr(() => isCustomerState)
                    .Apply();

                var isSupplierState = generatorParams.FilterSectionModel.IsSupplier.ToSqlString();

                yield return CreateConditionThat()
                    .Column(generatorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.IsSupplier)
                    .Equal()
                    .ValueAsExpr(() => isSupplierState)
                    .Apply();
            }
        }

        /// <summary>
        /// Yields a fragment only for a flag that is true, so the compared value is always the true
        /// form. With neither flag checked, nothing is yielded.
        /// </summary>
        private IEnumerable<SqlFragment> CreateBusinessPartnerBusinessRelationWithCombinationWhereSqlParts(FilterSectionSqlGeneratorParams<BusinessPartnerBusinessRelationFilterSectionModel> generatorParams)
        {
            if (generatorParams.FilterSectionModel.IsNotSelected == false)
            {
                if (generatorParams.FilterSectionModel.IsCustomer)
                {
                    var isCustomerState = generatorParams.FilterSectionModel.IsCustomer.ToSqlString();

                    yield return CreateConditionThat()
                        .Column(generatorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.IsCustomer)
                        .Equal()
                        .ValueAsExpr(() => isCustomerState)
                        .Apply();
                }

                if (generatorParams.FilterSectionModel.IsSupplier) 
                {
                    var isSupplierState = generatorParams.FilterSectionModel.IsSupplier.ToSqlString();

                    yield return CreateConditionThat()
                        .Column(generatorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.IsSupplier)
                        .Equal()
                        .ValueAsExpr(() => isSupplierState)
                        .Apply();
                }
            }
        }
    }
}
