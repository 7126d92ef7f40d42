/*
 * Calculates sale voucher prices and the amounts received through their payments. Only the sale
 * voucher type goes through the shared item-based calculation. Other types take their prices from
 * the sum of their payments. After a VAT rate change, items and recapitulation are recalculated
 * first, and the first payment's received amount is then reset against the new total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Extensions;
using Pohoda.Core.Helpers;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.Calculations.Documents
{
    public class SaleVoucherCalculationService : DocumentCalculationServiceBase<SaleVoucher, SaleVoucherItem>
    {
        protected override bool IsCalculationSupportedByDocument(SaleVoucher document)
        {
            // Only the SaleVoucher type is reported as supported, and every other type is treated
            // as unsupported.
            return document.SaleVoucherType == SaleVoucherType.SaleVoucher;
        }

        public override DocumentPrices CalculateDocumentPrices(SaleVoucher document)
        {
            if (document.SaleVoucherType == SaleVoucherType.SaleVoucher)
            {
                return base.CalculateDocumentPrices(document);
            }

            return CalculateWithdrawalOrDepositPrices(document);
        }

        /// <summary>
        /// Price and TotalPriceWithVAT both equal the sum of the payments' home-currency amounts,
        /// and all other price fields keep their defaults. For example, payments of 200 and 300
        /// give 500 for both.
        /// </summary>
        private static DocumentPrices CalculateWithdrawalOrDepositPrices(SaleVoucher saleVoucher)
        {
            var totalAmount = saleVoucher.SaleVoucherPayments.Sum(x => x.ReceivedAmountInHomeCurrency);
            return new DocumentPrices
            {
                Price = totalAmount,
                TotalPriceWithVAT = totalAmount,
            };
        }

        protected override void RecalculateDocumentAfterVatRateChange(SaleVoucher document)
        {
            // This must run before the payment step, because the payment amount is derived from
            // the document's TotalPriceWithVAT.
            RecalculateDocumentItemsAndRecapitulation(document);

            var firstPayment = document.SaleVoucherPayments.FirstOrDefault();
            if (firstPayment != null)
            {
                CalculateReceivedAmountForSaleVoucherPaymentType(document, firstPayment);
            }
        }

        /// <summary>
        /// The amount left for this payment is the total minus the home-currency amounts of all
        /// other payments, matched by Guid. For ticket payment types, the remainder is turned into
        /// a whole ticket count. For example, a total of 500, other payments of 120 and a ticket
        /// value of 100 give 3.8, which is truncated to 3 tickets worth 300.
        /// </summary>
        public void CalculateReceivedAmountForSaleVoucherPaymentType(SaleVoucher document, SaleVoucherPayment saleVoucherPayment)
        {
            if (saleVoucherPayment.GetPaymentType(null).GeneralPaymentTypeCode.In(GeneralPaymentTypeCodeEnum.TypesForTicket)
                && saleVoucherPayment.GetPaymentType(null).TicketValue.GetValueOrDefault(0) != 0)
            {
                // The condition above ensures a non-zero ticket value for the division below.
                var ticketValue = saleVoucherPayment.GetPaymentType(null).TicketValue.GetValueOrDefault(0);
                var receivedAmount = (document.TotalPriceWithVAT - (document.SaleVoucherPayments.Where(x => x.Guid != saleVoucherPayment.Guid).Sum(x => x.ReceivedAmountInHomeCurrency))) / ticketValue;
                // Truncation goes toward zero, so a negative remainder of -150 with a ticket value
                // of 100 gives -1 and not -2.
                receivedAmount = Math.Truncate(receivedAmount);

                saleVoucherPayment.ReceivedAmount = receivedAmount;
                saleVoucherPayment.ReceivedAmountInHomeCurrency = saleVoucherPayment.ReceivedAmount * ticketValue;
                saleVoucherPayment.TicketValue = ticketValue;
            }
            else
            {
                // For non-ticket types, the whole remainder is taken, so the received and
                // home-currency amounts are equal.
                var receivedAmount = document.TotalPriceWithVAT - (document.SaleVoucherPayments.Where(x => x.Guid != saleVoucherPayment.Guid).Sum(x => x.ReceivedAmountInHomeCurrency));
                saleVoucherPayment.ReceivedAmount = receivedAmount;
                saleVoucherPayment.ReceivedAmountInHomeCurrency = receivedAmount;
            }
        }
    }
}
