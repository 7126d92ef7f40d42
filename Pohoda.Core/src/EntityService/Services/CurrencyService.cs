/*
 * Orders the currency list for display. The default currency always comes first, and the rest are
 * ranked using the rates in the latest exchange rate set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Repository.Repositories;
using Velsara.Common.Extensions;

namespace Pohoda.Core.EntityService.Services
{
    public class CurrencyService : EntityServiceBase<Currency, CurrencyRepository>
    {
        public async Task<List<Currency>> GetOrderedCurrencyList()
        {
            // Fetched once so the fallback ordering and the joined ordering both compare against
            // the same code.
            var defaultCurrencyCode = SharedStrings.DefaultCurrencyCode;
            var currencyList = await GetAllEntitiesAsync();

            var actualExchangeRateSet = await Mvx.IoCProvider.Resolve<ExchangeRateSetService>().GetLatestExchangeRateSetAsync();

            // With no exchange rate set, or a set with no items, the list is ordered by code only.
            if (actualExchangeRateSet is null)
            {
                return OrderCurrencyListByCode(defaultCurrencyCode, currencyList);
            }

            var currencyExchangeRateItems =
                await Mvx.IoCProvider.Resolve<CurrencyExchangeRateItemService>()
                         .GetCurrencyExchangeRateItemListByExchangeRateSetGuidAsync(actualExchangeRateSet.Guid);

            if (!currencyExchangeRateItems.Any())
            {
                return OrderCurrencyListByCode(defaultCurrencyCode, currencyList);
            }

            // GroupJoin keeps every currency and pairs it with the first matching item's rate, or
            // null. With no default among them, currencies A (symbol, no rate), B (no symbol,
            // rate) and C (symbol, rate) end up as C, A, B.
            return currencyList
                .GroupJoin(currencyExchangeRateItems,
                    currencyItem => currencyItem.Guid,
                    exchangeRateItem => exchangeRateItem.CurrencyGuid,
                    (currencyItem, newExchangeRateItem) => (currencyItem, ExchangeRate: newExchangeRateItem.FirstOrDefault()?.ExchangeRate))
                .OrderByDescending(e => e.currencyItem.Code == defaultCurrencyCode)
                .ThenByDescending(c => !c.currencyItem.Symbol.IsNullOrWhiteSpace())
                .ThenByDescending(e => e.ExchangeRate.HasValue)
                .ThenBy(c => c.currencyItem.Code, StringComparer.CurrentCultureIgnoreCase)
                .Select(c => c.currencyItem)
                .ToList();
        }

        /// <summary>
        /// Returns null when currencyList is null.
        /// </summary>
        private static List<Currency> OrderCurrencyListByCode(string defaultCurrencyCode, List<Currency> currencyList) =>
            currencyList?
                .OrderByDescending(x => x.Code == defaultCurrencyCode)
                .ThenBy(x => x.Code)
                .ToList();
    }
}
