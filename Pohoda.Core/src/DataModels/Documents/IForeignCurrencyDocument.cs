/*
 * Describes a document that may be priced in a foreign currency, with foreign totals before and
 * after rounding, the rounding amount, a currency identifier and an optional exchange rate.
 */
using Pohoda.Core.DataModels.Interfaces;
using System;

#nullable enable

namespace Pohoda.Core.DataModels.Documents
{
    public interface IForeignCurrencyDocument : IDocument, IBusinessPartnerDetailsSupport, IDeliveryAddressDetailsSupport
    {
        decimal TotalPriceWithoutRoundingInForeignCurrency { get; set; }

        decimal TotalPriceInForeignCurrency { get; set; }

        decimal? ExchangeRate { get; set; }

        int? ExchangeRateQuantity { get; set; }

        Guid CurrencyGuid { get; set; }

        decimal RoundingAmountInForeignCurrency { get; set; }

        bool IsDocumentInForeignCurrency { get; }

        /// <summary>
        /// Takes the rate and its quantity in one call, and either may be null.
        /// </summary>
        void SetExchangeRateAndExchangeRateQuantity(decimal? exchangeRateToSet, int? exchangeRateQuantityToSet);
    }
}
