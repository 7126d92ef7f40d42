/*
 * Converts between document types and sale voucher types in both directions; any unmapped input
 * throws ArgumentException.
 */
using System;
using Pohoda.Core.DataModels.Enums;
using Velsara.Common.Constants.Enums;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;

namespace Pohoda.Core.DataModels.Extensions.Documents.SaleVouchers
{
    public static class SaleVoucherTypeExtensions
    {
        /// <summary>
        /// Only deposit, withdrawal and sale voucher have a voucher type; any other document type
        /// throws ArgumentException. The synchronization asks for the deposit and withdrawal series
        /// under the money compensation cash transaction types.
        /// </summary>
        public static SaleVoucherType GetSaleVoucherTypeByInvoiceType(this DocumentTypeEnum documentTypeEnum)
        {
            // Two document types share each cash voucher type, so deposit and withdrawal each
            // accept a sale voucher case and a money compensation case.
            switch (documentTypeEnum)
            {
                case DocumentTypeEnum.SaleVoucherDeposit:
                case DocumentTypeEnum.MoneyCompensationCashTransaction:
                    return SaleVoucherType.Deposit;
                case DocumentTypeEnum.SaleVoucherWithdrawal:
                case DocumentTypeEnum.MoneyCompensationExpenseCashTransaction:
                    return SaleVoucherType.Withdrawal;
                case DocumentTypeEnum.SaleVoucher:
                    return SaleVoucherType.SaleVoucher;
                default:
                    throw new ArgumentException($"{nameof(DocumentTypeEnum)} with value {documentTypeEnum} is not supported.");
            }
        }

        /// <summary>
        /// This mapping is not a full inverse of the one above. For example,
        /// MoneyCompensationCashTransaction maps to Deposit, but Deposit maps back to
        /// SaleVoucherDeposit, so round-tripping a money compensation type changes it.
        /// </summary>
        public static DocumentTypeEnum GetInvoiceTypeBySaleVoucherType(this SaleVoucherType saleVoucherType)
        {
            switch (saleVoucherType)
            {
                case SaleVoucherType.Deposit:
                    return DocumentTypeEnum.SaleVoucherDeposit;
                case SaleVoucherType.Withdrawal:
                    return DocumentTypeEnum.SaleVoucherWithdrawal;
                case SaleVoucherType.SaleVoucher:
                    return DocumentTypeEnum.SaleVoucher;
                default:
                    throw new ArgumentException($"{nameof(SaleVoucherType)} with value {saleVoucherType} is not supported.");
            }
        }
    }
}
