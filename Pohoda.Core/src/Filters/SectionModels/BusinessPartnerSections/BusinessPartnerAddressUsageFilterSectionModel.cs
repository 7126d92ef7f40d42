/*
 * Adds an address usage search type to the inherited date range section, and requires it to be
 * NotSelected for the section to count as default.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.Filters.Enums;

namespace Pohoda.Core.Filters.SectionModels.BusinessPartnerSections
{
    public class BusinessPartnerAddressUsageFilterSectionModel : DateFromToFilterSectionModel
    {
        private BusinessPartnerFilterAddressUsageSearchTypeEnum addressUsageSearchType;

        public BusinessPartnerFilterAddressUsageSearchTypeEnum AddressUsageSearchType
        {
            get { return addressUsageSearchType; }
            set
            {
                if (addressUsageSearchType == value)
                {
                    return;
                }

                addressUsageSearchType = value;
                RaisePropertyChanged(() => AddressUsageSearchType);
            }
        }

        /// <summary>
        /// Both the inherited date range conditions and NotSelected must hold. Picking any usage
        /// type makes the section non-default, even when no dates are set.
        /// </summary>
        public override bool IsDefault()
        {
            return base.IsDefault() && AddressUsageSearchType == BusinessPartnerFilterAddressUsageSearchTypeEnum.NotSelected;
        }
    }
}
