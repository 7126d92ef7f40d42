/*
 * Builds a VAT recapitulation for a document: one SumOfAmounts row per VAT rate, summed and
 * rounded from per-item values, then liquidation rows merged in, then the document rounding
 * difference booked on the zero-rate row. GetSumOfAmounts runs these steps in that order. The
 * order matters because the rounding step reads the totals of the rows already in the list.
 * Subclasses decide how a rate row is built and whether liquidation items count at all. Every
 * rounded sum passes through GetRoundedAmount, which rounds with the rounding service and throws
 * OverflowException outside a fixed range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.Recapitulation
{
    /// <summary>
    /// Serves as both input and output. As input it holds one item's values, and IsLiquidation
    /// sends the item down the liquidation path. As output it holds one rate's totals.
    /// RoundingAmount is set only on the zero-rate row by CalculateRounding.
    /// </summary>
    public class SumOfAmounts
    {
        public decimal TaxBase { get; set; }
        public int RateVAT { get; set; }
        public decimal VAT { get; set; }
        public decimal TotalAmount { get; set; }
        public bool IsLiquidation { get; set; }
        public decimal RoundingAmount { get; set; }
        public bool IsWithVat { get; set; }
    }

    public interface ISumOfAmountsService<TDocument, TDocumentItem>
        where TDocument : Document<TDocumentItem> where TDocumentItem : DocumentItem, new()
    {
        List<SumOfAmounts> GetSumOfAmounts(TDocument document, List<VatRateItem> vatRateItems, SumOfAmounts[] priceAndVatValuesArray,
            DocumentRoundingInfo roundingInfo, bool isCalculatingInForeignCurrency,
            DocumentCalculationReason calculationReason = DocumentCalculationReason.Unspecified);
    }

    public abstract class SumOfAmountsServiceBase<TDocument, TDocumentItem> : ISumOfAmountsService<TDocument, TDocumentItem>
        where TDocument : Document<TDocumentItem> where TDocumentItem : DocumentItem, new()
    {
        private IRoundingService roundingService;
        /// <summary>
        /// Resolved from the MvvmCross IoC container on first access and kept in the field, so
        /// later calls reuse the same service.
        /// </summary>
        protected IRoundingService RoundingService => roundingService ?? (roundingService = Mvx.IoCProvider.Resolve<IRoundingService>());

        public List<SumOfAmounts> GetSumOfAmounts(TDocument document, List<VatRateItem> vatRateItems, SumOfAmounts[] priceAndVatValuesArray,
            DocumentRoundingInfo roundingInfo, bool isCalculatingInForeignCurrency,
            DocumentCalculationReason calculationReason = DocumentCalculationReason.Unspecified)
        {
            var sumOfAmountsList = new List<SumOfAmounts>();
            // Rate rows must come first, because CalculateLiquidationItems merges into a row of
            // the same rate when one exists.
            this.CalculateVatRates(vatRateItems, priceAndVatValuesArray, roundingInfo, isCalculatingInForeignCurrency, sumOfAmountsList);
            this.CalculateLiquidationItemsIfSupported(priceAndVatValuesArray, roundingInfo, sumOfAmountsList);
            // Foreign-currency calculations round the document total with the
            // ForeignCurrencyDocument settings, and all others with the Document settings.
            var documentRounding = isCalculatingInForeignCurrency ? roundingInfo.ForeignCurrencyDocument : roundingInfo.Document;
            this.CalculateRounding(document, sumOfAmountsList, documentRounding, calculationReason);
            return sumOfAmountsList;
        }

        private void CalculateVatRates(List<VatRateItem> vatRateItems, SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo, bool isCalculatingInForeignCurrency, List<SumOfAmounts> sumOfAmountsList)
        {
            // Each distinct non-liquidation rate yields exactly one row, in order of first
            // appearance. Items at rates 21, 12 and 21 give two rows, 21 then 12. An empty array
            // or an all-liquidation array adds no rows.
            foreach (var rateVat in priceAndVatValuesArray.Where(p => !p.IsLiquidation).Select(i => i.RateVAT).Distinct())
            {
                var itemsForRateVat = priceAndVatValuesArray.Where(i => !i.IsLiquidation && i.RateVAT == rateVat).ToArray();
                var vatRateItem = this.GetSumOfAmountsForVatRatesByAppLocale(vatRateItems, itemsForRateVat, documentRoundingInfo, isCalculatingInForeignCurrency, rateVat);
                sumOfAmountsList.Add(vatRateItem);
            }
        }

        private void CalculateRounding(TDocument document, List<SumOfAmounts> sumOfAmountsList, RoundingInfo documentRounding, DocumentCalculationReason calculationReason)
        {
            // The unrounded document total is the plain sum of every row's TotalAmount, including
            // liquidation rows added earlier.
            var amounts = sumOfAmountsList.Select(s => s.TotalAmount).ToArray();
            var documentTotalAmountWithoutRounding = this.GetTotalAmount(amounts);
            // The difference between the rounded and the unrounded total can be positive or
            // negative. For example, if rounding turns 100.37 into 100.00, the difference is
            // -0.37.
            var totalAmountRounding = this.CalculateRoundedPrice(document, documentRounding, documentTotalAmountWithoutRounding, calculationReason) -
                               documentTotalAmountWithoutRounding;

            //if positive or negative rounding amount was used
            if (totalAmountRounding != 0)
            {
                // The difference is added to both RoundingAmount and TotalAmount, so the rows'
                // TotalAmount values still add up to the rounded document total. Find takes the
                // first row with rate 0.
                var zeroVatRateWithRounding = sumOfAmountsList.Find(x => x.RateVAT == 0);
                if (zeroVatRateWithRounding != null)
                {
                    zeroVatRateWithRounding.RoundingAmount += totalAmountRounding;
                    zeroVatRateWithRounding.TotalAmount += totalAmountRounding;
                }
                else
                {
                    // No zero-rate row exists, so a row is added that carries only the rounding,
                    // with zero base and VAT.
                    sumOfAmountsList.Add(new SumOfAmounts {
                        RoundingAmount = totalAmountRounding,
                        TaxBase = decimal.Zero,
                        RateVAT = 0,
                        VAT = decimal.Zero,
                        TotalAmount = totalAmountRounding
                    });
                }
            }
        }

        /// <summary>
        /// Override point for subclasses that need the document or the calculation reason. By
        /// default it just rounds the sum with the chosen document rounding.
        /// </summary>
        protected virtual decimal CalculateRoundedPrice(TDocument document, RoundingInfo documentRounding, decimal documentTotalAmountWithoutRounding, DocumentCalculationReason calculationReason)
        {
            return this.GetRoundedAmount(documentTotalAmountWithoutRounding, documentRounding);
        }

        /// <summary>
        /// Implementations either leave the list unchanged or call CalculateLiquidationItems.
        /// </summary>
        protected abstract void CalculateLiquidationItemsIfSupported(SumOfAmounts[] priceAndVatValuesArray, DocumentRoundingInfo documentRoundingInfo, List<SumOfAmounts> sumOfAmountsList);

        protected void CalculateLiquidationItems(SumOfAmounts[] priceAndVatValuesArray,
            DocumentRoundingInfo documentRoundingInfo, List<SumOfAmounts> sumOfAmountsList)
        {
            foreach (var rateVat in priceAndVatValuesArray.Where(p => p.IsLiquidation).Select(i => i.RateVAT).Distinct())
            {
                var liquidationItems = priceAndVatValuesArray.Where(i => i.IsLiquidation && i.RateVAT == rateVat).ToArray();
                // The tax base is rounded with the Amount settings and the VAT with the Vat
                // settings. The row total is then the two rounded values summed and rounded again
                // with the Vat settings.
                var totalAmountForRateVat = this.GetRoundedTotalAmount(liquidationItems.Select(i => i.TaxBase), documentRoundingInfo.Amount);
                var vatAmountForRateVat = this.GetRoundedTotalAmount(liquidationItems.Select(i => i.VAT), documentRoundingInfo.Vat);
                var totalAmountWithVatForRateVat = this.GetRoundedTotalAmount(new[] { totalAmountForRateVat, vatAmountForRateVat }, documentRoundingInfo.Vat);

                // A rate that already has a row from CalculateVatRates gets the liquidation
                // amounts added to it, so each rate still has a single row.
                var sumOfAmounts = sumOfAmountsList.Find(x => x.RateVAT == rateVat);

                if (sumOfAmounts != null)
                {
                    sumOfAmounts.VAT += vatAmountForRateVat;
                    sumOfAmounts.TaxBase += totalAmountForRateVat;
                    sumOfAmounts.TotalAmount += totalAmountWithVatForRateVat;
                }
                else
                {
                    sumOfAmountsList.Add(new SumOfAmounts
                    {
                        TaxBase = totalAmountForRateVat,
                        RateVAT = rateVat,
                        VAT = vatAmountForRateVat,
                        TotalAmount = totalAmountWithVatForRateVat
                    });
                }
            }
        }

        /// <summary>
        /// Implementations choose, per application locale, how one rate's items become a row.
        /// itemsForRateVat holds only non-liquidation items of that rate.
        /// </summary>
        protected abstract SumOfAmounts GetSumOfAmountsForVatRatesByAppLocale(List<VatRateItem> vatRateItems, SumOfAmounts[] itemsForRateVat, DocumentRoundingInfo documentRoundingInfo,
            bool isCalculatingInForeignCurrency, int rateVat);
        /// <summary>
        /// Rounds each part separately before combining. For example, bases 10.00 and 20.50 sum to
        /// 30.50 before Amount rounding, and the total is the rounded base plus the rounded VAT,
        /// rounded once more with the Vat settings.
        /// </summary>
        protected SumOfAmounts GetSumOfAmountsForVatRates(SumOfAmounts[] itemsForRateVat, DocumentRoundingInfo documentRoundingInfo, int rateVat)
        {
            var totalAmountForRateVat = this.GetRoundedTotalAmount(itemsForRateVat.Select(i => i.TaxBase), documentRoundingInfo.Amount);
            var vatAmountForRateVat = this.GetRoundedTotalAmount(itemsForRateVat.Select(i => i.VAT), documentRoundingInfo.Vat);
            var totalAmountWithVatForRateVat = this.GetRoundedTotalAmount(new[] { totalAmountForRateVat, vatAmountForRateVat }, documentRoundingInfo.Vat);

            return new SumOfAmounts
            {
                TaxBase = totalAmountForRateVat,
                RateVAT = rateVat,
                VAT = vatAmountForRateVat,
                TotalAmount = totalAmountWithVatForRateVat
            };
        }

        /// <summary>
        /// An empty sequence sums to 0, which is then rounded like any other value.
        /// </summary>
        protected decimal GetRoundedTotalAmount(IEnumerable<decimal> amounts, RoundingInfo roundingInfo)
        {
            var totalAmount = this.GetTotalAmount(amounts);
            var roundedTotalAmount = this.GetRoundedAmount(totalAmount, roundingInfo);

            return roundedTotalAmount;
        }

        protected decimal GetRoundedAmount(decimal amount, RoundingInfo roundingInfo)
        {
            amount = this.RoundingService.Round(amount, roundingInfo);

            // The check runs on the value after rounding. Both bounds count as out of range, so a
            // value exactly at either bound also fails.
            if (amount <= -922337203685477.5808m || amount >= 922337203685477.5807m)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(
                    $"Calculated sum is out of its boundaries. Value was: {amount}.",
                    $"{this.GetType().Name}.GetRoundedAmount"
                    ));
                // The error is logged first and then thrown. It is not caught here, so it ends the
                // whole GetSumOfAmounts call.
                throw new OverflowException();
            }
            return amount;
        }

        private decimal GetTotalAmount(IEnumerable<decimal> amounts)
        {
            // Enumerable.Sum over decimals throws OverflowException if the running total leaves
            // the decimal range.
            return amounts.Sum();
        }
    }
}
