/*
 * Recalculates a single document item's prices in place so that they include VAT and any
 * surcharge, and returns how far the recalculated gross amount differs from the total the item
 * carried before. A negative discount percentage is treated as a surcharge on the unit price. A
 * price without VAT gets the item's tax rate added, and the total is rebuilt as quantity times
 * unit price, rounded to two decimals. Last, every item type other than Positive has its amounts
 * forced negative. The caller therefore gets the discount value back, while the item itself is
 * mutated.
 */
using System;
using System.Linq;
using Velsara.eKasa.DataModels;
using Velsara.eKasa.DataModels.Enums;

namespace Velsara.eKasa.Services.FiskalPro
{
    internal class FiskalProCalculationService : CalculationServiceBase
    {
        public decimal RecalculateEkasaDocumentItemAndGetDiscountValue(EkasaDocumentItem ekasaDocumentItem)
        {
            // Captured before any change, since the discount value is measured against the total
            // the item arrived with.
            decimal originalTotalPriceWithVat = ekasaDocumentItem.TotalPriceWithVat;
            // Example: UnitPrice 10 and DiscountPercentage -20 give 10 + 20/100*10 = 12. A
            // positive percentage leaves the unit price unchanged here.
            if (ekasaDocumentItem.DiscountPercentage < 0)
            {
                // unitPrice is already with VAT, re-calculate only unit price
                ekasaDocumentItem.UnitPrice = CalculateUnitPriceForNegativeDiscount(ekasaDocumentItem.UnitPrice, ekasaDocumentItem.DiscountPercentage);
            }

            if (ekasaDocumentItem.IsPriceWithVat)
            {
                // price is with VAT, there is no need to re-calculate anything, but price might be from something else - calculate at least total price 
                if (ekasaDocumentItem.DiscountPercentage != 0)
                {
                    // With a zero discount the incoming total is kept as is. This happens even if
                    // it does not equal quantity times unit price.
                    ekasaDocumentItem.TotalPriceWithVat = CalculateTotalPriceWithVat(ekasaDocumentItem.UnitPrice, ekasaDocumentItem.Quantity);
                }
            }
            else
            {
                // price is without VAT, re-calculate both unit price and total price 
                ekasaDocumentItem.UnitPrice = CalculateUnitPriceForPriceWithoutVat(ekasaDocumentItem.UnitPrice, ekasaDocumentItem.TaxRateValue);
                // Example: net unit price 10 at tax rate 20 becomes 12, and quantity 3 gives a
                // total of 36.00.
                ekasaDocumentItem.TotalPriceWithVat = CalculateTotalPriceWithVat(ekasaDocumentItem.UnitPrice, ekasaDocumentItem.Quantity);
            }

            // Uses the unrounded product, so sub-cent rounding shows up in the result. Example:
            // unit 12, quantity 3, original total 30 gives 6. It runs before the sign change, so
            // the value is based on the amounts before they are made negative.
            decimal discountValue = CalculateDiscountValue(ekasaDocumentItem.UnitPrice, ekasaDocumentItem.Quantity, originalTotalPriceWithVat);

            SetAmountsToNegativeForNonPositiveDocumentItem(ekasaDocumentItem);

            return discountValue;
        }

        private decimal CalculateUnitPriceForNegativeDiscount(decimal unitPrice, decimal discountPercentage)
        {
            return unitPrice + (Math.Abs(discountPercentage) / 100 * unitPrice);
        }

        private decimal CalculateUnitPriceForPriceWithoutVat(decimal unitPrice, decimal taxRateValue)
        {
            return unitPrice + (taxRateValue / 100 * unitPrice);
        }

        private decimal CalculateTotalPriceWithVat(decimal unitPrice, decimal quantity)
        {
            return Math.Round(quantity * unitPrice, 2, MidpointRounding.AwayFromZero);
        }

        private decimal CalculateDiscountValue(decimal unitPrice, decimal quantity, decimal originalTotalPriceWithVat)
        {
            return quantity * unitPrice - originalTotalPriceWithVat;
        }

        private void SetAmountsToNegativeForNonPositiveDocumentItem(EkasaDocumentItem ekasaDocumentItem)
        {
            // Applies to every item type except Positive.
            if (ekasaDocumentItem.EkasaDocumentItemType != EkasaDocumentItemTypeEnum.Positive)
            {
                // When both quantity and unit price are already negative, only the total is
                // made negative.
                if (ekasaDocumentItem.Quantity < 0 && ekasaDocumentItem.UnitPrice < 0)
                {
                    // amounts were already negative, only the total may need conversion
                    ekasaDocumentItem.TotalPriceWithVat = GetAlwaysNegativeValue(ekasaDocumentItem.TotalPriceWithVat);
                    return;
                }

                // Each amount is made negative on its own. Example: quantity -2 and unit price 5
                // become -2, -5 and a negative total.
                ekasaDocumentItem.Quantity = GetAlwaysNegativeValue(ekasaDocumentItem.Quantity);
                ekasaDocumentItem.UnitPrice = GetAlwaysNegativeValue(ekasaDocumentItem.UnitPrice);
                ekasaDocumentItem.TotalPriceWithVat = GetAlwaysNegativeValue(ekasaDocumentItem.TotalPriceWithVat);
            }
        }

        private decimal GetAlwaysNegativeValue(decimal value)
        {
            // Zero stays zero, and negative inputs keep their magnitude.
            return -1m * Math.Abs(value);
        }
    }
}
