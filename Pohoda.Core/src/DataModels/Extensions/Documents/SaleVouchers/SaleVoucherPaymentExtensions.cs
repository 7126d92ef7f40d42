/*
 * Treats a sale voucher payment's terminal status as successful when it is Success or Connected;
 * any other status gives false.
 */
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Terminals.Enums;

namespace Pohoda.Core.DataModels.Extensions.Documents.SaleVouchers
{
    public static class SaleVoucherPaymentExtensions
    {
        public static bool HasSuccessTerminalStatus(this SaleVoucherPayment saleVoucherPayment)
        {
            return saleVoucherPayment.PaymentTerminalStatus.In(PaymentTerminalStatusEnum.Success, PaymentTerminalStatusEnum.Connected);
        }
    }
}
