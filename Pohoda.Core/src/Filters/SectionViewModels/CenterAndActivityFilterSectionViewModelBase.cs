/*
 * Provides the centre and activity pickers shared by filter sections whose model derives from the
 * centre-and-activity model base. Each list setter restores the selection whose Guid the filter
 * already holds, and each selection setter writes the chosen Guid back, so the two pickers do not
 * affect each other. The filter must be set before either list is assigned, since these setters
 * read it.
 */
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.SectionModels;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public class CenterAndActivityFilterSectionViewModelBase<TFilterSectionModel>
        : FilterSectionViewModelBase<TFilterSectionModel> where TFilterSectionModel : CenterAndActivityFilterSectionModelBase, new()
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
                if (centers == value)
                {
                    return;
                }
                
                centers = value;
                RaisePropertyChanged(nameof(Centers));
                // A list without the stored Guid gives a null selection; if a centre was selected
                // before, that null then clears the filter's centre Guid, otherwise the filter is
                // left as it was.
                SelectedCenter = GetSelectedCenter(Filter.CenterGuid);
            }
        }
        
        public Centre SelectedCenter
        {
            get => selectedCenter;
            set
            {
                if (selectedCenter == value)
                {
                    return;
                }
                
                selectedCenter = value;
                // Besides notifying the view, this makes the base class publish a summary
                // recompute message.
                RaisePropertyChanged(nameof(SelectedCenter));
                Filter.CenterGuid = SelectedCenter?.Guid.NullIfEmpty();
            }
        }
        
        public List<Activity> Activities
        {
            get => activities;
            set
            {
                if (activities == value)
                {
                    return;
                }
                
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
                if (selectedActivity == value)
                {
                    return;
                }
                
                selectedActivity = value;
                RaisePropertyChanged(nameof(SelectedActivity));
                Filter.ActivityGuid = SelectedActivity?.Guid.NullIfEmpty();
            }
        }
        
        private Centre GetSelectedCenter(System.Guid? centerGuid)
        {
            centerGuid = centerGuid.EmptyIfNull();
            // A null Centers, before the list is loaded, yields null rather than throwing.
            return Centers?.FirstOrDefault(c => c.Guid == centerGuid);
        }
        
        private Activity GetSelectedActivity(System.Guid? activityGuid)
        {
            activityGuid = activityGuid.EmptyIfNull();
            return Activities?.FirstOrDefault(c => c.Guid == activityGuid);
        }
    }

    /// <summary>
    /// Concrete form of the base for the document centre-and-activity section model.
    /// </summary>
    public class DocumentCenterAndActivityFilterSectionViewModel
        : CenterAndActivityFilterSectionViewModelBase<DocumentCenterAndActivityFilterSectionModel>
    {
    }
}
