/*
 * Builds the Czech variant of the issued-invoice-type filter section: the shared invoice checkbox
 * from the base class, plus a corrective tax document checkbox with its own icon.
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
    /// <summary>
    /// OnlyForAppLocale ties this factory to the Czech application locale, as the Slovak factory is
    /// tied to the Slovak one.
    /// </summary>
    [IocRegisterIncludingInterfacesAsMultiInstance(OnlyForAppLocale = ApplicationLocaleEnum.Czech)]
    public sealed class CzechIssuedInvoiceTypeFilterSectionViewFactory : IssuedInvoiceTypeFilterSectionViewFactoryBase<CzechIssuedInvoiceTypeFilterSectionViewModel, CzechIssuedInvoiceTypeFilterSectionModel>
    {
        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, CzechIssuedInvoiceTypeFilterSectionViewModel> set)
        {
            // The base call runs first, so the invoice row is bound before the Czech-specific row.
            // The spacer for the corrective row is then switched to Visible in the shared layout.
            base.AddSpecificViews(context, view, commonBindingContextOwner, set);
            var correctiveTaxDocument = view.FindViewById(Resource.Id.filter_section_issued_invoice_type_corrective_tax_document);
            var correctiveTaxDocumentSpace = view.FindViewById(Resource.Id.filter_section_issued_invoice_type_corrective_tax_document_space);
            
            correctiveTaxDocumentSpace.Visibility = ViewStates.Visible;
            InitCheckbox(correctiveTaxDocument, Resource.Drawable.ic_issued_invoice_corrective, SharedStrings.IssuedInvoiceCorrectiveTaxDocument, set, vm => vm.Filter.IsCorrectiveTaxDocument);
        }
    }
}
