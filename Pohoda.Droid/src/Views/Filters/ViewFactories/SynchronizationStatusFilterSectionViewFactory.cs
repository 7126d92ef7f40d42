/*
 * Builds the synchronization-status filter section: three icon checkboxes, for not synchronized,
 * synchronized and paused, each bound to its own Filter property. The title row and toggle
 * handling must come from FilterSectionWithToggleSupportViewFactoryBase, because this class does
 * not override CreateAndBindTitleRow.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Util;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class SynchronizationStatusFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<SynchronizationStatusFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout.filter_synchronization_status_section;

        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, SynchronizationStatusFilterSectionViewModel> set)
        {
            // These row containers come from the section layout. InitCheckbox then finds the icon,
            // the text and the checkbox inside each one.
            var notStartedView = view.FindViewById(Resource.Id.filter_section_synchronization_status_not_started);
            var completedView = view.FindViewById(Resource.Id.filter_section_synchronization_status_completed);
            var pausedView = view.FindViewById(Resource.Id.filter_section_synchronization_status_paused);

            // Each status gets its own drawable and a separate bound property, so the rows are
            // wired independently of each other.
            InitCheckbox(notStartedView, Resource.Drawable.ic_synced_give, SharedStrings.NotSynchronized, set, vm => vm.Filter.NotSynchronized);
            InitCheckbox(completedView, Resource.Drawable.ic_synced, SharedStrings.Synced, set, vm => vm.Filter.IsSynchronized);
            InitCheckbox(pausedView, Resource.Drawable.ic_synced_pause, SharedStrings.Paused, set, vm => vm.Filter.Paused);
        }
    }
}
