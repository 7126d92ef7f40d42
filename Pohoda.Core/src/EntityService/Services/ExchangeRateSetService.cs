/*
 * Reads and writes exchange rate sets together with their currency items. Reads go through the
 * ExchangeRateSet repository, and the by-date lookup also loads the set's items. Writes save the
 * parent sets first. Each set's items are then stamped with the parent Guid and saved through
 * CurrencyExchangeRateItemService.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Repository.Repositories;
using Velsara.Common.Extensions;

namespace Pohoda.Core.EntityService.Services
{
    public class ExchangeRateSetService : EntityServiceBase<ExchangeRateSet, ExchangeRateSetRepository>
    {
        /// <summary>
        /// A null date is passed straight to the repository. CurrencyService calls this without a
        /// date to get the current set.
        /// </summary>
        public Task<ExchangeRateSet> GetLatestExchangeRateSetAsync(DateTime? date = default, CancellationToken token = default)
        {
            return ExecuteAsync(() => Repository.GetLatestExchangeRateSet(date), token);
        }

        public Task<ExchangeRateSet> GetExchangeRateSetByDateAsync(DateTime date, CancellationToken token = default)
        {
            return ExecuteAsync(() => GetExchangeRateSetByDate(date), token);
        }

        private ExchangeRateSet GetExchangeRateSetByDate(DateTime date)
        {
            var exchangeRateSet = Repository.GetExchangeRateSetByDate(date);
            // No set for the date returns null without querying for items.
            if (exchangeRateSet is null)
            {
                return null;
            }
            exchangeRateSet.CurrencyExchangeRateItems = Mvx.IoCProvider.Resolve<CurrencyExchangeRateItemRepository>().GetCurrencyExchangeRateItemListByExchangeRateSetGuid(exchangeRateSet.Guid);

            return exchangeRateSet;
        }

        /// <summary>
        /// The parent is saved before its items, which take its Guid in
        /// InsertOrUpdateExchangeRateSetItems.
        /// </summary>
        public async Task InsertExchangeRateSetWithChildren(ExchangeRateSet exchangeRateSet, CancellationToken token = default)
        {
            await InsertOrUpdateEntityAsync(exchangeRateSet, token).ConfigureAwait(false);

            await InsertOrUpdateExchangeRateSetItems(exchangeRateSet, token).ConfigureAwait(false);
        }

        public async Task InsertExchangeRateSetsWithChildren(IEnumerable<ExchangeRateSet> exchangeRateSetList, CancellationToken token = default)
        {
            var exchangeRateSets = exchangeRateSetList.AsList();

            // All parents are saved in one call before any items are written. The same
            // exchangeRateSets list then drives the per-set item loop.
            await InsertOrUpdateEntitiesAsync(exchangeRateSets, token).ConfigureAwait(false);

            foreach (var item in exchangeRateSets)
            {
                await InsertOrUpdateExchangeRateSetItems(item, token).ConfigureAwait(false);
            }
        }

        private async Task InsertOrUpdateExchangeRateSetItems(ExchangeRateSet exchangeRateSet, CancellationToken token = default)
        {
            var exchangeRateSetItems = exchangeRateSet.CurrencyExchangeRateItems;

            // Overwrites any ExchangeRateSetGuid the items arrived with, so every item points at
            // the set that holds it.
            exchangeRateSetItems.ForEach(x => x.ExchangeRateSetGuid = exchangeRateSet.Guid);

            await Mvx.IoCProvider.Resolve<CurrencyExchangeRateItemService>().InsertOrUpdateEntitiesAsync(exchangeRateSetItems, token).ConfigureAwait(false);
        }
    }
}
