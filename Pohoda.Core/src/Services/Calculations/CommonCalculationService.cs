/*
 * Computes line prices and VAT, optionally across a foreign currency, and the amount still to pay
 * on a document. Price comes from unit price, quantity and discount through the document
 * calculation service. For foreign currency that price is converted to home currency and rounded
 * with the Amount rule, and VAT is calculated on the home amount. The VAT is then converted back
 * and rounded to derive the foreign-currency figures.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Helpers;
using Pohoda.Core.Helpers.RoundingUtils;
using Velsara.Common.Util;

namespace Pohoda.Core.Services.Calculations
{
    /// <summary>
    /// Requires InitializeVatCalculationMethodDeterminingInfo first, since every price calculation
    /// goes through AlredorDocumentCalculationService.
    /// </summary>
    public class CommonCalculationService : CalculationServiceBase, ICommonCalculationService
    {
        /// <summary>
        /// Get calculated values <see cref="PriceAndVatValues"/>
        /// </summary>
        /// <param name="quantity">The quantity</param>
        /// <param name="unitPrice">Unit price</param>
        /// <param name="discount">Discount</param>
        /// <param name="isVatIncluded">Is VAT included</param>
        /// <param name="vatRateItem">Vat item</param>
        /// <param name="exchangeRate">Exchange rate</param>
        /// <param name="exchangeRateQuantity">Exchange rate quantity</param>
        public CommonOperationResult<PriceAndVatValues> CalculatePriceAndVat(
            decimal? quantity,
            decimal? unitPrice,
            decimal discount,
            bool isVatIncluded,
            VatRateItem vatRateItem,
            decimal? exchangeRate = null,
            int? exchangeRateQuantity = null)
        {
            // A missing unit price or quantity counts as zero, so the price calculation always
            // receives values.
            unitPrice ??= default;
            quantity ??= default;

            // Foreign-currency handling needs both rate and quantity; one without the other is
            // treated as home currency.
            var isForeignCurrency = exchangeRate.HasValue && exchangeRateQuantity.HasValue;

            var priceResult = AlredorDocumentCalculationService.CalculatePriceFromUnitPriceAndQuantity(unitPrice.Value,
                quantity.Value, discount);

            if (!priceResult.IsOk)
            {
                // Failures return the message together with an empty value object, so callers
                // still receive a non-null value.
                return CommonOperationResult.ErrorWithValue(priceResult.Message, new PriceAndVatValues());
            }

            var priceInForeignCurrency = priceResult.Value;
            // Without foreign currency this stays the unrounded price, and VAT is calculated on it
            // directly.
            var priceToUseForVatCalculation = priceInForeignCurrency;

            if (isForeignCurrency)
            {
                var priceInHomeCurrency =
                    ForeignCurrencyConverter.ConvertAmountToHomeCurrency(priceInForeignCurrency, exchangeRate.Value,
                        exchangeRateQuantity.Value);

                priceToUseForVatCalculation = RoundingService.Round(priceInHomeCurrency, DefaultRoundingInfo.Amount);
            }

            var taxBaseAndVatResult = AlredorDocumentCalculationService.CalculateTaxBaseAndVatFromPrice(
                priceToUseForVatCalculation,
                vatRateItem, isVatIncluded);

            if (!taxBaseAndVatResult.IsOk)
            {
                return CommonOperationResult.ErrorWithValue(taxBaseAndVatResult.Message, new PriceAndVatValues());
            }

            // The home price is the tax base, so it excludes VAT whether or not the input price
            // included it.
            var calculationResult = new PriceAndVatValues
            {
                PriceInHomeCurrency = taxBaseAndVatResult.Value.TaxBase,
                VatInHomeCurrency = taxBaseAndVatResult.Value.Vat
            };

            if (!isForeignCurrency)
            {
                calculationResult.PriceInForeignCurrency = calculationResult.PriceInHomeCurrency;
                calculationResult.VatInForeignCurrency = calculationResult.VatInHomeCurrency;
            }
            else
            {
                var vatInForeignCurrency = ForeignCurrencyConverter.ConvertAmountToForeignCurrency(
                    calculationResult.VatInHomeCurrency, exchangeRate.Value, exchangeRateQuantity.Value);

                calculationResult.VatInForeignCurrency =
                    RoundingService.Round(vatInForeignCurrency, DefaultRoundingInfo.Amount);

                // With VAT included, the foreign price is the gross minus the converted VAT; for
                // example, 121.00 gross with 21.00 foreign VAT gives 100.00. Otherwise the
                // computed price already excludes VAT.
                if (isVatIncluded)
                {
                    calculationResult.PriceInForeignCurrency =
                        priceInForeignCurrency - calculationResult.VatInForeignCurrency;
                }
                else
                {
                    calculationResult.PriceInForeignCurrency = priceInForeignCurrency;
                }
            }

            return CommonOperationResult.OkWithValue(calculationResult);
        }

        /// <summary>
        /// Calculates the amount to be paid
        /// </summary>
        public decimal CalculateAmountToPay(decimal totalAmount, decimal paidAmountInLiquidations,
            decimal paidAmountInAdvanceInvoiceDeduction)
        {
            // Paid amounts net of advance-invoice deductions are what gets compared with the
            // total.
            var liquidationAmount = paidAmountInLiquidations - paidAmountInAdvanceInvoiceDeduction;

            // Overpayment clamps to zero rather than going negative: total 100, paid 150 and
            // deduction 20 give 130 settled, so 0 is returned; paid 60 with no deduction returns
            // 40.
            if (liquidationAmount > totalAmount && totalAmount >= decimal.Zero)
            {
                return decimal.Zero;
            }

            // This is the mirror rule for negative totals: total -100 with -150 settled returns 0
            // instead of 50.
            if (liquidationAmount < totalAmount && totalAmount < decimal.Zero)
            {
                return decimal.Zero;
            }

            return totalAmount - liquidationAmount;
        }

        /// <summary>
        /// Get amount in home currency
        /// </summary>
        public decimal GetAmountInHomeCurrency(decimal priceInForeignCurrency, decimal? exchangeRate = null,
            int? exchangeRateQuantity = null)
        {
            // Without both rate and quantity the price is taken as home currency, as in
            // CalculatePriceAndVat.
            var priceInHomeCurrency = exchangeRate.HasValue && exchangeRateQuantity.HasValue
                ? ForeignCurrencyConverter.ConvertAmountToHomeCurrency(priceInForeignCurrency, exchangeRate.Value,
                    exchangeRateQuantity.Value)
                : priceInForeignCurrency;

            // Rounding with the Amount rule applies even when no conversion took place.
            return RoundingService.Round(priceInHomeCurrency, DefaultRoundingInfo.Amount);
        }
    }
}
