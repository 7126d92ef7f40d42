/*
 * Shows the main dashboard view model in the root activity's content frame, inflating
 * dashboard_layout with the drawer and toolbar setup it inherits.
 */
using Android.Runtime;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Pohoda.Core;
using Pohoda.Core.ViewModels;

namespace Pohoda.Droid.Views.Fragments
{
    [MvxFragmentPresentation(ActivityHostViewModelType = typeof(RootViewModel), FragmentContentId = Resource.Id.content_frame)]
    [Register("pohoda.droid.views.fragments.DashboardFragment")]
    public class DashboardFragment : FragmentBase<MainDashboardViewModel>
    {
        protected override int FragmentId => Resource.Layout.dashboard_layout;
    }
}
