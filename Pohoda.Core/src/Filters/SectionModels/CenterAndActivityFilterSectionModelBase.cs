/*
 * A filter section holding an optional center Guid and an optional activity Guid, each notifying
 * only when it changes. It is default, and empty, when both are unset as judged by IsNullOrEmpty.
 * Subclasses such as DocumentCenterAndActivityFilterSectionModel extend IsDefault.
 */
using System;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionModels
{
    public class CenterAndActivityFilterSectionModelBase : FilterSectionModelBase
    {
        private Guid? centerGuid;
        private Guid? activityGuid;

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

        /// <summary>
        /// Both Guids must pass IsNullOrEmpty, so setting either one makes the section non-default.
        /// </summary>
        public override bool IsDefault() => ActivityGuid.IsNullOrEmpty() && CenterGuid.IsNullOrEmpty();

        public override bool IsEmpty() => IsDefault();
    }
}
