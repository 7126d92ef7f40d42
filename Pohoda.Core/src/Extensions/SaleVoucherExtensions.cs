/*
 * Computes the change owed on a sale voucher from its payments, treating payments whose code is in
 * TypesForTicket separately from the rest.
 */
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Extensions
{
	public static class SaleVoucherExtensions
	{
		/// <summary>
		/// Steps in order: if every payment is ticket-type the result is 0; if ticket payments
		/// exceed the total, all non-ticket money is returned; otherwise the overpayment is
		/// returned. Example with a price of 100: ticket 120 plus cash 20 gives 20; cash 50 plus
		/// ticket 80 gives 130 − 100 = 30; a payment of 80 gives −20.
		/// </summary>
		public static decimal GetReturnedAmount(this SaleVoucher saleVoucher)
		{
			if (saleVoucher.SaleVoucherPayments != null && saleVoucher.SaleVoucherPayments.Any())
            {
                if (saleVoucher.SaleVoucherPayments.All(x => x.GetPaymentType().GeneralPaymentTypeCode.In(GeneralPaymentTypeCodeEnum.TypesForTicket)))
                {
                    return 0.0m;
                }
            }

            if (saleVoucher.GetPaymentSumOnlyPaymentTypeTicket() > saleVoucher.TotalPriceWithVAT)
            {
                return saleVoucher.GetPaymentSumWithoutPaymentTypeTicket();
            }

			return saleVoucher.GetPaymentSum() - saleVoucher.TotalPriceWithVAT;
		}

		public static decimal GetPaymentSum(this SaleVoucher saleVoucher)
		{
			// A null voucher or a null payment list gives 0.
			return saleVoucher?.SaleVoucherPayments?.Sum(x => x.ReceivedAmountInHomeCurrency) ?? 0.0m;
        }

        private static decimal GetPaymentSumOnlyPaymentTypeTicket(this SaleVoucher saleVoucher)
        {
            return saleVoucher?.SaleVoucherPayments?.Where(p => p.GetPaymentType().GeneralPaymentTypeCode.In(GeneralPaymentTypeCodeEnum.TypesForTicket)).Sum(x => x.ReceivedAmountInHomeCurrency) ?? 0.0m;
        }

        private static decimal GetPaymentSumWithoutPaymentTypeTicket(this SaleVoucher saleVoucher)
        {
            return saleVoucher?.SaleVoucherPayments?.Where(p => p.GetPaymentType().GeneralPaymentTypeCode.NotIn(GeneralPaymentTypeCodeEnum.TypesForTicket)).Sum(x => x.ReceivedAmountInHomeCurrency) ?? 0.0m;
        }


        public static bool IsAnySaleVoucherPaymentCashPaymentType(this IEnumerable<SaleVoucherPayment> saleVoucherPayments)
		{
			// Only the exact "cash" code counts here, not the wider set of cash-considered types.
			return saleVoucherPayments.Any(p => p.GetPaymentType().GeneralPaymentTypeCode.In("cash"));
		}
	}
}
