/*
 * Builds the payment-state filter section of a business partner's document list. It has three
 * checkbox rows for paid, unpaid and overdue documents. Each row gets its label from SharedStrings
 * and is bound to its own visibility flag on the filter. This section uses the InitCheckbox
 * overload that takes an extra numeric argument for each row.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Core;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class BusinessPartnerDocumentListDocumentPaymentStateFilterSectionViewFactory :
        FilterSectionWithToggleSupportViewFactoryBase<BusinessPartnerDocumentListDocumentPaymentStateFilterSectionViewModel>
    {
        /// <summary>
        /// The layout must contain areUnpaidDocumentsVisible, arePaidDocumentsVisible and
        /// areOverdueDocumentsVisible, because each is looked up by id below.
        /// </summary>
        protected override int SectionViewId => Resource.Layout
            .view_business_partner_document_list_section_document_payment_state_section;

        protected override void AddSpecificViews(
            Context context,
            View view,
            CommonBindingContextOwner commonBindingContextOwner,
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, BusinessPartnerDocumentListDocumentPaymentStateFilterSectionViewModel>
                bindingSet)
        {
            // The three rows are fetched here but initialised below in paid, unpaid, overdue
            // order.
            var areUnpaidDocumentsVisible = view.FindViewById<View>(Resource.Id.areUnpaidDocumentsVisible);
            var arePaidDocumentsVisible = view.FindViewById<View>(Resource.Id.arePaidDocumentsVisible);
            var areOverdueDocumentsVisible = view.FindViewById<View>(Resource.Id.areOverdueDocumentsVisible);

            // This overload also takes a resource id per row, which differs for each of the three
            // states.
            InitCheckbox(
                arePaidDocumentsVisible,
                2131165456,
                SharedStrings.DocumentPaid,
                bindingSet,
                vm => vm.Filter.ArePaidDocumentsVisible);

            // The unpaid row binds to Filter.AreUnpaidDocumentsVisible. The three flags are
            // separate, so checking or clearing one leaves the others as they are.
            InitCheckbox(
                areUnpaidDocumentsVisible,
                2131165455,
                SharedStrings.DocumentUnpaid,
                bindingSet,
                vm => vm.Filter.AreUnpaidDocumentsVisible);

            // Overdue is a third independent flag. It is set up last, after paid and unpaid.
            InitCheckbox(
                areOverdueDocumentsVisible,
                2131165457,
                SharedStrings.DocumetDue,
                bindingSet,
                vm => vm.Filter.AreOverdueDocumentsVisible);
        }
    }
}
