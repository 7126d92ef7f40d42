/*
 * Builds the document-type section of a business partner document-list filter as a RecyclerView of
 * checkbox rows. Each row is one document type that the app's feature checks allow. AddFilterItems
 * assembles the rows in a fixed order, and CreateFilterItem two-way binds each row's Checked flag
 * to the filter's SelectedDocumentTypes through a converter given that row's type. The finished
 * list goes to a FilterAdapter. The list is shown only while the filter is active and gets its
 * margins through bindings on the same binding set.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Plugin.Visibility;
using Pohoda.Core.Converters;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Util;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Droid.Widgets;
using MvvmCross.Converters;
using Pohoda.Core;
namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class BusinessPartnerDocumentListDocumentTypeFilterSectionViewFactory :
        FilterSectionWithToggleSupportViewFactoryBase<
            BusinessPartnerDocumentListDocumentTypeFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout
            .view_business_partner_document_list_section_document_type_section;

        protected override void AddSpecificViews(
            Context context,
            View view,
            CommonBindingContextOwner commonBindingContextOwner,
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, BusinessPartnerDocumentListDocumentTypeFilterSectionViewModel>
                bindingSet)
        {
            // FindViewById returns null when the id is absent from the inflated layout, and the ?.
            // calls below then skip layout-manager and adapter setup.
            var container = view.FindViewById<RecyclerView>(Resource.Id.filter_recyclerView);

            // Add filter items. Bind FilterItem.Checked to filter property via converter.
            var filterItems = new List<object>();
            // Rows must be created and bound before the adapter is built, because the adapter
            // receives the completed list.
            AddFilterItems(filterItems, bindingSet);

            container?.SetLayoutManager(new LinearLayoutManager(context));
            container?.SetAdapter(new FilterAdapter(filterItems, Resource.Layout.item_filter_checkbox));

            // Show only when options are enabled
            bindingSet.Bind(container).For(v => v.Visibility).To(vm => vm.Filter.IsActive)
                .WithConversion<MvxVisibilityValueConverter>();

            // Set RecyclerView margin
            bindingSet.Bind(container).For(v => v.BindMarginLeft()).To("16");
            bindingSet.Bind(container).For(v => v.BindMarginRight()).To("8");
            bindingSet.Bind(container).For(v => v.BindMarginBottom()).To("8");
        }

        /// <summary>
        /// The order of these checks sets the order of rows on screen. Invoice is the only type
        /// added without a feature check, so the list always has at least one row.
        /// </summary>
        private void AddFilterItems(List<object> filterItems,
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, BusinessPartnerDocumentListDocumentTypeFilterSectionViewModel> bindingSet)
        {
            if (AppFeatureDetection.IsAdvanceInvoiceTaxDocumentSupported)
            {
                filterItems.Add(CreateFilterItem(DocumentTypeForFilterEnum.AdvanceInvoiceTaxDocument,
                    Resource.Drawable.icon_document_advance_invoice_tax_document,
                    SharedStrings.AdvanceInvoiceTaxDocument, bindingSet));
            }

            if (AppFeatureDetection.IsReceivedInvoiceSupported)
            {
                filterItems.Add(CreateFilterItem(DocumentTypeForFilterEnum.ReceivedInvoice,
                    Resource.Drawable.icon_document_received_invoice,
                    SharedStrings.ReceivedInvoiceReversedName, bindingSet));
            }

            filterItems.Add(CreateFilterItem(DocumentTypeForFilterEnum.Invoice,
                Resource.Drawable.icon_document_issued_invoice, SharedStrings.IssuedInvoiceReversedName,
                bindingSet));

            if (AppFeatureDetection.IsIssuedOfferSupported)
            {
                // Under the Slovak locale the issued-offer row uses its own icon, and every other
                // locale gets the eu variant.
                var imageId = ApplicationLocale.IsSlovak
                    ? Resource.Drawable.icon_document_issued_offer_sk
                    : Resource.Drawable.icon_document_issued_offer_eu;

                filterItems.Add(CreateFilterItem(DocumentTypeForFilterEnum.IssuedOffer, imageId,
                    SharedStrings.IssuedOfferTitle, bindingSet));
            }

            if (AppFeatureDetection.IsReceivedOrderSupported)
            {
                filterItems.Add(CreateFilterItem(DocumentTypeForFilterEnum.ReceivedOrder,
                    Resource.Drawable.icon_document_received_order, SharedStrings.ReceivedOrderReversedName,
                    bindingSet));
            }

            if (AppFeatureDetection.IsReceiptCashTransactionSupported)
            {
                filterItems.Add(CreateFilterItem(DocumentTypeForFilterEnum.ReceiptCashTransaction,
                    2131165380, SharedStrings.ReceiptCashTransactionReversedName,
                    bindingSet));
            }

            if (AppFeatureDetection.IsExpenseCashTransactionSupported)
            {
                filterItems.Add(CreateFilterItem(DocumentTypeForFilterEnum.ExpenseCashTransaction,
                    Resource.Drawable.icon_document_expense_cash_transaction,
                    SharedStrings.ExpenseCashTransactionReversedName, bindingSet));
            }

            if (AppFeatureDetection.IsSaleVoucherSupported)
            {
                // The sale-voucher icon is chosen by locale in the same way as the issued-offer
                // icon.
                var imageId = ApplicationLocale.IsSlovak
                    ? Resource.Drawable.icon_document_sale_voucher_sk
                    : Resource.Drawable.icon_document_sale_voucher_eu;

                filterItems.Add(CreateFilterItem(DocumentTypeForFilterEnum.SaleVoucher, imageId,
                    SharedStrings.SaleVoucher, bindingSet));
            }

            if (AppFeatureDetection.IsIssueSlipSupported)
            {
                filterItems.Add(CreateFilterItem(DocumentTypeForFilterEnum.IssueSlip,
                    Resource.Drawable.icon_document_issued_slip,
                    SharedStrings.IssueSlipTitle, bindingSet));
            }
            
            if (AppFeatureDetection.IsAdvanceInvoiceSupported)
            {
                filterItems.Add(CreateFilterItem(DocumentTypeForFilterEnum.AdvanceInvoice,
                    Resource.Drawable.icon_document_advance_invoice, SharedStrings.IssuedAdvanceInvoiceReversedName,
                    bindingSet));
            }
        }

        /// <summary>
        /// Returns an unattached item that the caller adds to the list. Its Event handler inverts
        /// the Checked value carried in the event args, and the binding below carries that state to
        /// and from the view model.
        /// </summary>
        private FilterAdapter.FilterItem CreateFilterItem(DocumentTypeForFilterEnum documentTypeForFilter,
            int imageId,
            string checkboxText,
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner,
                BusinessPartnerDocumentListDocumentTypeFilterSectionViewModel> bindingSet)
        {
            var item = new FilterAdapter.FilterItem
            {
                Event = (_, args) => { args.Checked = !args.Checked; },
                Icon = imageId,
                Text = checkboxText
            };

            // A separate converter instance is made for each row, and the row's document type is
            // supplied as the conversion parameter rather than stored in the converter.
            var documentTypeCheckValueConverter = new SelectedDocumentTypeCheckValueConverter();

            // Two-way binding lets every row read and write the shared SelectedDocumentTypes
            // value, with the converter parameter telling it which document type this checkbox
            // stands for.
            bindingSet.Bind(item).For(v => v.Checked)
                .To(vm => vm.Filter.SelectedDocumentTypes)
                .TwoWay()
                .WithConversion(documentTypeCheckValueConverter, documentTypeForFilter);

            return item;
        }
    }
}
