/*
 * Turns a document's items into the sale amounts reported to the Eet service and writes them onto
 * the target object. Items are summed into a separate SaleAmountsCalculationResult, one item at a
 * time. Each item type decides which totals it feeds and whether its price is taken with or
 * without VAT. The result is then copied onto the target, and the partial amounts are passed
 * through ZeroToNull. The three public steps must run in that order, because copying overwrites
 * every amount.
 */
using Velsara.Common.Extensions;
using Velsara.Eet.Constants;
using Velsara.Eet.Exceptions;
using Velsara.Eet.Models;
using Velsara.Eet.Models.Interfaces;
using System;
using System.Collections.Generic;

namespace Velsara.Eet.Calculations
{
    /// <summary>
    /// Calculates Eet sale amounts based on documents. (i.e. Vat, totalVat, priceWithVat, priceWithoutVat)
    /// </summary>
    [Velsara.DependencyInjection.StwDi.Transient]
    public class DocumentEetCalculationService
    {
        /// <summary>
        /// Calculates Eet sale amounts based on documents and set these amounts to the document.
        /// </summary>
        /// <param name="document"></param>
        public void CalculateAndSetEetAmounts(IAlredorEetDocument document)
        {
            // Reads the items and rounding amount from the document itself and writes the computed
            // amounts back onto that same document.
            CalculateAndSetEetAmounts(
                document,
                document.Items,
                document.RoundingAmount);
        }

        /// <summary>
        /// Calculates Eet sale amounts based on documents and set these amounts to the document.
        /// </summary>
        /// <param name="saleAmounts"></param>
        /// <param name="documentItems"></param>
        /// <param name="documentRoundingAmount"></param>
        public void CalculateAndSetEetAmounts(
            IEetSaleAmounts saleAmounts,
            IEnumerable<IAlredorEetDocumentItem> documentItems,
            decimal documentRoundingAmount)
        {
            // Everything is summed into a separate result object first, so if any item throws, the
            // target object keeps its previous amounts.
            var calculationResult = CalculateEetAmounts(documentItems, documentRoundingAmount);
            // Overwrites all fourteen amounts on the target, including any value the caller set
            // earlier.
            SetCalculationResultToEetSaleAmounts(calculationResult, saleAmounts);
            // This must run after the copy, or the copy would overwrite the converted values;
            // SaleTotalAmount is left unchanged by it.
            ConvertZeroEetPartialAmountsToNull(saleAmounts);
        }

        /// <summary>
        /// Sums every item into the result according to its AlredorEetItemType, then adds the
        /// document rounding to the sale total. Any item with an unsupported type or a disallowed
        /// VAT rate aborts the whole calculation.
        /// </summary>
        private SaleAmountsCalculationResult CalculateEetAmounts(IEnumerable<IAlredorEetDocumentItem> documentItems, decimal documentRoundingAmount)
        {
            var calculationResult = new SaleAmountsCalculationResult();

            // Each item only adds to running sums, so the order of the items does not change the
            // totals.
            foreach (var item in documentItems)
            {
                switch (item.AlredorEetItemType)
                {
                    // Items with no special Eet type count at their VAT rate unless they are
                    // reverse charge; see CalculateEetAmountsOfNotSetEetItemType.
                    case AlredorEetItemType.NotSet:
                        CalculateEetAmountsOfNotSetEetItemType(calculationResult, item);
                        break;
                    // Coupons feed the VAT-rate totals and one of the two drawing/settlement
                    // totals, chosen by the sign of the price.
                    case AlredorEetItemType.Coupon:
                        CalculateEetAmountsOfCouponEetItemType(calculationResult, item);
                        break;
                    // Used goods must be in the zero VAT rate and count by Price into both the
                    // sale total and their own bucket. For example, Price 500 adds 500 to
                    // SaleTotalAmount and 500 to UsedGoodsSaleWithBasicVatRateTotalAmount.
                    case AlredorEetItemType.UsedGoodsBasicVatRate:
                        EnsureThatItemHasZeroVatRate(item);
                        calculationResult.SaleTotalAmount += item.Price;
                        calculationResult.UsedGoodsSaleWithBasicVatRateTotalAmount += item.Price;
                        break;
                    case AlredorEetItemType.UsedGoodsFirstReducedVatRate:
                        EnsureThatItemHasZeroVatRate(item);
                        calculationResult.SaleTotalAmount += item.Price;
                        calculationResult.UsedGoodsSaleWithFirstReducedVatRateTotalAmount += item.Price;
                        break;
                    case AlredorEetItemType.UsedGoodsSecondReducedVatRate:
                        EnsureThatItemHasZeroVatRate(item);
                        calculationResult.SaleTotalAmount += item.Price;
                        calculationResult.UsedGoodsSaleWithSecondReducedVatRateTotalAmount += item.Price;
                        break;
                    // Exempt items must also be zero-rated and add their Price to the tax-free
                    // total.
                    case AlredorEetItemType.Exempt:
                        EnsureThatItemHasZeroVatRate(item);
                        calculationResult.SaleTotalAmount += item.Price;
                        calculationResult.TaxFreeTaxBaseTotalAmount += item.Price;
                        break;
                    // Unlike the other zero-rated types, travel services count by PriceWithVat
                    // rather than Price.
                    case AlredorEetItemType.TravelService:
                        EnsureThatItemHasZeroVatRate(item);
                        calculationResult.SaleTotalAmount += item.PriceWithVat;
                        calculationResult.TravelServiceTotalAmount += item.PriceWithVat;
                        break;
                    // Any other enum value stops the calculation, so adding a new item type
                    // requires a case here.
                    default:
                        throw new NotImplementedException(
                            $"{nameof(AlredorEetItemType)}.{item.AlredorEetItemType:G} is not implemented.");
                }
            }

            // Rounding amount
            calculationResult.SaleTotalAmount += documentRoundingAmount;
            // Rounding touches only SaleTotalAmount, once per document. For example, items
            // totalling 99.60 with rounding 0.40 give 100.00.
            return calculationResult;
        }

        /// <summary>
        /// Copies the fourteen computed amounts one-to-one onto the target, with no conversion.
        /// </summary>
        public void SetCalculationResultToEetSaleAmounts(
            SaleAmountsCalculationResult calculationResult,
            IEetSaleAmounts saleAmounts)
        {
            saleAmounts.SaleTotalAmount = calculationResult.SaleTotalAmount;
            saleAmounts.BasicVatRateTotalTaxBase = calculationResult.BasicVatRateTotalTaxBase;
            saleAmounts.BasicVatRateTotalVat = calculationResult.BasicVatRateTotalVat;
            saleAmounts.FirstReducedVatRateTotalTaxBase = calculationResult.FirstReducedVatRateTotalTaxBase;
            saleAmounts.FirstReducedVatRateTotalVat = calculationResult.FirstReducedVatRateTotalVat;
            saleAmounts.SecondReducedVatRateTotalTaxBase = calculationResult.SecondReducedVatRateTotalTaxBase;
            saleAmounts.SecondReducedVatRateTotalVat = calculationResult.SecondReducedVatRateTotalVat;
            saleAmounts.IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount =
                calculationResult.IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount;
            saleAmounts.SubsequentDrawingOrSettlementPaymentsTotalAmount =
                calculationResult.SubsequentDrawingOrSettlementPaymentsTotalAmount;
            saleAmounts.UsedGoodsSaleWithBasicVatRateTotalAmount =
                calculationResult.UsedGoodsSaleWithBasicVatRateTotalAmount;
            saleAmounts.UsedGoodsSaleWithFirstReducedVatRateTotalAmount =
                calculationResult.UsedGoodsSaleWithFirstReducedVatRateTotalAmount;
            saleAmounts.UsedGoodsSaleWithSecondReducedVatRateTotalAmount =
                calculationResult.UsedGoodsSaleWithSecondReducedVatRateTotalAmount;
            saleAmounts.TaxFreeTaxBaseTotalAmount = calculationResult.TaxFreeTaxBaseTotalAmount;
            saleAmounts.TravelServiceTotalAmount = calculationResult.TravelServiceTotalAmount;
        }

        /// <summary>
        /// Reassigns each of the thirteen partial amounts through ZeroToNull. SaleTotalAmount is
        /// not among them and keeps its value.
        /// </summary>
        public void ConvertZeroEetPartialAmountsToNull(IEetPartialSaleAmounts saleAmounts)
        {
            saleAmounts.BasicVatRateTotalTaxBase = saleAmounts.BasicVatRateTotalTaxBase.ZeroToNull();
            saleAmounts.BasicVatRateTotalVat = saleAmounts.BasicVatRateTotalVat.ZeroToNull();
            saleAmounts.FirstReducedVatRateTotalTaxBase = saleAmounts.FirstReducedVatRateTotalTaxBase.ZeroToNull();
            saleAmounts.FirstReducedVatRateTotalVat = saleAmounts.FirstReducedVatRateTotalVat.ZeroToNull();
            saleAmounts.SecondReducedVatRateTotalTaxBase = saleAmounts.SecondReducedVatRateTotalTaxBase.ZeroToNull();
            saleAmounts.SecondReducedVatRateTotalVat = saleAmounts.SecondReducedVatRateTotalVat.ZeroToNull();
            saleAmounts.IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount =
                saleAmounts.IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount.ZeroToNull();
            saleAmounts.SubsequentDrawingOrSettlementPaymentsTotalAmount =
                saleAmounts.SubsequentDrawingOrSettlementPaymentsTotalAmount.ZeroToNull();
            saleAmounts.UsedGoodsSaleWithBasicVatRateTotalAmount =
                saleAmounts.UsedGoodsSaleWithBasicVatRateTotalAmount.ZeroToNull();
            saleAmounts.UsedGoodsSaleWithFirstReducedVatRateTotalAmount =
                saleAmounts.UsedGoodsSaleWithFirstReducedVatRateTotalAmount.ZeroToNull();
            saleAmounts.UsedGoodsSaleWithSecondReducedVatRateTotalAmount =
                saleAmounts.UsedGoodsSaleWithSecondReducedVatRateTotalAmount.ZeroToNull();
            saleAmounts.TaxFreeTaxBaseTotalAmount = saleAmounts.TaxFreeTaxBaseTotalAmount.ZeroToNull();
            saleAmounts.TravelServiceTotalAmount = saleAmounts.TravelServiceTotalAmount.ZeroToNull();
        }

        /// <summary>
        /// Adds Price to the tax base and Vat to the VAT of the matching rate. Any other rate, such
        /// as ZeroVatRate, changes nothing here. For example, a basic-rate item with Price 100 and
        /// Vat 21 adds 100 and 21 to the basic totals.
        /// </summary>
        private void CalculateEetAmountsOfVatRateDependentEetItemType(
            SaleAmountsCalculationResult calculationResult,
            IAlredorEetDocumentItem item)
        {
            if (item.AlredorVatRateType == AlredorVatRateType.BasicVatRate)
            {
                calculationResult.BasicVatRateTotalTaxBase += item.Price;
                calculationResult.BasicVatRateTotalVat += item.Vat;
            }
            else if (item.AlredorVatRateType == AlredorVatRateType.FirstReducedVatRate)
            {
                calculationResult.FirstReducedVatRateTotalTaxBase += item.Price;
                calculationResult.FirstReducedVatRateTotalVat += item.Vat;
            }
            else if (item.AlredorVatRateType == AlredorVatRateType.SecondReducedVatRate)
            {
                calculationResult.SecondReducedVatRateTotalTaxBase += item.Price;
                calculationResult.SecondReducedVatRateTotalVat += item.Vat;
            }
        }

        /// <summary>
        /// For an ordinary item, the sale total grows by PriceWithVat and the rate totals by Price
        /// and Vat.
        /// </summary>
        private void CalculateEetAmountsOfNotSetEetItemType(
            SaleAmountsCalculationResult calculationResult,
            IAlredorEetDocumentItem item)
        {
            // A reverse-charge item skips the VAT-rate totals entirely. Its Price goes to the sale
            // total and the tax-free total.
            if (!item.ReverseCharge)
            {
                calculationResult.SaleTotalAmount += item.PriceWithVat;
                CalculateEetAmountsOfVatRateDependentEetItemType(calculationResult, item);
            }
            else
            {
                calculationResult.SaleTotalAmount += item.Price;
                calculationResult.TaxFreeTaxBaseTotalAmount += item.Price;
            }
        }

        /// <summary>
        /// The coupon's signed Price and Vat reach the VAT-rate totals before its PriceWithVat is
        /// split by sign.
        /// </summary>
        private void CalculateEetAmountsOfCouponEetItemType(
            SaleAmountsCalculationResult calculationResult,
            IAlredorEetDocumentItem item)
        {
            CalculateEetAmountsOfVatRateDependentEetItemType(calculationResult, item);

            // For SaleTotalAmount we have to calculate absolute value because value can be negative but we would like to have the positive SaleTotalAmount
            // but "IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount" or "SubsequentDrawingOrSettlementPaymentsTotalAmount" depends on sign.
            calculationResult.SaleTotalAmount += item.PriceWithVat;
            // A price of zero takes this branch, so it adds nothing to either drawing total. For
            // example, 250 adds 250 to the sale total and 250 to the intended drawing total.
            if (item.PriceWithVat >= 0)
            {
                calculationResult.IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount += item.PriceWithVat;
            }
            else
            {
                // For a negative price such as -80, the absolute value 80 is what goes into the
                // subsequent drawing total.
                var itemPriceWithVatAbs = Math.Abs(item.PriceWithVat);
                calculationResult.SaleTotalAmount += itemPriceWithVatAbs;
                calculationResult.SubsequentDrawingOrSettlementPaymentsTotalAmount += itemPriceWithVatAbs;
            }
        }

        /// <summary>
        /// Throws EetCalculationException for any rate other than ZeroVatRate; callers rely on this
        /// to reject misconfigured zero-rate item types.
        /// </summary>
        private void EnsureThatItemHasZeroVatRate(IAlredorEetDocumentItem item)
        {
            if (item.AlredorVatRateType != AlredorVatRateType.ZeroVatRate)
            {
                throw new EetCalculationException(
                    $"Item with {nameof(AlredorEetItemType)} = {item.AlredorEetItemType:G} has to be in zero vat rate.");
            }
        }
    }
}
