/*
 * Rewrites one receipt item in place to suit the FiscalPro printer and returns the discount to
 * print with it. A negative discount percentage is folded into the unit price as a surcharge, and
 * prices entered without VAT have VAT added. Items that are not positive sales then have their
 * signs forced negative. The discount is the recalculated quantity times unit price minus the
 * item's incoming total.
 */
using System;
using Velsara.eKasa.DataModels;
using Velsara.eKasa.DataModels.Enums;

namespace Velsara.eKasa.Services.FiscalPro
{
    internal class FiscalProCalculationService : CalculationServiceBase
    {
        public decimal RecalculateEkasaDocumentItemAndGetDiscountValue(EkasaDocumentItem ekasaDocumentItem,
            bool isDiscountAllowedInCancellationDocument)
        {
            // The total is captured before any change, so the discount measures the gap against
            // what the caller sent.
            var originalTotalPriceWithVat = ekasaDocumentItem.TotalPriceWithVat;
            var discountValue = 0m;

            // A cancellation line (negative quantity) with a positive discount skips the
            // recalculation and returns a discount of 0 when such discounts are not allowed, but
            // its signs are still normalized below.
            if (!(ekasaDocumentItem.Quantity < 0 && ekasaDocumentItem.DiscountPercentage > 0 &&
                  !isDiscountAllowedInCancellationDocument))
            {
                // Example: a unit price of 10.00 with -20 % becomes 12.00.
                if (ekasaDocumentItem.DiscountPercentage < 0)
                {
                    ekasaDocumentItem.UnitPrice = CalculateUnitPriceForNegativeDiscount(ekasaDocumentItem.UnitPrice,
                        ekasaDocumentItem.DiscountPercentage);
                }

                // Only the unit price gains VAT here; TotalPriceWithVat is left as it was.
                if (!ekasaDocumentItem.IsPriceWithVat)
                {
                    ekasaDocumentItem.UnitPrice = CalculateUnitPriceForPriceWithoutVat(ekasaDocumentItem.UnitPrice,
                        ekasaDocumentItem.TaxRateValue);
                }
                else if (ekasaDocumentItem.DiscountPercentage != 0)
                {
                    // Example: quantity 2 at 12.00 gives a total of 24.00 against an original
                    // 20.00, so the discount is 4.00; with a 10 % discount, 2 × 10.00 against
                    // 18.00 resets the total to 20.00 and the discount is 2.00.
                    ekasaDocumentItem.TotalPriceWithVat = CalculateTotalPriceWithVat(ekasaDocumentItem.UnitPrice,
                        ekasaDocumentItem.Quantity);
                }

                discountValue = CalculateDiscountValue(ekasaDocumentItem.UnitPrice, ekasaDocumentItem.Quantity,
                    originalTotalPriceWithVat);
            }

            SetAmountsToNegativeForNonPositiveDocumentItem(ekasaDocumentItem);

            return discountValue;
        }

        private decimal CalculateUnitPriceForNegativeDiscount(decimal unitPrice, decimal discountPercentage)
        {
            // Example: 10.00 with -20 gives 10.00 + 20 / 100 × 10.00 = 12.00; only the magnitude
            // of the percentage is used.
            return unitPrice + Math.Abs(discountPercentage) / 100 * unitPrice;
        }

        private decimal CalculateUnitPriceForPriceWithoutVat(decimal unitPrice, decimal taxRateValue)
        {
            // Example: 10.00 at a rate of 20 gives 12.00.
            return unitPrice + taxRateValue / 100 * unitPrice;
        }

        private decimal CalculateTotalPriceWithVat(decimal unitPrice, decimal quantity)
        {
            return Math.Round(quantity * unitPrice, 2, MidpointRounding.AwayFromZero);
        }

        private decimal CalculateDiscountValue(decimal unitPrice, decimal quantity,
            decimal originalTotalPriceWithVat)
        {
            return quantity * unitPrice - originalTotalPriceWithVat;
        }

        /// <summary>
        /// Every non-positive item ends with quantity, unit price and total all negative; when
        /// quantity and price are both already negative, only the total is changed.
        /// </summary>
        private void SetAmountsToNegativeForNonPositiveDocumentItem(EkasaDocumentItem ekasaDocumentItem)
        {
            if (ekasaDocumentItem.EkasaDocumentItemType != EkasaDocumentItemTypeEnum.Positive)
            {
                if (!(ekasaDocumentItem.Quantity < 0 && ekasaDocumentItem.UnitPrice < 0))
                {
                    ekasaDocumentItem.Quantity = GetAlwaysNegativeValue(ekasaDocumentItem.Quantity);
                    ekasaDocumentItem.UnitPrice = GetAlwaysNegativeValue(ekasaDocumentItem.UnitPrice);
                }
                ekasaDocumentItem.TotalPriceWithVat =
                    GetAlwaysNegativeValue(ekasaDocumentItem.TotalPriceWithVat);
            }
        }

        /// <summary>
        /// Zero stays zero; any other value comes back negative whatever its sign.
        /// </summary>
        private decimal GetAlwaysNegativeValue(decimal value)
        {
            return -1 * Math.Abs(value);
        }

    }
}
