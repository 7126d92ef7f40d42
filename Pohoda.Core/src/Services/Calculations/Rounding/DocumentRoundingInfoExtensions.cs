/*
 * Converts the app's DocumentRoundingInfo into the StwDocumentRoundingInfo shape, building each
 * target rounding from one source rounding's method and precision. Document becomes the
 * home-currency total rounding and ForeignCurrencyDocument becomes the foreign-currency total
 * rounding. The source's rounding types and IsVatCalculatedFromRounding are not read.
 */
using Velsara.Calculations.Rounding.DataModels;
using Velsara.Calculations.Rounding.Enums;

namespace Pohoda.Core.Services.Calculations.Rounding
{
    /// <summary>
    /// Every method value goes through GetAlredorRoundingMethod and every precision is copied as
    /// is. For example, a precision of 0.01 on Amount becomes 0.01 on both AmountRoundingInfo and
    /// VatSumRoundingInfo. No precision is checked or changed here.
    /// </summary>
    public static class DocumentRoundingInfoExtensions
    {
        /// <summary>
        /// VatSumRoundingInfo takes Amount's method and precision, not Vat's.
        /// </summary>
        public static StwDocumentRoundingInfo ToAlredorDocumentRoundingInfo(this DocumentRoundingInfo roundingInfo) =>
            new()
            {
                AmountRoundingInfo = new(GetAlredorRoundingMethod(roundingInfo.Amount.Method),
                    roundingInfo.Amount.Precision),
                DiscountPercentageRoundingInfo = new(GetAlredorRoundingMethod(roundingInfo.DiscountPercentage.Method),
                    roundingInfo.DiscountPercentage.Precision),
                DocumentTotalAmountInHomeCurrencyRoundingInfo = new(GetAlredorRoundingMethod(roundingInfo.Document.Method),
                    roundingInfo.Document.Precision),
                DocumentTotalAmountInForeignCurrencyRoundingInfo =
                    new(GetAlredorRoundingMethod(roundingInfo.ForeignCurrencyDocument.Method),
                        roundingInfo.ForeignCurrencyDocument.Precision),
                QuantityRoundingInfo = new(GetAlredorRoundingMethod(roundingInfo.Quantity.Method),
                    roundingInfo.Quantity.Precision),
                UnitPriceRoundingInfo = new(GetAlredorRoundingMethod(roundingInfo.UnitPrice.Method),
                    roundingInfo.UnitPrice.Precision),
                VatRoundingInfo = new(GetAlredorRoundingMethod(roundingInfo.Vat.Method), roundingInfo.Vat.Precision),
                VatSumRoundingInfo = new(GetAlredorRoundingMethod(roundingInfo.Amount.Method), roundingInfo.Amount.Precision)
            };

        /// <summary>
        /// Maps each method to itself; unknown values pass through unchanged.
        /// </summary>
        private static RoundingMethod GetAlredorRoundingMethod(RoundingMethod roundingMethod) =>
            roundingMethod switch
            {
                RoundingMethod.Mathematical => RoundingMethod.Mathematical,
                RoundingMethod.Up => RoundingMethod.Up,
                RoundingMethod.Down => RoundingMethod.Down,
                RoundingMethod.NoRounding => RoundingMethod.NoRounding,
                RoundingMethod.RoundingTo5Cent => RoundingMethod.RoundingTo5Cent,
                _ => roundingMethod,
            };
    }
}
