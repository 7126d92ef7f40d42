/*
 * Turns the sale voucher type check boxes into one OR-combined WHERE fragment, where each checked
 * box adds an equality test on the voucher's SaleVoucherType or RefundDocumentType column. Enum
 * values are compared as their integer values. Each test gets a parameter named after its enum
 * member, so the combined fragment holds no duplicate parameter names. When every box is checked,
 * no test is produced at all.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Velsara.Common.Constants.Enums;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class SaleVoucherTypeFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<DocumentFilterSectionSqlGeneratorParams<SaleVoucherTypeFilterSectionModel>, SaleVoucherTypeFilterSectionModel, DocumentFilterSectionSqlGeneratorResult, DocumentAgendaFilterSqlGeneratorResult>
    {
        protected override SqlFragment GenerateWhereSqlPart(DocumentFilterSectionSqlGeneratorParams<SaleVoucherTypeFilterSectionModel> filterSectionSqlGeneratorParams, DocumentFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {
            return BasicSqlGenerator.CreateOrStatement(CreateSaleVoucherTypeWhereSqlParts(filterSectionSqlGeneratorParams));
        }

        private IEnumerable<SqlFragment> CreateSaleVoucherTypeWhereSqlParts(DocumentFilterSectionSqlGeneratorParams<SaleVoucherTypeFilterSectionModel> generatorParams)
        {
            // When all seven flags are set, every listed kind is wanted, so no fragment is
            // yielded.
            if (generatorParams.FilterSectionModel.IsSaleVoucher && generatorParams.FilterSectionModel.IsDeposit && generatorParams.FilterSectionModel.IsWithdrawal && generatorParams.FilterSectionModel.IsRefundingDocument && generatorParams.FilterSectionModel.IsRefundingDocumentWithoutBinding && generatorParams.FilterSectionModel.IsRefundedDocument && generatorParams.FilterSectionModel.IsPartiallyRefundedDocument)
            {
                yield break;
            }

            // A plain sale voucher must have both type SaleVoucher and refund type None, so sale
            // vouchers taking part in a refund match only through the refund flags below. Example:
            // with IsSaleVoucher and IsRefundedDocument checked, the result is (SaleVoucherType =
            // SaleVoucher AND RefundDocumentType = None) OR RefundDocumentType = RefundedDocument.
            if (generatorParams.FilterSectionModel.IsSaleVoucher)
            {
                yield return BasicSqlGenerator.CreateAndStatement(CreateSaleVoucherTypeWhereSqlOrPart(generatorParams.EntityTableInfo, SaleVoucherType.SaleVoucher, nameof(SaleVoucherType.SaleVoucher)), CreateSaleVoucherRefundWhereSqlOrPart(generatorParams.EntityTableInfo, RefundDocumentTypeEnum.None, nameof(RefundDocumentTypeEnum.None)));
            }

            // Deposits and withdrawals match on SaleVoucherType alone, whatever their refund type.
            if (generatorParams.FilterSectionModel.IsDeposit)
            {
                yield return CreateSaleVoucherTypeWhereSqlOrPart(generatorParams.EntityTableInfo, SaleVoucherType.Deposit, nameof(SaleVoucherType.Deposit));
            }

            if (generatorParams.FilterSectionModel.IsWithdrawal)
            {
                yield return CreateSaleVoucherTypeWhereSqlOrPart(generatorParams.EntityTableInfo, SaleVoucherType.Withdrawal, nameof(SaleVoucherType.Withdrawal));
            }

            // The refund flags match on RefundDocumentType alone, whatever the voucher's
            // SaleVoucherType.
            if (generatorParams.FilterSectionModel.IsRefundingDocument)
            {
                yield return CreateSaleVoucherRefundWhereSqlOrPart(generatorParams.EntityTableInfo, RefundDocumentTypeEnum.RefundingDocumentWithBinding, nameof(RefundDocumentTypeEnum.RefundingDocumentWithBinding));
            }

            if (generatorParams.FilterSectionModel.IsRefundingDocumentWithoutBinding)
            {
                yield return CreateSaleVoucherRefundWhereSqlOrPart(generatorParams.EntityTableInfo, RefundDocumentTypeEnum.RefundingDocumentWithoutBinding, nameof(RefundDocumentTypeEnum.RefundingDocumentWithoutBinding));
            }

            if (generatorParams.FilterSectionModel.IsRefundedDocument)
            {
                yield return CreateSaleVoucherRefundWhereSqlOrPart(generatorParams.EntityTableInfo, RefundDocumentTypeEnum.RefundedDocument, nameof(RefundDocumentTypeEnum.RefundedDocument));
            }

            if (generatorParams.FilterSectionModel.IsPartiallyRefundedDocument)
            {
                yield return CreateSaleVoucherRefundWhereSqlOrPart(generatorParams.EntityTableInfo, RefundDocumentTypeEnum.PartiallyRefundedDocument, nameof(RefundDocumentTypeEnum.PartiallyRefundedDocument));
            }
        }

        /// <summary>
        /// Builds SaleVoucherType = value for one enum member, binding its integer value under
        /// paramName.
        /// </summary>
        private SqlFragment CreateSaleVoucherTypeWhereSqlOrPart(FilterQueryTableInfo tableInfo, SaleVoucherType type, string paramName)
        {
            return CreateConditionThat().Column(tableInfo, nameof(Core.DataModels.Documents.SaleVoucher.SaleVoucherType)).Equal().ValueAsExpr(() => (int)type, paramName).Apply();
        }

        /// <summary>
        /// Builds RefundDocumentType = value for one enum member, binding its integer value under
        /// paramName. A distinct name per member keeps the None test and the refund tests from
        /// sharing a parameter.
        /// </summary>
        private SqlFragment CreateSaleVoucherRefundWhereSqlOrPart(FilterQueryTableInfo tableInfo, RefundDocumentTypeEnum refundDocumentType, string paramName)
        {
            return CreateConditionThat().Column(tableInfo, nameof(Core.DataModels.Documents.SaleVoucher.RefundDocumentType)).Equal().ValueAsExpr(() => (int)refundDocumentType, paramName).Apply();
        }
    }
}
