/*
 * Builds the advance invoice tax documents filter section from its layout resource, using the
 * toggle-supporting factory base. Its specific part finds three checkboxes in the inflated view
 * and ties each one to a boolean of the section's Filter through the shared binding set.
 */
using Pohoda.Core;
using Pohoda.Core.Filters.SectionViewModels;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class AdvanceInvoiceTaxDocumentsFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<AdvanceInvoiceTaxDocumentsFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout.view_filter_section_advance_invoice_tax_documents;

        protected override void AddSpecificViews(Android.Content.Context context, Android.Views.View view, Pohoda.Droid.Views.BindingContext.CommonBindingContextOwner commonBindingContextOwner, MvvmCross.Binding.BindingContext.MvxFluentBindingDescriptionSet<MvvmCross.Binding.BindingContext.IMvxBindingContextOwner, AdvanceInvoiceTaxDocumentsFilterSectionViewModel> set)
        {
            // The lookups run on this section's view, so the ids resolve inside the inflated
            // section rather than across the whole activity.
            var notCreatedAfter15Days = view.FindViewById(Resource.Id.sectionAdvanceInvoiceFilterTaxDocumentsIsNotCreatedAfter15DaysCheckbox);
            var notCreatedBefore15Days = view.FindViewById(Resource.Id.sectionAdvanceInvoiceFilterTaxDocumentsIsNotCreatedBefore15DaysCheckbox);
            var isCreated = view.FindViewById(Resource.Id.sectionAdvanceInvoiceFilterTaxDocumentsIsCreatedCheckbox);
            
            // Each call passes the checkbox, its icon, its label and the Filter property it binds.
            // The two "not created" flags share the agenda icon, while IsCreated uses the export
            // icon.
            InitCheckbox(notCreatedAfter15Days, Resource.Drawable.ic_agenda, SharedStrings.FilterAdvanceInvoiceNotCreatedAfter15DaysTaxDocuments, set, vm => vm.Filter.IsNotCreatedAfter15Days);
            InitCheckbox(notCreatedBefore15Days, Resource.Drawable.ic_agenda, SharedStrings.FilterAdvanceInvoiceNotCreatedBefore15DaysTaxDocuments, set, vm => vm.Filter.IsNotCreatedBefore15Days);
            InitCheckbox(isCreated, Resource.Drawable.ic_action_export, SharedStrings.FilterAdvanceInvoiceIsCreatedTaxDocuments, set, vm => vm.Filter.IsCreated);
        }
    }
}
