/*
 * Provides read queries for the currency exchange rate items of an exchange rate set. Each query
 * passes its repository call through ExecuteAsync together with the caller's cancellation token.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Repository.Repositories;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Services
{

    public class CurrencyExchangeRateItemService : EntityServiceBase<CurrencyExchangeRateItem, CurrencyExchangeRateItemRepository>
    {
        /// <summary>
        /// Returns the items of one exchange rate set. CurrencyService uses this list to find which
        /// currencies have a rate.
        /// </summary>
        public Task<List<CurrencyExchangeRateItem>> GetCurrencyExchangeRateItemListByExchangeRateSetGuidAsync(Guid exchangeRateSetGuid, CancellationToken token = default)
        {
            return ExecuteAsync(() => Repository.GetCurrencyExchangeRateItemListByExchangeRateSetGuid(exchangeRateSetGuid), token);
        }

        public Task<CurrencyExchangeRateItem> GetCurrencyExchangeRateItemByExchangeRateSetGuidAndCurrencyGuidAsync(Guid exchangeRateSetGuid, Guid currencyGuid, CancellationToken token = default)
        {
            return ExecuteAsync(() => Repository.GetCurrencyExchangeRateItemByExchangeRateSetGuidAndCurrencyGuid(exchangeRateSetGuid, currencyGuid), token);
        }
    }
}
