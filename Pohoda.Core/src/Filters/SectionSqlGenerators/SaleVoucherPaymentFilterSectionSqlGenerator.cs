/*
 * Builds the SQL pieces for the sale voucher payment filter: an optional LEFT JOIN to the payment
 * table and an AND-combined WHERE fragment over the voucher's total price with VAT and the
 * payment's type. The join is emitted only when a payment type is chosen, because only that
 * condition reads the payment table. The result flag IsJoinToPaymentGenerated records that the
 * join was made, so a join already made by an earlier section is not repeated under the same
 * alias.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Velsara.Common.Extensions;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class SaleVoucherPaymentFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<SaleVoucherFilterSectionSqlGeneratorParams<SaleVoucherPaymentFilterSectionModel>, SaleVoucherPaymentFilterSectionModel, SaleVoucherPaymentFilterSectionSqlGeneratorResult, SaleVoucherAgendaFilterSqlGeneratorResult>
    {
        protected override string GenerateJoinSqlPart(SaleVoucherFilterSectionSqlGeneratorParams<SaleVoucherPaymentFilterSectionModel> generatorParams, SaleVoucherPaymentFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {
            // Returns no join when a join to the payment table already exists in this query or
            // when no payment type is selected. In the first case the WHERE condition still reads
            // the payment alias that the earlier join introduced.
            if (generatorParams.IsJoinToPaymentGenerated || !generatorParams.FilterSectionModel.PaymentTypeId.HasValue)
            {
                return null;
            }

            // Marks the join as done on the result, so later sections sharing the payment alias
            // skip generating it.
            filterSectionSqlGeneratorResult.IsJoinToPaymentGenerated = true;
            return $"LEFT JOIN {generatorParams.PaymentTableInfo.TableName} AS {generatorParams.PaymentTableInfo.TableAlias} ON ({generatorParams.EntityTableInfo.TableAlias}.Guid={generatorParams.PaymentTableInfo.TableAlias}.SaleVoucherGuid)";
        }

        protected override SqlFragment GenerateWhereSqlPart(SaleVoucherFilterSectionSqlGeneratorParams<SaleVoucherPaymentFilterSectionModel> filterSectionSqlGeneratorParams, SaleVoucherPaymentFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {
            return BasicSqlGenerator.CreateAndStatement(CreateWhereSqlAndParts(filterSectionSqlGeneratorParams));
        }

        private IEnumerable<SqlFragment> CreateWhereSqlAndParts(SaleVoucherFilterSectionSqlGeneratorParams<SaleVoucherPaymentFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            if (!filterSectionSqlGeneratorParams.FilterSectionModel.AmountFrom.HasValue && !filterSectionSqlGeneratorParams.FilterSectionModel.AmountTo.HasValue && !filterSectionSqlGeneratorParams.FilterSectionModel.PaymentTypeId.HasValue)
            {
                yield break;
            }

            // Each bound is added only when it is set. With AmountFrom 100 and AmountTo 500, the
            // AND statement keeps vouchers whose TotalPriceWithVAT lies between 100 and 500
            // inclusive.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.AmountFrom.HasValue)
            {
                yield return CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(Core.DataModels.Documents.SaleVoucher.TotalPriceWithVAT)).GreaterThanOrEqual().ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.AmountFrom).ApplyIfValueNotNull();
            }

            if (filterSectionSqlGeneratorParams.FilterSectionModel.AmountTo.HasValue)
            {
                yield return CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(Core.DataModels.Documents.SaleVoucher.TotalPriceWithVAT)).LowerThanOrEqual().ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.AmountTo).ApplyIfValueNotNull();
            }

            if (filterSectionSqlGeneratorParams.FilterSectionModel.PaymentTypeId.HasValue)
            {
                // Compares the payment row's PaymentTypeGuid with the chosen id, using the alias
                // joined in GenerateJoinSqlPart.
                yield return CreateConditionThat().Column(filterSectionSqlGeneratorParams.PaymentTableInfo, nameof(Core.DataModels.SaleVoucherPayment.PaymentTypeGuid)).Equal().ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.PaymentTypeId).ApplyIfValueNotNullOrEmpty();
            }
        }
    }
}
