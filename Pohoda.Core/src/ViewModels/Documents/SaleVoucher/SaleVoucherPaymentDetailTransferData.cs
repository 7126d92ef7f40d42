/*
 * Holds a sale voucher and one of its payments together in a plain object with two settable
 * properties.
 */
using Pohoda.Core.DataModels;

namespace Pohoda.Core.ViewModels.Documents.SaleVoucher
{
    public class SaleVoucherPaymentDetailTransferData
    {
        public DataModels.Documents.SaleVoucher SaleVoucher { get; set; }

        public SaleVoucherPayment SaleVoucherPayment { get; set; }
    }
}
