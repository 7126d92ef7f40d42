/*
 * Computes and writes the price and VAT of one document item, and prepares the items of a whole
 * document, for any document type whose items derive from DocumentItem. Each price calculation
 * goes through a lazily resolved common calculation service. That service takes the quantity, the
 * unit price (the foreign one when the item supports foreign currency), the discount, the VAT
 * flag, the VAT rate and an optional exchange rate; the result is either written to the item or
 * compared with it. Foreign-currency unit prices are turned into home ones by a per-document-type
 * service picked through the resolver. Subclasses fix the document and item types, say which items
 * are liquidation items and may set extra item properties during default setup.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Helpers.RoundingUtils;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.Calculations.ForeignCurrency;
using Pohoda.Core.Services.Calculations.Recapitulation;
using Pohoda.Core.Services.Calculations.Rounding;
using Velsara.Common.Util;
using System;

namespace Pohoda.Core.Services.Calculations.DocumentItems
{
    public abstract class DocumentItemCalculationServiceBase<TDocument, TDocumentItem>
        : CalculationServiceBase, IDocumentItemCalculationService<TDocument, TDocumentItem>
        where TDocument : Document<TDocumentItem>
        where TDocumentItem : DocumentItem, new()
    {
        /// <summary>
        /// Cached on first use by the properties below, so each instance resolves its services only
        /// once.
        /// </summary>
        private IForeignCurrencyDocumentItemCalculationService foreignCurrencyDocumentItemCalculationService;
        private ForeignCurrencyDocumentItemCalculationServiceResolver foreignCurrencyDocumentItemCalculationServiceResolver;
        private ICommonCalculationService commonCalculationService;

        /// <summary>
        /// Resolved on first read from the resolver's map by the exact type TDocument; a document
        /// type missing from that map makes this getter throw KeyNotFoundException.
        /// </summary>
        public IForeignCurrencyDocumentItemCalculationService ForeignCurrencyDocumentItemCalculationService
            => foreignCurrencyDocumentItemCalculationService 
                ?? (foreignCurrencyDocumentItemCalculationService = ForeignCurrencyDocumentItemCalculationServiceResolver.GetDocumentForeignCalculationServiceTypeByEntityTypeByDocumentType(typeof(TDocument)));

        public ForeignCurrencyDocumentItemCalculationServiceResolver ForeignCurrencyDocumentItemCalculationServiceResolver
            => foreignCurrencyDocumentItemCalculationServiceResolver
                ?? (foreignCurrencyDocumentItemCalculationServiceResolver = Mvx.IoCProvider.Resolve<ForeignCurrencyDocumentItemCalculationServiceResolver>());

        protected ICommonCalculationService CommonCalculationService
        {
            get
            {
                if (commonCalculationService == null)
                {
                    commonCalculationService = Mvx.IoCProvider.Resolve<ICommonCalculationService>();
                    // The inherited VatCalculationMethodDeterminingInfo is passed in only once, on
                    // first access, so this getter never passes later changes to that info to the
                    // cached service.
                    commonCalculationService.InitializeVatCalculationMethodDeterminingInfo(VatCalculationMethodDeterminingInfo);
                }

                return commonCalculationService;
            }
        }

        /// <summary>
        /// Calculate price and vat from unit price and quantity, then set price and vat to document item.
        /// </summary>
        public CommonOperationResult CalculateAndSetDocumentItemPriceAndVat(
            TDocumentItem documentItem, 
            VatRateItem vatRateItem,
            decimal? exchangeRate = null,
            int? exchangeRateQuantity = null)
        {
            // On a failed calculation the item is left untouched and the error result is returned
            // as it is.
            var calculatedPriceResult = CalculateDocumentItemPriceAndVat(
                documentItem, 
                vatRateItem,
                exchangeRate,
                exchangeRateQuantity);
            if (!calculatedPriceResult.IsOk)
            {
                return calculatedPriceResult;
            }

            // VAT counts as settable unless the item supports user-edited VAT and the user has
            // edited it.
            var canSetVat = !(documentItem is IVatModifiedByUserSupport
                && ((IVatModifiedByUserSupport) documentItem).IsVatModifiedByUser);

            // Foreign currency needs a rate, a quantity and a rate other than 1; for example, rate
            // 1 with quantity 100 counts as home currency.
            var isForeignCurrency = exchangeRate.HasValue && exchangeRate.Value != 1m && exchangeRateQuantity.HasValue;

            documentItem.Price = calculatedPriceResult.Value.PriceInHomeCurrency;

            // In foreign currency the home VAT is overwritten even for user-edited VAT, while the
            // foreign VAT below stays as the user set it.
            if (canSetVat || isForeignCurrency)
            {
                documentItem.PriceVAT = calculatedPriceResult.Value.VatInHomeCurrency;
            }

            var foreignCurrencyDocumentItem = documentItem as IForeignCurrencyDocumentItem;

            if (foreignCurrencyDocumentItem != null)
            {
                foreignCurrencyDocumentItem.PriceInForeignCurrency = calculatedPriceResult.Value.PriceInForeignCurrency;
                if (canSetVat)
                {
                    foreignCurrencyDocumentItem.PriceVatInForeignCurrency = calculatedPriceResult.Value.VatInForeignCurrency;
                }
            }

            return CommonOperationResult.Ok(null);
        }

        /// <summary>
        /// Calculate price and vat from unit price and quantity. Then return it.
        /// </summary>
        public CommonOperationResult<PriceAndVatValues> CalculateDocumentItemPriceAndVat(
            TDocumentItem documentItem, 
            VatRateItem vatRateItem,
            decimal? exchangeRate = null,
            int? exchangeRateQuantity = null)
        {
            // Items supporting foreign currency always feed their foreign unit price here, even
            // when no exchange rate is passed.
            var itemUnitPriceOrUnitPriceInForeignCurrency =
                documentItem is IForeignCurrencyDocumentItem foreignCurrencyDocumentItem
                    ? foreignCurrencyDocumentItem.UnitPriceInForeignCurrency
                    : documentItem.UnitPrice;

            var calculatedPriceResult = CommonCalculationService.CalculatePriceAndVat(
                documentItem.Quantity,
                itemUnitPriceOrUnitPriceInForeignCurrency,
                documentItem.DiscountPercentage,
                documentItem.PayVAT,
                vatRateItem,
                exchangeRate,
                exchangeRateQuantity);

            if (!calculatedPriceResult.IsOk)
            {
                // The failure is logged before returning, and the error result still carries the
                // calculator's value.
                LogProvider.ErrorLog.LogError(
                    LoggedError.Create(
                        $"Cannot compute price for document item. Item type: {documentItem.GetType().Name}, Reason: {calculatedPriceResult.Message}",
                        $"{GetType().Name}.CalculateAndSetDocumentItemPriceAndVat"));

                return CommonOperationResult.ErrorWithValue(calculatedPriceResult.Message, calculatedPriceResult.Value);
            }

            // Reverse charge keeps the price but zeroes VAT in both currencies on the returned
            // values object.
            if (documentItem.ReverseCharge)
            {
                calculatedPriceResult.Value.VatInHomeCurrency = 0m;
                calculatedPriceResult.Value.VatInForeignCurrency = 0m;
            }

            return CommonOperationResult.OkWithValue(calculatedPriceResult.Value);
        }

        /// <summary>
        /// Calculate vat in home currency from vat in foreign currency.
        /// </summary>
        public CommonOperationResult CalculateAndSetDocumentItemPriceVatInHomeCurrency(
            TDocumentItem documentItem, 
            VatRateItem vatRateItem,
            decimal? exchangeRate = null,
            int? exchangeRateQuantity = null)
        {
            // Items without foreign currency support are left alone and reported as a success.
            if (!(documentItem is IForeignCurrencyDocumentItem foreignCurrencyDocumentItem))
            {
                return CommonOperationResult.Ok(null);
            }

            // The home VAT is converted from the foreign VAT with no check of IsVatModifiedByUser.
            var priceVatInHomeCurrency = CommonCalculationService.GetAmountInHomeCurrency(
                foreignCurrencyDocumentItem.PriceVatInForeignCurrency,
                exchangeRate,
                exchangeRateQuantity);

            foreignCurrencyDocumentItem.PriceVAT = priceVatInHomeCurrency;
            return CommonOperationResult.Ok(null);
        }

        public void CalculateAndSetDocumentItemUnitPrice(TDocumentItem documentItem, decimal? itemTemplateUnitPrice,
            decimal? sellingPriceRoundingPrecision)
        {
            documentItem.UnitPrice = CalculateUnitPrice(itemTemplateUnitPrice, sellingPriceRoundingPrecision);
        }

        private decimal CalculateUnitPrice(decimal? unitPrice, decimal? sellingPriceRoundingPrecision)
        {
            // A null or zero template price gives 0 without any rounding.
            if (unitPrice == null || unitPrice == 0m)
            {
                return 0m;
            }

            // The precision falls back first to the session's basic selling price rounding, then
            // to the default unit price precision.
            if (sellingPriceRoundingPrecision == null)
            {
                sellingPriceRoundingPrecision = App.Session.BasicSellingPrice?.Rounding ?? DefaultRoundingInfo.UnitPrice.Precision;
            }

            var sellingPriceRoundingInfo = new RoundingInfo(Velsara.Calculations.Rounding.Enums.RoundingMethod.Mathematical, sellingPriceRoundingPrecision.Value);

            // Rounded twice: first by the default unit price rounding, then mathematically to the
            // selling price precision.
            var unitPriceRounded = RoundingService.Round(unitPrice.Value, DefaultRoundingInfo.UnitPrice);

            return RoundingService.Round(unitPriceRounded, sellingPriceRoundingInfo);
        }

        /// <summary>
        /// Check if price in priceAndVatValues object and price currently set to document item matches.
        /// </summary>
        public bool AreDocumentItemPricesComputedCorrectly(TDocumentItem documentItem, PriceAndVatValues priceAndVatValues)
        {
            // Mirrors the write rules, so VAT is compared only when it is settable. The home VAT
            // is therefore not compared for user-edited VAT, even though the set method also
            // writes it in foreign currency. All comparisons are exact decimal equality, so any
            // difference returns false.
            bool canSetVat = !(documentItem is IVatModifiedByUserSupport
                && ((IVatModifiedByUserSupport) documentItem).IsVatModifiedByUser);

            if (documentItem.Price != priceAndVatValues.PriceInHomeCurrency)
            {
                return false;
            }

            if (canSetVat && documentItem.PriceVAT != priceAndVatValues.VatInHomeCurrency)
            {
                return false;
            }

            var foreignCurrencyDocumentItem = documentItem as IForeignCurrencyDocumentItem;

            // Items without foreign currency support are judged on home amounts only.
            if (foreignCurrencyDocumentItem == null)
            {
                return true;
            }

            if (foreignCurrencyDocumentItem.PriceInForeignCurrency != priceAndVatValues.PriceInForeignCurrency)
            {
                return false;
            }

            if (canSetVat && foreignCurrencyDocumentItem.PriceVatInForeignCurrency != priceAndVatValues.VatInForeignCurrency)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Recalculate calculation properties in olready existing document item.
        /// </summary>
        public void RecalculateDocumentItem(TDocument document, TDocumentItem documentItem)
        {
            // The VAT rate item is looked up by matching VatSort to the item's RateVAT; with no
            // match, Find yields null and that is passed on.
            var vatRateItem = App.Session.VatRateItems.Find(x => x.VatSort == documentItem.RateVAT);

            decimal? exchangeRate = null;
            int? exchangeRateQuantity = null;

            // Exchange rates are used only when both the document and the item support foreign
            // currency. In that case the item's home unit price is first recomputed from its
            // foreign unit price at the document's current rate, before price and VAT are
            // recalculated.
            if (document is IForeignCurrencyDocument foreignCurrencyDocument)
            {
                if (documentItem is IForeignCurrencyDocumentItem foreignCurrencyDocumentItem)
                {
                    exchangeRate = foreignCurrencyDocument.ExchangeRate;
                    exchangeRateQuantity = foreignCurrencyDocument.ExchangeRateQuantity;
                    ForeignCurrencyDocumentItemCalculationService.RecalculateAndSetDocumentItemUnitPrice(
                        foreignCurrencyDocument, foreignCurrencyDocumentItem, DefaultRoundingInfo.UnitPrice);
                }
            }

            // The operation result is discarded; on failure the item's prices stay as they were.
            CalculateAndSetDocumentItemPriceAndVat(documentItem, vatRateItem, exchangeRate, exchangeRateQuantity);
        }

        /// <summary>
        /// The getters choose which amounts are summed; for example, price 100 and VAT 21 give
        /// TaxBase 100, VAT 21 and TotalAmount 121. The item is cast to TDocumentItem for
        /// IsLiquidation, so an item of another type throws InvalidCastException.
        /// </summary>
        public SumOfAmounts GetSumOfAmountsFromDocumentItem(
            IDocumentItem item,
            Func<IDocumentItem, decimal> priceGetter,
            Func<IDocumentItem, decimal> vatGetter)
        {
            decimal price = priceGetter(item);
            decimal vat = vatGetter(item);

            var sumOfAmounts = new SumOfAmounts
            {
                TaxBase = price,
                RateVAT = item.RateVAT,
                VAT = vat,
                TotalAmount = price + vat,
                IsLiquidation = IsLiquidation((TDocumentItem)item),
                IsWithVat = item.PayVAT
            };

            return sumOfAmounts;
        }

        public void SetDefaultSettingsForDocumentItem(TDocument document)
        {
            foreach (var documentItem in document.Items)
            {
                // Every item loses its MasterGuid link and then gets the subclass's extra
                // settings.
                documentItem.MasterGuid = Guid.Empty;
                SetAdditionalDocumentItemProperties(documentItem);
                // For a company that is not a VAT payer, each item ends with rate 0, PayVAT false
                // and ReverseCharge false.
                if (App.Session.Company.PayerType != PayerTypeEnum.VatPayer)
                {
                    if (documentItem.RateVAT > 0 || documentItem.PayVAT || documentItem.ReverseCharge)
                    {
                        documentItem.RateVAT = 0;
                        documentItem.PayVAT = false;
                        documentItem.ReverseCharge = false;
                    }
                }
            }
        }

        /// <summary>
        /// Tells whether an item counts as a liquidation item in the sum built by
        /// GetSumOfAmountsFromDocumentItem.
        /// </summary>
        protected abstract bool IsLiquidation(TDocumentItem item);

        /// <summary>
        /// Hook called per item by SetDefaultSettingsForDocumentItem before the VAT reset; the
        /// default does nothing.
        /// </summary>
        protected virtual void SetAdditionalDocumentItemProperties(TDocumentItem documentItem)
        {
        }

        /// <summary>
        /// Writes all the given amounts unconditionally, unlike
        /// CalculateAndSetDocumentItemPriceAndVat, which keeps user-edited VAT.
        /// </summary>
        public void SetDocumentItemPrices(TDocumentItem documentItem, PriceAndVatValues priceAndVatValues)
        {
            documentItem.PriceVAT = priceAndVatValues.VatInHomeCurrency;
            documentItem.Price = priceAndVatValues.PriceInHomeCurrency;
            if (documentItem is IForeignCurrencyDocumentItem foreignCurrencyDocumentItem)
            {
                foreignCurrencyDocumentItem.PriceVatInForeignCurrency = priceAndVatValues.VatInForeignCurrency;
                foreignCurrencyDocumentItem.PriceInForeignCurrency = priceAndVatValues.PriceInForeignCurrency;
            }
        }
    }
}
