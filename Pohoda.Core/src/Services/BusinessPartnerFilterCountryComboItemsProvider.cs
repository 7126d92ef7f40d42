/*
 * Builds the country choices for the business-partner filter. It returns a fresh copy of the
 * session countries with a shared "not selected" entry, whose Country is null, in first place.
 */
using Pohoda.Core.DataTypes;
using Pohoda.Core.Util;
using System.Collections.Generic;

namespace Pohoda.Core.Services
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class BusinessPartnerFilterCountryComboItemsProvider
    {
        private static readonly CountryComboItem notSelectedCountry = new CountryComboItem { Country = null, Name = SharedStrings.NotSelected };

        public List<CountryComboItem> GetCountryComboItems()
        {
            var items = new List<CountryComboItem>(App.Session.Countries);
            items.Insert(0, notSelectedCountry);
            return items;
        }
    }
}
