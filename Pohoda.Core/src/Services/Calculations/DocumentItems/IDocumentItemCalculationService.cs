using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Helpers.RoundingUtils;
using Pohoda.Core.Services.Calculations.Recapitulation;
using Velsara.Common.Util;
using System;

namespace Pohoda.Core.Services.Calculations.DocumentItems
{
    /// <summary>
    /// Item price and VAT calculations for one document type.
    /// </summary>
    public interface IDocumentItemCalculationService<TDocument, TDocumentItem> : ICalculationService
        where TDocument : Document<TDocumentItem>
        where TDocumentItem : DocumentItem, new()
    {
        /// <summary>
        /// Service for calculation of document item based on foreign currency
        /// </summary>
        IForeignCurrencyDocumentItemCalculationService ForeignCurrencyDocumentItemCalculationService { get; }
        
        /// <summary>
        /// Used to check whether a documentItems properties has not been changed or edited incorrectly
        /// </summary>
        /// <param name="documentItem">IDocumentItem object</param>
        /// <param name="priceAndVatValues">Calculated prices based on sent documentItem</param>
        /// <returns>Boolean whether prices are correctly computed</returns>
        bool AreDocumentItemPricesComputedCorrectly(TDocumentItem documentItem, PriceAndVatValues priceAndVatValues);
        
        /// <summary>
        /// Used to set DocumentItem prices
        /// First it calculates values which are wanted to set by calling CalculateDocumentItemPriceAndVat method.
        /// Then it sets the DocumentItem prices if the calculation doesn't fail.
        /// </summary>
        /// <param name="documentItem">Instance of TDocumentItem</param>
        /// <param name="vatRateItem">Vat Rate which is used for calculation</param>
        /// <param name="exchangeRateQuantity">Current exchange rate quantity</param>
        /// <param name="exchangeRate">Current exchange rate</param>
        /// <returns>Operation result, either fail or success</returns>
        CommonOperationResult CalculateAndSetDocumentItemPriceAndVat(TDocumentItem documentItem, VatRateItem vatRateItem,
            decimal? exchangeRate = null, int? exchangeRateQuantity = null);

        /// <summary>
        /// Sets the item unit price from the template price, rounded to the selling price precision
        /// when one is given.
        /// </summary>
        void CalculateAndSetDocumentItemUnitPrice(TDocumentItem documentItem, decimal? itemTemplateUnitPrice,
            decimal? sellingPriceRoundingPrecision);

        /// <summary>
        /// Only calculates values; CalculateAndSetDocumentItemPriceAndVat also writes them to the
        /// item.
        /// </summary>
        CommonOperationResult<PriceAndVatValues> CalculateDocumentItemPriceAndVat(TDocumentItem documentItem, VatRateItem vatRateItem,
            decimal? exchangeRate = null, int? exchangeRateQuantity = null);

        /// <summary>
        /// Recalculates the home currency price and VAT from the exchange rate and its quantity.
        /// </summary>
        CommonOperationResult CalculateAndSetDocumentItemPriceVatInHomeCurrency(TDocumentItem documentItem, VatRateItem vatRateItem,
            decimal? exchangeRate = null, int? exchangeRateQuantity = null);

        /// <summary>
        /// Calculates sum of amounts of the document item respecting vat rate, 0% calculation method and HomeOrForeignCurrency
        /// </summary>
        /// <param name="item">item for which the sum of vat and prices are calculated</param>
        /// <param name="priceGetter">function giving sum of FC, HC and base of item</param>
        /// <param name="vatGetter">function giving sum of FC, HC and base vat of item</param>
        /// <returns>item object containing sum of amounts</returns>
        SumOfAmounts GetSumOfAmountsFromDocumentItem(IDocumentItem item, Func<IDocumentItem, decimal> priceGetter,Func<IDocumentItem, decimal> vatGetter);


        /// <summary>
        /// Performs recalculation of documentItem based on some changed property (such as discount)
        /// </summary>
        /// <param name="document">An instance of the Document - containing documentItem</param>
        /// <param name="documentItem">An intance of the DocumentItem</param>
        void RecalculateDocumentItem(TDocument document, TDocumentItem documentItem);

        /// <summary>
        /// Sets a collection of defaults for a document item based on a document settings.
        /// For example: sets the foreign currency calculation type for a document item
        /// </summary>
        /// <param name="document">A document instance, containing documentItems</param>
        void SetDefaultSettingsForDocumentItem(TDocument document);
        
        /// <summary>
        /// Sets filds in documentItem based on parameters
        /// </summary>
        /// <param name="documentItem">Instance of a documentItem for initialization</param>
        /// <param name="priceAndVatValues">Calculated assumed values of documentItem</param>
        void SetDocumentItemPrices(TDocumentItem documentItem, PriceAndVatValues priceAndVatValues);
    }
}
