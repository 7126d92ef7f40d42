/*
 * Builds the Android view for the filter section on centre, activity and contract number.
 * SectionViewId names the layout, and the AddSpecificViews override finds the child views in it,
 * sets the three labels from SharedStrings, and adds two spinner bindings and one text binding to
 * the binding set it is given.
 */
using System.Linq.Expressions;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    /// <summary>
    /// Filter section for centre, activity and contract number.
    /// </summary>
    public class CenterAndActivityFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<CenterAndActivityFilterSectionViewModel>
    {
        /// <summary>
        /// Layout resource for this section. Every id looked up in AddSpecificViews must exist in
        /// it, because each FindViewById result is used with no null check.
        /// </summary>
        protected override int SectionViewId => Resource.Layout.filter_section_center_and_activity;

        /// <summary>
        /// The binding set is typed to the section view model, so each expression below is checked
        /// against its members at compile time. This method only adds bindings to the set and never
        /// calls Apply on it.
        /// </summary>
        protected override void AddSpecificViews(
            Context context,
            View view,
            CommonBindingContextOwner commonBindingContextOwner,
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, CenterAndActivityFilterSectionViewModel> bindingSet)
        {
            // The spinner containers are fetched as LinearLayout and handed to InitSpinner
            // together with the context and the binding context owner.
            var iLayoutCenterSpinner = view.FindViewById<LinearLayout>(Resource.Id.layout_filter_center);
            var iLayoutActivitySpinner = view.FindViewById<LinearLayout>(Resource.Id.layout_filter_activity);
            var iLabelCenter = view.FindViewById<TextView>(Resource.Id.center_label);
            var iLabelActivity = view.FindViewById<TextView>(Resource.Id.activity_label);
            var iLabelContract = view.FindViewById<TextView>(Resource.Id.contract_label);
            var iValueContract = view.FindViewById<TextView>(Resource.Id.contract);

            // Labels get their text once, when the view is built, rather than through a binding.
            iLabelCenter.Text = SharedStrings.Centre;
            iLabelActivity.Text = SharedStrings.Activity;
            iLabelContract.Text = SharedStrings.DocContractNumber;

            // The first expression gives the choices and the second the selected value for each
            // spinner.
            InitSpinner(context, iLayoutCenterSpinner, commonBindingContextOwner, bindingSet, vm => vm.Centers, vm => vm.SelectedCenter);
            InitSpinner(context, iLayoutActivitySpinner, commonBindingContextOwner, bindingSet, vm => vm.Activities, vm => vm.SelectedActivity);
            // Contract number is bound to its text view; both sides are declared here.
            bindingSet.Bind(iValueContract).For(v => v.Text).To(vm => vm.Filter.Contract);
        }
    }
}
