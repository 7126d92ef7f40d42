/*
 * Exposes the values of the address usage search type enum, as returned by EnumHelper, as one
 * read-only list. The list is built once in a static field and shared by all instances.
 */
using Pohoda.Core.Filters.Enums;
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;
using Velsara.Common.Util;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public class BusinessPartnerAddressUsageFilterSectionViewModel : FilterSectionWithDateFromToViewModelBase<BusinessPartnerAddressUsageFilterSectionModel>
    {
        private static readonly IReadOnlyList<BusinessPartnerFilterAddressUsageSearchTypeEnum> UsedAddressEnums = EnumHelper.GetEnumValues<BusinessPartnerFilterAddressUsageSearchTypeEnum>().ToList();

        /// <summary>
        /// Excluded from data-contract serialization, so the option list is not stored with the
        /// section.
        /// </summary>
        [IgnoreDataMember]
        public IReadOnlyList<BusinessPartnerFilterAddressUsageSearchTypeEnum> UsedAddressTypes => UsedAddressEnums;
    }
}
