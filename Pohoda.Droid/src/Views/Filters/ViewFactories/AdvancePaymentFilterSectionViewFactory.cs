/*
 * Builds the advance-payment status section of a filter screen, whose layout resource is named by
 * SectionViewId. AddSpecificViews looks up two checkboxes by id inside the given view. It passes
 * each one to InitCheckbox together with an icon, a shared label and the Filter property it should
 * bind to through the fluent binding set.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Util;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class AdvancePaymentFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<AdvancePaymentFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout.partial_filter_section_advance_payment_status;

        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, AdvancePaymentFilterSectionViewModel> set)
        {
            var showNotPayed = view.FindViewById(Resource.Id.ShowNotPayedCheckbox);
            var showPayed = view.FindViewById(Resource.Id.ShowPayedCheckbox);

            // Each box is bound to its own flag: not-paid to Filter.NotPayed and paid to
            // Filter.IsPayed.
            InitCheckbox(showNotPayed, Resource.Drawable.baseline_error_outline_24px, SharedStrings.AdvanceNotPayed, set, vm => vm.Filter.NotPayed);
            InitCheckbox(showPayed, Resource.Drawable.payments_24px, SharedStrings.AdvancePayed, set, vm => vm.Filter.IsPayed);
        }
    }
}
