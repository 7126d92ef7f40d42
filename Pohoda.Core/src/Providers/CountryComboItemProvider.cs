/*
 * Produces the country list shown in a combo box. Countries come from the country service in the
 * order it returns them, and each is wrapped with a display name. That name gets a region suffix
 * when the regions provider reports the country's code as a region. Both services are resolved
 * lazily from the MvvmCross IoC container on first use and then kept in fields.
 */
using MvvmCross;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Localized;
using Pohoda.Core.Util;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pohoda.Core.Providers
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class CountryComboItemProvider
    {
        private ICountryService? countryService;
        private IRegionsProvider? regionsProvider;

        /// <summary>
        /// Resolution happens on first access rather than at construction, and the resolved
        /// instance is reused on later calls.
        /// </summary>
        private ICountryService CountryService => countryService ?? (countryService = Mvx.IoCProvider.Resolve<ICountryService>());

        private IRegionsProvider RegionsProvider => regionsProvider ?? (regionsProvider = Mvx.IoCProvider.Resolve<IRegionsProvider>());

        public async Task<List<CountryComboItem>> GetCountryComboItems()
        {
            // Select keeps the service's ordering, so the combo items appear in the same order as
            // GetOrderedCountryList.
            return (await CountryService.GetOrderedCountryList())
                   .Select(
                       x => new CountryComboItem
                       {
                           Country = x,
                           Name = GetCountryComboItemName(x)
                       })
                   .ToList();
        }

        private string GetCountryComboItemName(Country country)
        {
            if (!RegionsProvider.IsRegion(country.Code))
            {
                return country.Name;
            }

            // The suffix is appended directly to the name with no separator added here.
            return $"{country.Name}{SharedStrings.RegionCountrySuffix}";
        }
    }
}
