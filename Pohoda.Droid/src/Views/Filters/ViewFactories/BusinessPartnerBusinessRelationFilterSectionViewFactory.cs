/*
 * Builds the business-partner business-relation filter section. It has three checkbox rows: not
 * selected, customer and supplier. Each row gets its label from SharedStrings and is bound by the
 * base factory's InitCheckbox to one boolean of the section's filter, through the bindingSet
 * passed in.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Core;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class BusinessPartnerBusinessRelationFilterSectionViewFactory :
        FilterSectionWithToggleSupportViewFactoryBase<BusinessPartnerBusinessRelationFilterSectionViewModel>
    {
        /// <summary>
        /// The layout must hold rows with the ids isNotSelected, isCustomer and isSupplier, because
        /// AddSpecificViews finds each of them by id.
        /// </summary>
        protected override int SectionViewId => Resource.Layout.view_business_partner_business_relation_section;

        /// <summary>
        /// FindViewById returns null for an id missing from the layout, and InitCheckbox would then
        /// receive that null.
        /// </summary>
        protected override void AddSpecificViews(
            Context context,
            View view,
            CommonBindingContextOwner commonBindingContextOwner,
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, BusinessPartnerBusinessRelationFilterSectionViewModel>
                bindingSet)
        {
            // The three row views are looked up by resource id; each is turned into a bound
            // checkbox by InitCheckbox.
            var isNotSelected = view.FindViewById<View>(Resource.Id.isNotSelected);
            var isCustomer = view.FindViewById<View>(Resource.Id.isCustomer);
            var isSupplier = view.FindViewById<View>(Resource.Id.isSupplier);

            // Each checkbox binds to its own filter flag, so any combination, including none, can
            // be checked.
            InitCheckbox(
                isNotSelected,
                SharedStrings.BusinessPartnerFilterBusinessRelationNotSelected,
                bindingSet,
                vm => vm.Filter.IsNotSelected);


            // The customer row binds to Filter.IsCustomer, with its label taken from
            // SharedStrings.BPIsCustomer.
            InitCheckbox(
                isCustomer,
                SharedStrings.BPIsCustomer,
                bindingSet,
                vm => vm.Filter.IsCustomer);

            // The supplier row binds to Filter.IsSupplier, separately from the customer flag.
            InitCheckbox(
                isSupplier,
                SharedStrings.BPIsSupplier,
                bindingSet,
                vm => vm.Filter.IsSupplier);
        }
    }
}
