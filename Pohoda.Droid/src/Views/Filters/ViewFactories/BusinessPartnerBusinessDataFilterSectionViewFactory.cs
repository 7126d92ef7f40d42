/*
 * Builds the business-partner business-data filter section. The layout comes from SectionViewId,
 * and AddSpecificViews fills it: it gives a number-or-contract text field a hint, binds its text
 * and visibility to the section's filter, and adds a drop-down of business-data search types to a
 * container. Every binding goes into the bindingSet passed in.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Plugin.Visibility;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Core;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class BusinessPartnerBusinessDataFilterSectionViewFactory :
        FilterSectionWithToggleSupportViewFactoryBase<BusinessPartnerBusinessDataFilterSectionViewModel>

    {
        /// <summary>
        /// The layout must contain detailLinearLayout and numberOrContractTextView, because
        /// AddSpecificViews looks up both by id and uses them directly.
        /// </summary>
        protected override int SectionViewId => Resource.Layout.view_business_partner_business_data_filter_section;

        protected override void AddSpecificViews(Context context,
            View view,
            CommonBindingContextOwner commonBindingContextOwner,
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, BusinessPartnerBusinessDataFilterSectionViewModel> bindingSet)
        {
            // Host for the business-data drop-down built by InitSpinnerWithEnum below.
            var container = view.FindViewById<LinearLayout>(Resource.Id.detailLinearLayout);

            // The hint comes from SharedStrings, not from the layout, and the field's text stays
            // bound to Filter.NumberOrContract.
            var numberOrContract = view.FindViewById<MultiLineTextView>(Resource.Id.numberOrContractTextView);
            numberOrContract.Hint = SharedStrings.BusinessPartnerFilterBusinessDataNumberOrContract;
            bindingSet.Bind(numberOrContract).For(v => v.Text).To(vm => vm.Filter.NumberOrContract);
            // The text field is hidden or shown by the filter's IsNumberOrContractVisible flag, so
            // its value stays bound even while collapsed.
            bindingSet.Bind(numberOrContract).For(v => v.Visibility).To(vm => vm.Filter.IsNumberOrContractVisible).WithConversion<MvxVisibilityValueConverter>();

            // The drop-down lists BusinessDataTypes, and the chosen entry is bound to
            // Filter.BusinessDataSearchType.
            InitSpinnerWithEnum(
                context,
                commonBindingContextOwner,
                container,
                bindingSet,
                vm => vm.BusinessDataTypes,
                vm => vm.Filter.BusinessDataSearchType);
        }
    }
}
