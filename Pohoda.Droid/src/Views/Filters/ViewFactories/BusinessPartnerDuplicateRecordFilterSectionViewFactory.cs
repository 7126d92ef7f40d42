/*
 * Builds the business-partner duplicate-record filter section. It has four checkbox rows: company,
 * identification number, street and address. Each row gets its label from SharedStrings and is
 * bound by the base factory's InitCheckbox to one duplicate flag of the filter. Finding the rows
 * and binding them both happen in a single pass inside AddSpecificViews.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Core;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class BusinessPartnerDuplicateRecordFilterSectionViewFactory :
        FilterSectionWithToggleSupportViewFactoryBase<BusinessPartnerDuplicateRecordFilterSectionViewModel>
    {
        /// <summary>
        /// The layout must provide the four row ids isCompanyDuplicate,
        /// isIdentificationNumberDuplicate, isStreetDuplicate and isAddressDuplicate.
        /// </summary>
        protected override int SectionViewId => Resource.Layout.view_business_partner_duplicated_record_section;

        protected override void AddSpecificViews(
            Context context,
            View view,
            CommonBindingContextOwner commonBindingContextOwner,
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, BusinessPartnerDuplicateRecordFilterSectionViewModel>
                bindingSet)
        {
            // Four independent criteria; each checkbox binds to one flag of the duplicate-record
            // filter.
            var company = view.FindViewById<View>(Resource.Id.isCompanyDuplicate);
            var identificationNumber = view.FindViewById<View>(Resource.Id.isIdentificationNumberDuplicate);
            var street = view.FindViewById<View>(Resource.Id.isStreetDuplicate);
            var address = view.FindViewById<View>(Resource.Id.isAddressDuplicate);

            // Checking several rows sets several flags at once; the flags are not exclusive.
            InitCheckbox(
                company,
                SharedStrings.BPCompany,
                bindingSet,
                vm => vm.Filter.IsCompanyDuplicate);

            // The identification-number row binds to Filter.IsIdentificationNumberDuplicate and
            // uses the BPIC label string.
            InitCheckbox(
                identificationNumber,
                SharedStrings.BPIC,
                bindingSet,
                vm => vm.Filter.IsIdentificationNumberDuplicate);

            // Street and address are separate flags. The street row uses the shared BPStreet
            // label.
            InitCheckbox(
                street,
                SharedStrings.BPStreet,
                bindingSet,
                vm => vm.Filter.IsStreetDuplicate);

            // The address row uses a label specific to this filter rather than a generic
            // business-partner string.
            InitCheckbox(
                address,
                SharedStrings.BusinessPartnerFilterAddressDuplicateRecord,
                bindingSet,
                vm => vm.Filter.IsAddressDuplicate);
        }
    }
}
