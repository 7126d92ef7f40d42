/*
 * Provides a reusable filter section with two drop-down pickers, one for a centre and one for an
 * activity. It works for any view model derived from CenterAndActivityFilterSectionViewModelBase.
 * AddSpecificViews finds the two row layouts and their caption text views, and fills the captions
 * from shared strings. It then hands each layout to InitSpinner with the collection to list and
 * the property that receives the chosen item.
 */
using System.Linq.Expressions;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Util;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    /// <summary>
    /// The new() constraints require parameterless constructors for both type parameters, and the
    /// model parameter ties the view model to a matching model base class.
    /// </summary>
    public class CenterAndActivityFilterSectionViewFactoryBase<TFilterSectionViewModel, TFilterSectionModel>
        : FilterSectionWithToggleSupportViewFactoryBase<TFilterSectionViewModel>
        where TFilterSectionViewModel : CenterAndActivityFilterSectionViewModelBase<TFilterSectionModel>, new()
        where TFilterSectionModel : CenterAndActivityFilterSectionModelBase, new()
    {
        protected override int SectionViewId => Resource.Layout.partial_filter_section_centre_and_activity;

        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, TFilterSectionViewModel> set)
        {
            // The explicit casts throw InvalidCastException if the layout holds a different view
            // type under these ids.
            var centerLayout = (LinearLayout) view.FindViewById(Resource.Id.CenterIt);
            var activityLayout = (LinearLayout) view.FindViewById(Resource.Id.ActivityIt);

            var centerTextView = (TextView) view.FindViewById(Resource.Id.CenterTextView);
            var activityTextView = (TextView) view.FindViewById(Resource.Id.ActivityTextView);
            // FindViewById returns null for an id missing from the layout, which would make these
            // assignments throw NullReferenceException.
            centerTextView.Text = SharedStrings.Centre;
            activityTextView.Text = SharedStrings.Activity;

            // Items come from Centers and the choice is bound to SelectedCenter; the activity
            // spinner repeats the pattern with Activities and SelectedActivity.
            InitSpinner(context, centerLayout, commonBindingContextOwner, set, vm => vm.Centers, vm => vm.SelectedCenter);
            InitSpinner(context, activityLayout, commonBindingContextOwner, set, vm => vm.Activities, vm => vm.SelectedActivity);
        }
    }
}
