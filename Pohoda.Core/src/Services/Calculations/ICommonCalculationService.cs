using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Helpers.RoundingUtils;
using Velsara.Common.Util;
using System;

namespace Pohoda.Core.Services.Calculations
{
    public interface ICommonCalculationService : ICalculationService
    {
        /// <summary>
        /// Calculates priceWithoutVat, vat and priceWithVat labele in pohoda. Also decides required vat calculation method.
        /// </summary>
        /// <param name="quantity">Count of documentItemPositions</param>
        /// <param name="unitPrice">Unit price in foreign currency if isForeignCurrencyActive is true</param>
        /// <param name="discount">Discount percentage</param>
        /// <param name="isVatIncluded">Boolean flag - is vat included</param>
        /// <param name="vatRateItem">Item from vatRates listbox</param>
        CommonOperationResult<PriceAndVatValues> CalculatePriceAndVat(decimal? quantity, decimal? unitPrice,
            decimal discount, bool isVatIncluded, VatRateItem vatRateItem, decimal? exchangeRate = null, int? exchangeRateQuantity = null);

        /// <summary>
        /// Recalculates foreign currency price in foreign currency to price in home currency using given exchange rate and quantitiy if exists.
        /// Localy used to keep homeCurrencyPrice in DocumentItem accordingly.
        /// </summary>
        /// <param name="priceInForeignCurrency">Price in forein currency</param>
        /// <param name="exchangeRate">Current exchange rate</param>
        /// <param name="exchangeRateQuantity">Quantity of exchange rate. If null then treat exchange rate as 1.</param>
        /// <returns>Price in home currency</returns>
        decimal GetAmountInHomeCurrency(decimal priceInForeignCurrency, decimal? exchangeRate = null, int? exchangeRateQuantity = null);

        /// <summary>
        /// Amount still to pay after liquidations and advance invoice deductions, e.g. 1000 − 300 −
        /// 200 = 500.
        /// </summary>
        decimal CalculateAmountToPay(decimal totalAmount, decimal paidAmountInLiquidations, decimal paidAmountInAdvanceInvoiceDeduction);
    }
}
