/*
 * Keeps the filter's center and activity guids in step with the selected entries of two lookup
 * lists. Assigning a new list re-resolves the selection from the guid already stored in Filter.
 * Changing the selection writes the chosen entry's guid back to Filter, so a list can be assigned
 * after the filter has been loaded.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.SectionModels;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public class CenterAndActivityFilterSectionViewModel : FilterSectionViewModelBase<CenterAndActivityFilterSectionModel>
    {
        private List<Centre> centers;
        private Centre selectedCenter;

        private List<Activity> activities;
        private Activity selectedActivity;

        public List<Centre> Centers
        {
            get => centers;
            set
            {
                // The check is on the list instance, since List<T> compares by reference.
                // Assigning the same list again neither raises the notification nor re-resolves
                // the selection.
                if (centers == value) return;
                centers = value;
                RaisePropertyChanged(nameof(Centers));

                // If no entry matches, SelectedCenter becomes null. Its setter only writes
                // Filter.CenterGuid when the selection actually changes, so when the selection was
                // already null the stored guid is left as it was.
                SelectedCenter = GetSelectedCenter(Filter.CenterGuid);
            }
        }

        public Centre SelectedCenter
        {
            get => selectedCenter;
            set
            {
                if (selectedCenter == value) return;
                selectedCenter = value;
                RaisePropertyChanged(nameof(SelectedCenter));

                // A null selection stores null; a selected entry's guid goes through NullIfEmpty
                // before it is stored.
                Filter.CenterGuid = SelectedCenter?.Guid.NullIfEmpty();
            }
        }

        public List<Activity> Activities
        {
            get => activities;
            set
            {
                if (activities == value) return;
                activities = value;
                RaisePropertyChanged(nameof(Activities));

                SelectedActivity = GetSelectedActivity(Filter.ActivityGuid);
            }
        }

        public Activity SelectedActivity
        {
            get => selectedActivity;
            set
            {
                if (selectedActivity == value) return;
                selectedActivity = value;
                RaisePropertyChanged(nameof(SelectedActivity));

                Filter.ActivityGuid = SelectedActivity?.Guid.NullIfEmpty();
            }
        }

        private Centre GetSelectedCenter(Guid? centerGuid)
        {
            centerGuid = centerGuid.EmptyIfNull();

            return Centers?.FirstOrDefault(c => c.Guid == centerGuid);
        }

        private Activity GetSelectedActivity(Guid? activityGuid)
        {
            activityGuid = activityGuid.EmptyIfNull();

            return Activities?.FirstOrDefault(c => c.Guid == activityGuid);
        }
    }
}
