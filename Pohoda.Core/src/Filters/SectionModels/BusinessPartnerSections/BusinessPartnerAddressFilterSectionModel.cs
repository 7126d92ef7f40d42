/*
 * Holds the business partner address search fields. These are company, name, street, city, zip, a
 * country code, and three flags choosing which address kinds to search. Every setter follows the
 * same pattern: it returns early when the value is unchanged, otherwise it stores the value and
 * raises PropertyChanged for that property only. IsDefault decides whether the section counts as
 * untouched, and IsEmpty reuses it.
 */
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionModels.BusinessPartnerSections
{
    public class BusinessPartnerAddressFilterSectionModel : FilterSectionModelBase
    {
        private string company;
        private string name;
        private string street;
        private string city;
        private string zip;
        private string selectedCountryCode;
        /// <summary>
        /// The bool fields start false, so a newly constructed section is not default until
        /// IsSearchingMainAddress is set to true.
        /// </summary>
        private bool isSearchingMainAddress;
        private bool isSearchingDeliveryAddress;
        private bool isSearchingContactPerson;

        public string Company
        {
            get { return company; }
            // String comparison here is ordinal. Changing "Prague" to "prague" raises a change,
            // and so does setting null to an empty string, even though IsDefault treats both null
            // and empty as blank.
            set
            {
                if (company == value)
                {
                    return;
                }

                company = value;
                RaisePropertyChanged(() => Company);
            }
        }

        public string Name
        {
            get { return name; }
            set
            {
                if (name == value)
                {
                    return;
                }

                name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        public string Street
        {
            get { return street; }
            set
            {
                if (street == value)
                {
                    return;
                }

                street = value;
                RaisePropertyChanged(() => Street);
            }
        }


        public string City
        {
            get { return city; }
            set
            {
                if (city == value)
                {
                    return;
                }

                city = value;
                RaisePropertyChanged(() => City);
            }
        }

        public string Zip
        {
            get { return zip; }
            set
            {
                if (zip == value)
                {
                    return;
                }

                zip = value;
                RaisePropertyChanged(() => Zip);
            }
        }

        /// <summary>
        /// No validation is done, so any string is accepted. A whitespace-only code still counts as
        /// blank for IsDefault.
        /// </summary>
        public string SelectedCountryCode
        {
            get { return selectedCountryCode; }
            set
            {
                if (selectedCountryCode == value)
                {
                    return;
                }
                selectedCountryCode = value;
                RaisePropertyChanged(() => SelectedCountryCode);
            }
        }

        public bool IsSearchingMainAddress
        {
            get { return isSearchingMainAddress; }
            set
            {
                if (isSearchingMainAddress == value)
                {
                    return;
                }

                isSearchingMainAddress = value;
                RaisePropertyChanged(() => IsSearchingMainAddress);
            }
        }

        public bool IsSearchingDeliveryAddress
        {
            get { return isSearchingDeliveryAddress; }
            set
            {
                if (isSearchingDeliveryAddress == value)
                {
                    return;
                }

                isSearchingDeliveryAddress = value;
                RaisePropertyChanged(() => IsSearchingDeliveryAddress);
            }
        }

        public bool IsSearchingContactPerson
        {
            get { return isSearchingContactPerson; }
            set
            {
                if (isSearchingContactPerson == value)
                {
                    return;
                }

                isSearchingContactPerson = value;
                RaisePropertyChanged(() => IsSearchingContactPerson);
            }
        }

        /// <summary>
        /// Default means every text field is null or whitespace, main address searching is on, and
        /// delivery address searching is off. IsSearchingContactPerson is not checked, so either
        /// value keeps the section default. For example, Company = "  " with main address on and
        /// delivery off is still default, but turning delivery on makes it non-default.
        /// </summary>
        public override bool IsDefault()
        {
            return Company.IsNullOrWhiteSpace() &&
                   Name.IsNullOrWhiteSpace() &&
                   Street.IsNullOrWhiteSpace() &&
                   City.IsNullOrWhiteSpace() &&
                   Zip.IsNullOrWhiteSpace() &&
                   SelectedCountryCode.IsNullOrWhiteSpace() &&
                   IsSearchingMainAddress &&
                   !IsSearchingDeliveryAddress;
        }

        /// <summary>
        /// Empty and default are the same state for this section.
        /// </summary>
        public override bool IsEmpty()
        {
            return IsDefault();
        }
    }
}
