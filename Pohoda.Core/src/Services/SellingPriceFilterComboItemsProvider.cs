/*
 * Builds the list of selling prices for a filter combo box, with a shared "not selected" entry
 * placed first. GetSellingPrices loads the prices valid now, inserts the placeholder at index 0
 * and fills in currency codes from the session. GetSelectedSellingPrice then finds the first entry
 * with an empty Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class SellingPriceFilterComboItemsProvider : ISellingPriceFilterComboItemsProvider
    {
        private static readonly SellingPrice notSelectedSellingPrice = new SellingPrice
        {
            Guid = Guid.Empty,
            Code = SharedStrings.NotSelected,
            CurrencyCode = string.Empty,
            Type = DataModels.Enums.SellingPriceTypeEnum.SecondaryPrice
        };

        /// <summary>
        /// Returns null if the list has no entry with an empty Guid.
        /// </summary>
        public SellingPrice GetSelectedSellingPrice(List<SellingPrice> sellingPrices)
            => sellingPrices.FirstOrDefault(x => x.Guid == Guid.Empty);

        public async Task<List<SellingPrice>> GetSellingPrices()
        {
            var sellingPriceService = Mvx.IoCProvider.Resolve<SellingPriceService>();
            List<SellingPrice> sellingPrices = await sellingPriceService.GetValidSellingPricesAsync(DateTime.Now);
            sellingPrices.Insert(0, notSelectedSellingPrice);

            // With no session, or no session currencies, every entry keeps the currency code it
            // was loaded with.
            if (App.Session?.Currencies.Any() == true)
            {
                foreach (var sellingPrice in sellingPrices)
                {
                    var currency = App.Session.Currencies.FirstOrDefault(x => x.Guid == sellingPrice.CurrencyGuid);
                    // An entry whose currency Guid matches no session currency keeps its existing
                    // code.
                    if (currency != null) sellingPrice.CurrencyCode = currency.Code;
                }
            }

            return sellingPrices;
        }
    }
}
