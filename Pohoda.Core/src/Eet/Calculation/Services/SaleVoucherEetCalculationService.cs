/*
 * Computes a sale voucher's EET amounts from its item sums, adjusted by the share of the voucher
 * total that was paid through EET-enabled payments, net of returned money.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Extensions;

namespace Pohoda.Core.Eet.Calculation.Services
{
    public class SaleVoucherEetCalculationService : DocumentEetCalculationServiceBase<SaleVoucher, SaleVoucherItem>
    {
        public override Task<DocumentEetAmounts> ComputeEetAmounts(SaleVoucher saleVoucher)
        {
            var result = ComputeSaleVoucherEetAmounts(saleVoucher);
            return Task.FromResult(result);
        }

        private DocumentEetAmounts ComputeSaleVoucherEetAmounts(SaleVoucher saleVoucher)
        {
            var paymentAmount = saleVoucher.GetSaleVoucherPaymentsWithEetEnabledSum() - saleVoucher.GetReturnedAmount();
            // With EET-enabled payments of 80, nothing returned and a total of 100, the
            // coefficient is 0.8; a zero payment or zero total uses 1, which also avoids dividing
            // by zero.
            var coefficient = paymentAmount == decimal.Zero || saleVoucher.TotalPriceWithVAT == decimal.Zero ? decimal.One : paymentAmount / saleVoucher.TotalPriceWithVAT;
            var itemAmounts = ComputeEetSumsFromItems(saleVoucher);

            itemAmounts.ApplyCoefficient(coefficient);

            // When the adjusted total differs from paymentAmount, it is replaced by paymentAmount
            // plus any subsequent drawing or settlement total, with null counted as 0.
            if (itemAmounts.SaleTotalAmount != paymentAmount)
            {
                itemAmounts.SaleTotalAmount = paymentAmount + (itemAmounts.SubsequentDrawingOrSettlementPaymentsTotalAmount ?? 0);
            }

            return itemAmounts;
        }
    }
}
