/*
 * Turns the payment data section of a business partner filter into a WHERE fragment. Each filter
 * value that is set yields one equality condition on the partner table, and the conditions are
 * joined with AND. The conditions come from an iterator, so they are built only when
 * CreateAndStatement enumerates the sequence.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators.BusinessPartnerFilterSections
{
    public class BusinessPartnerPaymentDataFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerPaymentDataFilterSectionModel>, BusinessPartnerPaymentDataFilterSectionModel, FilterSectionSqlGeneratorResult<BusinessPartnerAgendaFilterSqlGeneratorResult>, BusinessPartnerAgendaFilterSqlGeneratorResult>
    {
        protected override SqlFragment GenerateWhereSqlPart(BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerPaymentDataFilterSectionModel> filterSectionSqlGeneratorParams, FilterSectionSqlGeneratorResult<BusinessPartnerAgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            return BasicSqlGenerator.CreateAndStatement(
                CreateBusinessPartnerPaymentDataAndStatementCondition(filterSectionSqlGeneratorParams)
            );
        }

        private IEnumerable<SqlFragment> CreateBusinessPartnerPaymentDataAndStatementCondition(
            BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerPaymentDataFilterSectionModel>
                filterSectionSqlGeneratorParams)
        {
            // Each block tests the model first, so an unset value adds nothing to the sequence
            // instead of building a condition.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.DueDateLimit.HasValue)
            {
                yield return CreateConditionThat()
                    .Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(BusinessPartner.DueDateLimit))
                    .Equal()
                    .ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.DueDateLimit)
                    .ApplyIfValueNotNullOrEmpty();
            }

            // The NotSelected display string marks that no price type was chosen. A null code
            // still passes this test, but ApplyIfValueNotNullOrEmpty then returns null.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.SellingPriceCode != SharedStrings.NotSelected)
            {
                yield return CreateConditionThat()
                    .Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(BusinessPartner.SellingPriceType))
                    .Equal()
                    .ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.SellingPriceCode)
                    .ApplyIfValueNotNullOrEmpty();
            }

            if (filterSectionSqlGeneratorParams.FilterSectionModel.PaymentTypeId.HasValue)
            {
                // The builder renders Guid equality as LIKE. A Guid.Empty id passes HasValue, but
                // ApplyIfValueNotNullOrEmpty returns null for it, so a null item can reach
                // CreateAndStatement.
                yield return CreateConditionThat()
                    .Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(BusinessPartner.PaymentTypeGuid))
                    .Equal()
                    .ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.PaymentTypeId)
                    .ApplyIfValueNotNullOrEmpty();
            }

            if (filterSectionSqlGeneratorParams.FilterSectionModel.SelectedCurrencyGuid.HasValue)
            {
                // Follows the same pattern for the currency. A chosen currency adds a CurrencyGuid
                // condition, rendered as LIKE because the value is a Guid.
                yield return CreateConditionThat()
                    .Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(BusinessPartner.CurrencyGuid))
                    .Equal()
                    .ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.SelectedCurrencyGuid)
                    .ApplyIfValueNotNullOrEmpty();
            }
        }
    }
}
