/*
 * Keeps a country combo list and its selection in step with the address filter's stored country
 * code. Replacing Countries re-selects the item whose code equals Filter.SelectedCountryCode, and
 * choosing an item writes its code back to the filter.
 */
using Pohoda.Core.DataTypes;
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public class BusinessPartnerAddressFilterSectionViewModel : FilterSectionViewModelBase<BusinessPartnerAddressFilterSectionModel>
    {
        private List<CountryComboItem> countries;
        
        public List<CountryComboItem> Countries
        {
            get => countries;
            set
            {
                if (countries == value)
                {
                    return;
                }

                countries = value;
                RaisePropertyChanged(nameof(Countries));

                // If the stored code is not in the new list, the selection becomes null. If an
                // item was selected before, the stored code is cleared as well.
                SelectedCountry = GetSelectedCountry(Filter.SelectedCountryCode);
            }
        }

        private CountryComboItem selectedCountry;
        
        public CountryComboItem SelectedCountry
        {
            get => selectedCountry;
            set
            {
                if (selectedCountry == value)
                {
                    return;
                }

                selectedCountry = value;
                RaisePropertyChanged(nameof(SelectedCountry));
                // An item that has no Country stores a null code.
                Filter.SelectedCountryCode = SelectedCountry?.Country?.Code;
            }
        }

        private CountryComboItem GetSelectedCountry(string countryCode)
        {
            // A null code matches an item whose Country or Code is null.
            return Countries?.FirstOrDefault(c => c.Country?.Code == countryCode);
        }
    }
}
