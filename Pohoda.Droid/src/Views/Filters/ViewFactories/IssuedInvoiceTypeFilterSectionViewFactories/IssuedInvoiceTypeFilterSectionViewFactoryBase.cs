/*
 * Common part of the issued-invoice-type filter section for the locale variants. It fixes the
 * layout resource and binds the invoice checkbox, and each locale subclass calls
 * base.AddSpecificViews before adding its own rows.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionModels.IssuedInvoiceTypeFilterSectionModels;
using Pohoda.Core.Util;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories.IssuedInvoiceTypeFilterSectionViewFactories
{
    /// <summary>
    /// The type constraints let every variant's binding expressions reach vm.Filter.IsInvoice and
    /// the other Filter flags through one section view model type per model type.
    /// </summary>
    public abstract class IssuedInvoiceTypeFilterSectionViewFactoryBase<TIssuedInvoiceTypeFilterSectionViewModel, TIssuedInvoiceTypeFilterSectionModel> : FilterSectionWithToggleSupportViewFactoryBase<TIssuedInvoiceTypeFilterSectionViewModel> where TIssuedInvoiceTypeFilterSectionViewModel : IssuedInvoiceTypeFilterSectionViewModel<TIssuedInvoiceTypeFilterSectionModel> where TIssuedInvoiceTypeFilterSectionModel : IssuedInvoiceTypeFilterSectionModel
    {
        protected override int SectionViewId => Resource.Layout.filter_issued_invoice_type_section;

        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, TIssuedInvoiceTypeFilterSectionViewModel> set)
        {
            var invoice = view.FindViewById(Resource.Id.filter_section_issued_invoice_type_invoice);
            InitCheckbox(invoice, Resource.Drawable.ic_issued_invoice, SharedStrings.FilterInvoiceType, set, vm => vm.Filter.IsInvoice);
        }
    }
}
