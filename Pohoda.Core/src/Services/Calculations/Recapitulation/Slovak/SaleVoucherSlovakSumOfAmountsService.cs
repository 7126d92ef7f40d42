/*
 * Slovak recapitulation for sale vouchers, which changes how much of the total document rounding
 * touches. With 5-cent mathematical rounding, only the cash-paid share of the total is rounded,
 * found by subtracting the non-cash payments. A chain of checks on the payment list decides
 * whether to round nothing, the whole total or just the cash share. Per-rate VAT always uses the
 * plain base aggregation rather than the Slovak base-then-VAT recalculation. Cash is recognized by
 * looking up each payment's type in the session's payment types.
 */
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services.Calculations.Rounding;
using Velsara.Calculations.Rounding.Enums;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.Calculations.Recapitulation.Slovak;

public class SaleVoucherSlovakSumOfAmountsService : SlovakSumOfAmountsServiceBase<SaleVoucher, SaleVoucherItem>
{
    /// <summary>
    /// Sale vouchers add no liquidation items; sumOfAmountsList is left as passed in.
    /// </summary>
    protected override void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo,
        List<SumOfAmounts> sumOfAmountsList)
    {
        return;
    }

    /// <summary>
    /// Bypasses the Slovak override, so VAT is never recomputed from a rounded base for sale
    /// vouchers, whatever the rounding type or currency.
    /// </summary>
    protected override SumOfAmounts GetSumOfAmountsForVatRatesByAppLocale(List<VatRateItem> vatRateItems, SumOfAmounts[] itemsForRateVat,
        DocumentRoundingInfo documentRoundingInfo, bool isCalculatingInForeignCurrency, int rateVat)
    {
        return GetSumOfAmountsForVatRates(itemsForRateVat, documentRoundingInfo, rateVat);
    }

    /// <summary>
    /// Chooses the share of the unrounded total that the Slovak base's CalculateRoundedPrice will
    /// round; the remainder is added back unrounded.
    /// </summary>
    protected override decimal GetDocumentAmountToRound(SaleVoucher saleVoucher, decimal documentTotalAmountWithoutRounding, DocumentCalculationReason calculationReason)
    {
        // RoundingDocument is cast to the nullable enum, so any value other than Math5Cent,
        // including null, falls through to the base.
        var isMath5CentRounding = (SupportedDocumentRoundingTypeEnum?)saleVoucher.RoundingDocument == SupportedDocumentRoundingTypeEnum.Math5Cent;

        // Other rounding types round the whole total, which is the base's default.
        return isMath5CentRounding
            ? GetAmountToRoundForMath5CentRounding(saleVoucher, documentTotalAmountWithoutRounding, calculationReason)
            : base.GetDocumentAmountToRound(saleVoucher, documentTotalAmountWithoutRounding, calculationReason);
    }
    
    /// <summary>
    /// Yields 0 (nothing rounded), the whole total, or the total minus non-cash payments, depending
    /// on the payment list and the calculation reason.
    /// </summary>
    private decimal GetAmountToRoundForMath5CentRounding(SaleVoucher saleVoucher, decimal documentTotalAmountWithoutRounding, DocumentCalculationReason calculationReason)
    {
        // Returning 0 makes CalculateRoundedPrice add the entire total back unrounded.
        if (!CanApplyMath5CentRounding(saleVoucher, documentTotalAmountWithoutRounding, calculationReason)) {
            return 0;
        }

        // Reached with no payments, or with one payment outside a payments change; since CanApply
        // already excluded a single non-cash payment, the whole total is rounded.
        if (ShouldIgnoreCurrentPaymentsForMath5CentRounding(saleVoucher, calculationReason)) {
            return documentTotalAmountWithoutRounding;
        }

        // Each payment whose type is not cash counts as non-cash, including payments whose type
        // GUID matches no session payment type.
        var nonCashPayments = saleVoucher.SaleVoucherPayments.Where(p => !IsCashPayment(p)).ToList();
        var totalAmountOfNonCashPayments = nonCashPayments.Sum(p => p.ReceivedAmountInHomeCurrency);

        // Example: total 10.03 with a 6.00 card payment gives 4.03 to round; the 6.00 stays exact.
        var amountOfCashPaymentToBeRounded = documentTotalAmountWithoutRounding - totalAmountOfNonCashPayments;

        return amountOfCashPaymentToBeRounded;
    }
    
    /// <summary>
    /// True when IsNullOrEmpty reports no payments, or when there is exactly one payment and the
    /// reason is not PaymentsChanged (&amp;&amp; binds before ||).
    /// </summary>
    private bool ShouldIgnoreCurrentPaymentsForMath5CentRounding(SaleVoucher saleVoucher, DocumentCalculationReason calculationReason)
    {
        return saleVoucher.SaleVoucherPayments.IsNullOrEmpty() || saleVoucher.SaleVoucherPayments.Count == 1 && calculationReason != DocumentCalculationReason.PaymentsChanged;
    }

    /// <summary>
    /// Gatekeeper for Math5Cent rounding; the checks run in order and the first match wins.
    /// </summary>
    private bool CanApplyMath5CentRounding(SaleVoucher saleVoucher, decimal documentTotalAmountWithoutRounding, DocumentCalculationReason calculationReason)
    {
        // A null voucher makes the whole expression null, which ?? maps to true, the same as
        // having no payments.
        if (saleVoucher?.SaleVoucherPayments.IsNullOrEmpty() ?? true) {
            return true;
        }

        // Ak nie je žiadna platba v hotovosti
        if (HasNoCashPayment(saleVoucher)) {
            return false;
        }

        // Ak je jedna platba v hotovosti ktorá nebola doplnená na celú sumu (platbu bude následovať druhá platba)
        if (HasOnlyOneIncompleteCashPayment(saleVoucher, documentTotalAmountWithoutRounding, calculationReason)) {
            return false;
        }

        // Ak je prvá platba v hotovosti a všetky ostatné sú neplatby v hotovosti
        if (HasFirstCashPaymentAndAllOtherNonCashPayments(saleVoucher)) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// True when no payment resolves to the cash payment type.
    /// </summary>
    private bool HasNoCashPayment(SaleVoucher saleVoucher) => !saleVoucher.SaleVoucherPayments.Any(IsCashPayment);

    /// <summary>
    /// Only applies while payments are being edited, so a partial cash payment can still be
    /// followed by another payment.
    /// </summary>
    private bool HasOnlyOneIncompleteCashPayment(SaleVoucher saleVoucher, decimal documentTotalAmountWithoutRounding, DocumentCalculationReason calculationReason)
    {
        // Outside a payments change a single payment is treated as final, so this check never
        // blocks rounding then.
        if (calculationReason != DocumentCalculationReason.PaymentsChanged) {
            return false;
        }

        if (saleVoucher.SaleVoucherPayments.Count != 1) {
            return false;
        }
            
        var singleSaleVoucherPayment = saleVoucher.SaleVoucherPayments.Single();
            
        var isCashPayment = IsCashPayment(singleSaleVoucherPayment);
        // Strictly less than the total: a cash payment equal to or above it counts as complete,
        // and rounding proceeds.
        var isPaymentNotFullyCompleted = singleSaleVoucherPayment.ReceivedAmountInHomeCurrency < documentTotalAmountWithoutRounding;

        return isCashPayment && isPaymentNotFullyCompleted;
    }

    /// <summary>
    /// Matches a leading cash payment followed only by non-cash payments; for example cash then
    /// card blocks rounding, while card then cash does not.
    /// </summary>
    private bool HasFirstCashPaymentAndAllOtherNonCashPayments(SaleVoucher saleVoucher)
    {
        // With zero or one payment this pattern cannot apply; single payments are handled by the
        // earlier checks.
        if (saleVoucher.SaleVoucherPayments.Count <= 1) {
            return false;
        }
            
        return IsCashPayment(saleVoucher.SaleVoucherPayments.First()) && saleVoucher.SaleVoucherPayments.Skip(1).All(p => !IsCashPayment(p));
    }

    /// <summary>
    /// Resolves the payment's type through the session list, then tests its general code.
    /// </summary>
    private bool IsCashPayment(SaleVoucherPayment saleVoucherPayment)
    {
        var paymentType = GetPaymentTypeByGuid(saleVoucherPayment.PaymentTypeGuid);
        return IsCashPaymentType(paymentType);
    }

    /// <summary>
    /// A missing payment type, that is null, yields false, so unknown types count as non-cash.
    /// </summary>
    private bool IsCashPaymentType(PaymentType paymentType) => paymentType?.GeneralPaymentTypeCode == "cash";

    /// <summary>
    /// Linear search of App.Session.PaymentTypes; the first type with an equal Guid wins, or null
    /// if none matches.
    /// </summary>
    private PaymentType GetPaymentTypeByGuid(global::System.Guid? paymentTypeGuid) =>
        App.Session.PaymentTypes.FirstOrDefault(pt => pt.Guid == paymentTypeGuid);
}
