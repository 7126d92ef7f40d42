/*
 * Supplies VAT rate items sorted by descending VatTariff in three ways: all items from the
 * repository, the items valid on a date from the repository, or the items valid on a date from the
 * list held in App.Session. Two sealed subclasses are registered as singletons, one for the Czech
 * locale and one for the Slovak locale. They differ only in whether a third VAT rate applies on a
 * given date.
 */
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.GeneralLists.Clients;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.GeneralListItems;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Repository.Repositories.GeneralLists;
using Pohoda.Core.Util;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Services.GeneralLists
{
    public abstract class VatRateItemService : GeneralListItemServiceBase<VatRateItem, VatRateItemRepository>, IVatRateItemService
    {
        public abstract bool IsThirdVatRateValid(DateTime date);

        public Task<List<VatRateItem>> GetVatRateItemsAsync(CancellationToken token = default)
        {
            return ExecuteAsync(() =>
            {
                return Repository.GetQuery().OrderByDescending(x => x.VatTariff).ToList();
            }, token);
        }

        public Task<List<VatRateItem>> GetVatRateItemsAsync(DateTime vateRateFrom, CancellationToken token = default)
        {
            return ExecuteAsync(() =>
            {
                // An item with no ValidFrom counts as valid on every date; an item whose ValidFrom
                // is later than the given date is left out.
                return Repository.GetQuery().Where(x => x.ValidFrom == null || x.ValidFrom <= vateRateFrom).OrderByDescending(x => x.VatTariff).ToList();
            }, token);
        }

        public List<VatRateItem> GetVatRateItemsFromAppSession(DateTime vateRateFrom)
        {
            // Uses the same filter and order as the repository overload, but works over the items
            // already held in App.Session, so the repository is not queried.
            return App.Session.VatRateItems.Where(x => x.ValidFrom == null || x.ValidFrom <= vateRateFrom).OrderByDescending(x => x.VatTariff).ToList();
        }
    }

    [IocRegisterIncludingInterfacesAsSingleton(OnlyForAppLocale = ApplicationLocaleEnum.Czech)]
    public sealed class CzechVatRateItemService : VatRateItemService
    {
        public override bool IsThirdVatRateValid(DateTime date)
        {
            // The Czech locale allows the third rate on every date.
            return true;
        }
    }

    [IocRegisterIncludingInterfacesAsSingleton(OnlyForAppLocale = ApplicationLocaleEnum.Slovak)]
    public sealed class SlovakVatRateItemService : VatRateItemService
    {
        public override bool IsThirdVatRateValid(DateTime date)
        {
            // Both sides are compared as UTC ticks, so the local date and the cutover date are on
            // one scale; a date exactly at the cutover counts as valid.
            return date.ToUniversalTime().Ticks >= AppFeatureDetection.ThirdVatRateForSlovakValidityDate.UtcTicks;
        }
    }
}
