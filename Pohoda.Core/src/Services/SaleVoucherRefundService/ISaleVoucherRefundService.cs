/*
 * Refunds a sale voucher asynchronously, with a synchronous check of whether that voucher can be
 * refunded.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.SaleVoucherRefundService
{
    public interface ISaleVoucherRefundService
    {
        Task RefundSaleVoucher(SaleVoucher sourceDocument);

        bool CanRefundSaleVoucher(SaleVoucher sourceDocument);
    }
}
