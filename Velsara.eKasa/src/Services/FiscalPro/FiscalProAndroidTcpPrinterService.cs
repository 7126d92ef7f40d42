/*
 * Adapts the FiscalPro TCP printer flow for one device variant by fixing the payment-type names
 * and VAT-rate indices instead of reading them from the FRINFO reply. It also reports that
 * discounts are not allowed on cancellation documents. After sending the document's own payments,
 * it sends an extra "returned" payment when the customer paid more than the items cost. The
 * surplus is worked out before any payment is sent and is then sent as a negative amount.
 */
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Velsara.eKasa.DataModels;
using Velsara.eKasa.DataModels.Enums;
using Velsara.eKasa.PrintCommands.FiscalPro.Infos;
using Velsara.eKasa.PrintCommands.FiscalPro.Payments;
using Velsara.eKasa.Resources;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Velsara.eKasa.Services.FiscalPro
{
    internal class FiscalProAndroidTcpPrinterService : FiscalProTcpPrinterServiceBase
    {
        #region Protected and Private methods

        /// <summary>
        /// Tells the base class to keep discounts off cancellation documents for this device.
        /// </summary>
        protected override bool IsDiscountAllowedInCancellationDocument => false;

        /// <summary>
        /// The frinfo argument is ignored, and each FiscalPro payment index always maps to the same
        /// localized name.
        /// </summary>
        protected override void SetPaymentTypes(FRINFO frinfo)
        {
            PaymentTypesName = new Dictionary<int, string>()
            {
                {(int) FiscalProPaymentTypes.Cash, Strings.Cash},
                {(int) FiscalProPaymentTypes.PaymentCard, Strings.PaymentCards},
                {(int) FiscalProPaymentTypes.Voucher, Strings.Voucher},
                {(int) FiscalProPaymentTypes.Other, Strings.Other},
                {(int) FiscalProPaymentTypes.Returned, Strings.Returned}
            };
        }

        /// <summary>
        /// Maps each eKasa VAT rate value to the printer's rate index, again ignoring frinfo; a
        /// rate outside these three has no entry.
        /// </summary>
        protected override void SetVatRates(FRINFO frinfo)
        {
            VatRates = new Dictionary<decimal, int>()
            {
                {(decimal) EkasaVatRate.Basic, (int) FiscalProVatRates.BASIC},
                {(decimal) EkasaVatRate.Low, (int) FiscalProVatRates.LOW},
                {(decimal) EkasaVatRate.None, (int) FiscalProVatRates.TAXIS0}
            };
        }

        protected override async Task SendDocumentPayments(NetworkStream networkStream, EkasaDocument ekasaDocument)
        {
            // The surplus is computed first, but the change payment is sent only after every real
            // payment.
            var result = CheckIfIsReturnedPriceOk(ekasaDocument);

            foreach (var ekasaDocumentPayment in ekasaDocument.EkasaDocumentPayments)
            {
                await SendDocumentPayment(networkStream, ekasaDocumentPayment);
            }

            // A result that is not OK here carries the overpaid amount as its value; it is never
            // an actual failure.
            if (!result.IsOk)
            {
                // The four commands add one "Returned" payment at index 1, mark it as an
                // overpayment and send the surplus negated; e.g. a surplus of 0.50 is sent as
                // -0.50.
                await SendCommand(networkStream,
                    new FPAYR() {PaymentName = Strings.Returned}, true);
                await SendCommand(networkStream,
                    new FPAYI() {PaymentIndex = 1}, true);
                await SendCommand(networkStream,
                    new FPAYB() {IsOverPayment = true}, true);
                await SendCommand(networkStream,
                    new FPAYA() {PaymentReceivedAmount = -result.Value}, true);
            }
        }

        /// <summary>
        /// Returns an error result holding the surplus only when payments minus rounding exceed the
        /// item total; an empty payment or item list, an exact payment or an underpayment all give
        /// Ok with no value.
        /// </summary>
        private CommonOperationResult<decimal> CheckIfIsReturnedPriceOk(EkasaDocument ekasaDocument)
        {
            if (ekasaDocument.EkasaDocumentPayments.IsNullOrEmpty() ||
                ekasaDocument.EkasaDocumentItems.IsNullOrEmpty())
            {
                return CommonOperationResult.Ok<decimal>(null);
            }

            var paidPrice = ekasaDocument.EkasaDocumentPayments.Sum(x => x.ReceivedAmountInHomeCurrency);
            var fiveCentRounding = ekasaDocument.EkasaDocumentPayments.Sum(x => x.FiveCentRounding);
            var documentItemsPrice = ekasaDocument.EkasaDocumentItems.Sum(x => x.TotalPriceWithVat);
            // For example, payments of 10.00 with a rounding sum of 0.00 against items totalling
            // 9.50 give 0.50; payments of 9.50 give 0 and count as Ok.
            var remains = paidPrice - fiveCentRounding - documentItemsPrice;

            if (remains > 0)
            {
                // The empty message only serves to carry the surplus value back to
                // SendDocumentPayments.
                return CommonOperationResult.ErrorWithValue(string.Empty, remains);
            }

            return CommonOperationResult.Ok<decimal>(null);
        }

        #endregion
    }
}
