/*
 * Looks up the exchange-rate items of one exchange-rate set: either all of them, or the single
 * item for a given currency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Repository.Repositories
{
    public class CurrencyExchangeRateItemRepository : EntityRepositoryBase<CurrencyExchangeRateItem>
    {
        public List<CurrencyExchangeRateItem> GetCurrencyExchangeRateItemListByExchangeRateSetGuid(Guid exchangeRateSetGuid)
        {
            return GetQuery().Where(x => x.ExchangeRateSetGuid == exchangeRateSetGuid).ToList();
        }

        public CurrencyExchangeRateItem GetCurrencyExchangeRateItemByExchangeRateSetGuidAndCurrencyGuid(Guid exchangeRateSetGuid, Guid currencyGuid)
        {
            // FirstOrDefault gives null when the set has no item for that currency, and the first
            // match when several exist.
            return GetQuery().FirstOrDefault(x => x.ExchangeRateSetGuid == exchangeRateSetGuid && x.CurrencyGuid == currencyGuid);
        }
    }
}
