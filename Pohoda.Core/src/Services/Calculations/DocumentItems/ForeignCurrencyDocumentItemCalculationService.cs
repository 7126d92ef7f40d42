/*
 * Works out an item's unit price in the document's currency from an item template price and an
 * optional selling price, and derives the item's home-currency unit price from its foreign one.
 * The template price is rounded, taken to home currency by the selling price's rate, then taken to
 * the document's currency by the document's rate, with rounding after each step. The setter
 * methods store the foreign unit price first and then convert it back to home currency. Subclasses
 * can change which selling price supplies the rounding through GetBasicSellingPrice.
 */
using System;
using JetBrains.Annotations;
using Velsara.Common.Util;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Services.Calculations.ForeignCurrency;
using Pohoda.Core.Services.Calculations.Rounding;

namespace Pohoda.Core.Services.Calculations.DocumentItems
{
    public class ForeignCurrencyDocumentItemCalculationService : CalculationServiceBase, IForeignCurrencyDocumentItemCalculationService
    {
        public CommonOperationResult<decimal> CalculateDocumentItemUnitPriceInForeignCurrency(decimal itemTemplateUnitPrice, 
            [CanBeNull]SellingPrice sellingPrice, 
            IForeignCurrencyDocument foreignCurrencyDocument,
            RoundingInfo unitPriceRoundingInfo = null)
        {
            var homeCurrencyGuid = App.Session.HomeCurrency.Guid;

            unitPriceRoundingInfo = unitPriceRoundingInfo ?? DefaultRoundingInfo.UnitPrice;

            var basicSellingPrice = GetBasicSellingPrice(sellingPrice);

            // The basic selling price, when one exists, supplies mathematical rounding with its
            // Rounding value; otherwise the passed or default unit price rounding is used.
            var roundingInfoToUse = basicSellingPrice == null
                ? unitPriceRoundingInfo
                : new RoundingInfo(Velsara.Calculations.Rounding.Enums.RoundingMethod.Mathematical, basicSellingPrice.Rounding);

            var unitPriceRounded = RoundingService.Round(itemTemplateUnitPrice, roundingInfoToUse);

            // A missing selling price means the template price is taken to be in home currency.
            var sellingPriceCurrencyGuid = sellingPrice?.CurrencyGuid ?? homeCurrencyGuid;

            // When both sides use the same currency, no conversion is needed; for example, a home
            // selling price on a home-currency document returns the rounded template price.
            if (foreignCurrencyDocument.CurrencyGuid == sellingPriceCurrencyGuid)
            {
                return CommonOperationResult.OkWithValue(unitPriceRounded);
            }

            // A selling price in home currency, or one without a rate, converts at 1.
            var sellingPriceExchangeRate = sellingPriceCurrencyGuid == homeCurrencyGuid
                ? 1
                : sellingPrice?.ExchangeRate ?? 1;

            var unitPriceInHomeCurrency = ForeignCurrencyConverter.ConvertAmountToHomeCurrency(unitPriceRounded, sellingPriceExchangeRate);

            unitPriceInHomeCurrency = RoundingService.Round(unitPriceInHomeCurrency, unitPriceRoundingInfo);

            // The document rate stays 1 and 1 for a home-currency document or when either rate
            // value is missing, so the home amount is then only rounded again.
            var documentToOtherCurrencyExchangeRate = 1m;
            var documentToOtherCurrencyExchangeRateQuantity = 1m;

            if (foreignCurrencyDocument.CurrencyGuid != homeCurrencyGuid)
            {
                if (foreignCurrencyDocument.ExchangeRate.HasValue && foreignCurrencyDocument.ExchangeRateQuantity.HasValue)
                {
                    documentToOtherCurrencyExchangeRate = foreignCurrencyDocument.ExchangeRate.Value;
                    documentToOtherCurrencyExchangeRateQuantity = foreignCurrencyDocument.ExchangeRateQuantity.Value;
                }
            }

            var unitPriceInCurrencyToUse = ForeignCurrencyConverter.ConvertAmountToForeignCurrency(
                unitPriceInHomeCurrency,
                documentToOtherCurrencyExchangeRate,
                documentToOtherCurrencyExchangeRateQuantity);

            unitPriceInCurrencyToUse = RoundingService.Round(unitPriceInCurrencyToUse, roundingInfoToUse);

            return CommonOperationResult.OkWithValue(unitPriceInCurrencyToUse);
        }

        public CommonOperationResult CalculateAndSetDocumentItemUnitPrice(
            IForeignCurrencyDocumentItem documentItem,
            decimal? itemTemplateUnitPrice,
            [CanBeNull]SellingPrice sellingPrice,
            IForeignCurrencyDocument foreignCurrencyDocument)
        {
            // A null template price is treated as 0.
            var calculatedItemTemplateUnitPriceResult = CalculateDocumentItemUnitPriceInForeignCurrency(
                itemTemplateUnitPrice ?? 0m,
                sellingPrice,
                foreignCurrencyDocument, DefaultRoundingInfo.UnitPrice);

            if (!calculatedItemTemplateUnitPriceResult.IsOk)
            {
                return calculatedItemTemplateUnitPriceResult;
            }

            documentItem.UnitPriceInForeignCurrency = calculatedItemTemplateUnitPriceResult.Value;

            // The home unit price is derived with unit price rounding, as in
            // RecalculateAndSetDocumentItemUnitPrice with its default rounding.
            var priceConvertInfo = new ForeignCurrencyUnitPriceConvertInfo(
                documentItem.UnitPriceInForeignCurrency,
                DefaultRoundingInfo.UnitPrice,
                foreignCurrencyDocument.CurrencyGuid,
                foreignCurrencyDocument.ExchangeRate,
                foreignCurrencyDocument.ExchangeRateQuantity);

            documentItem.UnitPrice = ForeignCurrencyConverter.ConvertUnitPriceToHomeCurrency(priceConvertInfo);

            return CommonOperationResult.Ok(null);
        }

        /// <summary>
        /// Only the home unit price is rewritten, from the item's foreign unit price and the
        /// document's currency and rates. The rounding defaults to the unit price rounding, and the
        /// method always reports success.
        /// </summary>
        public CommonOperationResult RecalculateAndSetDocumentItemUnitPrice(IForeignCurrencyDocument foreignCurrencyDocument, IForeignCurrencyDocumentItem foreignCurrencyDocumentItem, RoundingInfo unitPriceRoundingInfo = null)
        {
            unitPriceRoundingInfo = unitPriceRoundingInfo ?? DefaultRoundingInfo.UnitPrice;

            var priceConvertInfo = new ForeignCurrencyUnitPriceConvertInfo(
                foreignCurrencyDocumentItem.UnitPriceInForeignCurrency,
                unitPriceRoundingInfo,
                foreignCurrencyDocument.CurrencyGuid,
                foreignCurrencyDocument.ExchangeRate,
                foreignCurrencyDocument.ExchangeRateQuantity);

            foreignCurrencyDocumentItem.UnitPrice = ForeignCurrencyConverter.ConvertUnitPriceToHomeCurrency(priceConvertInfo);

            return CommonOperationResult.Ok(null);
        }
        
        /// <summary>
        /// A null selling price falls back to the session's basic selling price; the subclass
        /// returns null so that the plain unit price rounding is used.
        /// </summary>
        protected virtual SellingPrice GetBasicSellingPrice(SellingPrice sellingPrice)
            => sellingPrice ?? App.Session.BasicSellingPrice;
    }
}
