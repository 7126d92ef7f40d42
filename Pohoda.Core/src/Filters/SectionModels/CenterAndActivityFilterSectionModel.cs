/*
 * Holds the center GUID, activity GUID and contract text for a document filter. Each setter
 * returns early on an equal value, so RaisePropertyChanged fires only on a real change.
 */
using System;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionModels
{
    public class CenterAndActivityFilterSectionModel : FilterSectionModelBase
    {
        private Guid? centerGuid;
        private Guid? activityGuid;
        private string contract;

        public Guid? CenterGuid
        {
            get => centerGuid;
            set
            {
                if (centerGuid == value)
                {
                    return;
                }

                centerGuid = value;
                RaisePropertyChanged(nameof(CenterGuid));
            }
        }

        public Guid? ActivityGuid
        {
            get => activityGuid;
            set
            {
                if (activityGuid == value)
                {
                    return;
                }

                activityGuid = value;
                RaisePropertyChanged(nameof(ActivityGuid));
            }
        }

        public string Contract
        {
            get => contract;
            set
            {
                if (contract == value)
                {
                    return;
                }

                contract = value;
                RaisePropertyChanged(nameof(Contract));
            }
        }

        /// <summary>
        /// The section is default when both GUIDs pass IsNullOrEmpty and Contract is null or
        /// whitespace. For example, a Contract of three spaces with no GUIDs still counts as
        /// default. IsEmpty gives the same answer.
        /// </summary>
        public override bool IsDefault()
        {
            return ActivityGuid.IsNullOrEmpty() && CenterGuid.IsNullOrEmpty()
                                                && Contract.IsNullOrWhiteSpace();
        }

        public override bool IsEmpty()
        {
            return IsDefault();
        }
    }
}
