/*
 * Business data search section: a search type and an optional number or contract text. The text
 * box is visible only for some search types, and changing the type clears the text when the box
 * becomes hidden. The section counts as default and empty only with blank text and the Empty type.
 */
using System.Collections.Generic;
using Pohoda.Core.Filters.Enums;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionModels.BusinessPartnerSections
{
    public class BusinessPartnerBusinessDataFilterSectionModel : FilterSectionModelBase
    {
        private string numberOrContract;
        private BusinessPartnerFilterBusinessDataSearchTypeEnum businessDataSearchType;
        /// <summary>
        /// The search types for which the text box is shown. Empty is among them, so the default
        /// state still shows the box.
        /// </summary>
        private static readonly List<BusinessPartnerFilterBusinessDataSearchTypeEnum> NumberOrContractEnableBusinessDataEnums = new List<BusinessPartnerFilterBusinessDataSearchTypeEnum>()
        {
            BusinessPartnerFilterBusinessDataSearchTypeEnum.Empty,
            BusinessPartnerFilterBusinessDataSearchTypeEnum.Number,
            BusinessPartnerFilterBusinessDataSearchTypeEnum.Contract
        };
        public string NumberOrContract
        {
            get => numberOrContract;
            set
            {
                if (numberOrContract == value)
                {
                    return;
                }

                numberOrContract = value;
                RaisePropertyChanged(() => NumberOrContract);
            }
        }

        public BusinessPartnerFilterBusinessDataSearchTypeEnum BusinessDataSearchType
        {
            get => businessDataSearchType;
            set
            {
                if (businessDataSearchType == value)
                {
                    return;
                }

                // The visibility notification is raised as well, because IsNumberOrContractVisible
                // is computed from this value and has no setter of its own.
                businessDataSearchType = value;
                RaisePropertyChanged(() => IsNumberOrContractVisible);
                RaisePropertyChanged(() => BusinessDataSearchType);
                // Clearing hidden text keeps stale input from counting. For example, switching
                // from Number to a type outside the list sets NumberOrContract to an empty string,
                // which raises its own change.
                if (!IsNumberOrContractVisible)
                {
                    NumberOrContract = string.Empty;
                }
            }
        }

        /// <summary>
        /// Checked with the In extension against the static list on every read, so no state needs
        /// syncing.
        /// </summary>
        public bool IsNumberOrContractVisible => BusinessDataSearchType.In(NumberOrContractEnableBusinessDataEnums);

        public override bool IsDefault()
        {
            // Whitespace-only text still counts as default.
            return NumberOrContract.IsNullOrWhiteSpace() && BusinessDataSearchType == BusinessPartnerFilterBusinessDataSearchTypeEnum.Empty;
        }

        public override bool IsEmpty()
        {
            return IsDefault();
        }
    }
}
