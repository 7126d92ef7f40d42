/*
 * Exposes every value of the business-data search-type enum as a read-only list, so a view can
 * bind its choices to this section's filter model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Pohoda.Core.Filters.Enums;
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;
using Velsara.Common.Util;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public class BusinessPartnerBusinessDataFilterSectionViewModel : FilterSectionViewModelBase<BusinessPartnerBusinessDataFilterSectionModel>
    {
        /// <summary>
        /// Built once when the class is initialised; every instance returns this same list, and
        /// IgnoreDataMember keeps it out of data-contract serialization.
        /// </summary>
        private static readonly IReadOnlyList<BusinessPartnerFilterBusinessDataSearchTypeEnum> BusinessDataEnums
            = EnumHelper.GetEnumValues<BusinessPartnerFilterBusinessDataSearchTypeEnum>().ToList();

        [IgnoreDataMember]
        public IReadOnlyList<BusinessPartnerFilterBusinessDataSearchTypeEnum> BusinessDataTypes => BusinessDataEnums;
    }
}
