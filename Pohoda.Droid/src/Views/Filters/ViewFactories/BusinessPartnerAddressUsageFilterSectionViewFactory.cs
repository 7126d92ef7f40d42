/*
 * Builds the address-usage section of a business partner filter. AddSpecificViews sets the date
 * title from shared strings and sets up an enum spinner inside a container, linking the used
 * address types to the filter's search type. It then sets up a date-range spinner on the filter's
 * date sub-filter and passes the date from/to component to a factory resolved from the MvvmCross
 * IoC container. All bindings are added to the single bindingSet the override receives, and the
 * layout comes from SectionViewId.
 */
using System.Linq.Expressions;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Core;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class BusinessPartnerAddressUsageFilterSectionViewFactory :
        FilterSectionWithToggleSupportViewFactoryBase<BusinessPartnerAddressUsageFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout.view_business_partner_address_usage_filter_section;

        protected override void AddSpecificViews(
            Context context,
            View view,
            CommonBindingContextOwner commonBindingContextOwner,
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, BusinessPartnerAddressUsageFilterSectionViewModel>
                bindingSet)
        {
            // The spinner itself is not looked up here; this LinearLayout is only the host passed
            // to InitSpinnerWithEnum.
            var addressUsageSpinnerContainer = view.FindViewById<LinearLayout>(Resource.Id.addressUsageSpinnerLinearLayout);

            var dateLiq = view.FindViewById<TextView>(Resource.Id.addressUsageDateTitleTextView);
            // The title text is assigned in code from SharedStrings, so any text in the layout
            // resource is replaced.
            dateLiq.Text = SharedStrings.LiqDate;

            InitSpinnerWithEnum(
                context,
                commonBindingContextOwner,
                addressUsageSpinnerContainer,
                bindingSet,
                vm => vm.UsedAddressTypes,
                vm => vm.Filter.AddressUsageSearchType);

            //date from to
            InitDateFromToSpinner(
                context,
                commonBindingContextOwner,
                view,
                bindingSet,
                vm => vm.Filter.DateFromToFilter.DateRangeTypes,
                vm => vm.Filter.DateFromToFilter.SelectedDateRangeType);
            
            // The component is bound into the same bindingSet and view, so its bindings share this
            // section's binding context; the generic arguments pair the section model with its
            // view model.
            Mvx.IoCProvider.Resolve<DateFromToComponentViewFactory>()
                .BindComponent<BusinessPartnerAddressUsageFilterSectionModel, BusinessPartnerAddressUsageFilterSectionViewModel>(
                    bindingSet,
                    view);
        }
    }
}
