/*
 * Builds the Slovak variant of the issued-invoice-type filter section: the base invoice checkbox
 * plus credit note and debit note checkboxes, each shown together with its spacer.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core;
using Pohoda.Core.Constants;
using Pohoda.Core.Filters.SectionModels.IssuedInvoiceTypeFilterSectionModels;
using Pohoda.Core.Util;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories.IssuedInvoiceTypeFilterSectionViewFactories
{
    [IocRegisterIncludingInterfacesAsMultiInstance(OnlyForAppLocale = ApplicationLocaleEnum.Slovak)]
    public sealed class SlovakIssuedInvoiceTypeFilterSectionViewFactory : IssuedInvoiceTypeFilterSectionViewFactoryBase<SlovakIssuedInvoiceTypeFilterSectionViewModel, SlovakIssuedInvoiceTypeFilterSectionModel>
    {
        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, SlovakIssuedInvoiceTypeFilterSectionViewModel> set)
        {
            // The base call runs first, so the invoice row is bound before the Slovak-specific
            // rows.
            base.AddSpecificViews(context, view, commonBindingContextOwner, set);
            var creditNote = view.FindViewById(Resource.Id.filter_section_issued_invoice_type_credit_note);
            var creditNoteSpace = view.FindViewById(Resource.Id.filter_section_issued_invoice_type_credit_note_space);
            // superInvoice holds the debit note row and is bound to IsDebitNote. Both extra rows
            // reuse the corrective icon.
            var superInvoice = view.FindViewById(Resource.Id.filter_section_issued_invoice_type_debit_note);
            var superInvoiceSpace = view.FindViewById(Resource.Id.filter_section_issued_invoice_type_debit_note_space);

            // Each spacer is set to Visible right before the row it belongs to is bound.
            creditNoteSpace.Visibility = ViewStates.Visible;
            InitCheckbox(creditNote, Resource.Drawable.ic_issued_invoice_corrective, SharedStrings.IssuedInvoiceCreditNote, set, vm => vm.Filter.IsCreditNote);
            superInvoiceSpace.Visibility = ViewStates.Visible;
            InitCheckbox(superInvoice, Resource.Drawable.ic_issued_invoice_corrective, SharedStrings.IssuedInvoiceDebitNote, set, vm => vm.Filter.IsDebitNote);
        }
    }
}
