/*
 * Builds the document-type section of the sale-voucher filter screen. It finds seven checkboxes in
 * its layout and passes each to InitCheckbox with an icon, a shared label and a boolean on the
 * view model's Filter. The types are sale voucher, deposit, withdrawal, refunding document,
 * refunding without binding, refunded and partially refunded. The icon of the sale-voucher box
 * depends on the application locale.
 */
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Util;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class SaleVoucherTypeFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase<SaleVoucherTypeFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout.partial_filter_section_sale_voucher_type;

        protected override void AddSpecificViews(Context context, View view, CommonBindingContextOwner commonBindingContextOwner, MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, SaleVoucherTypeFilterSectionViewModel> set)
        {
            var showSaleVoucher = view.FindViewById(Resource.Id.ShowSaleVoucherCheckbox);
            var showDeposit = view.FindViewById(Resource.Id.ShowDepositCheckbox);
            var showWithdrawal = view.FindViewById(Resource.Id.ShowWithdrawalCheckbox);
            // These two boxes are found under ids named ShowOrderCheckbox and
            // ShowPermanentCheckbox, but they bind to the refunding-document flags. Changing the
            // layout ids means updating these lookups.
            var showRefundingDocument = view.FindViewById(Resource.Id.ShowOrderCheckbox);
            var showRefundingDocumentWithoutBinding = view.FindViewById(Resource.Id.ShowPermanentCheckbox);
            var showRefundedDocument = view.FindViewById(Resource.Id.ShowRefundedDocumentCheckbox);
            var showPartiallyRefunded = view.FindViewById(Resource.Id.ShowPartiallyRefundedDocumentCheckbox);

            // For example, with a Slovak locale the sale-voucher box shows baseline_receipt_24px,
            // and with any other locale it shows invoice_48px.
            var showSaleVoucherDrawable = ApplicationLocale.IsSlovak ? Resource.Drawable.baseline_receipt_24px : Resource.Drawable.invoice_48px;

            // Only this checkbox takes a locale-dependent icon; the six below use fixed drawables.
            InitCheckbox(showSaleVoucher, showSaleVoucherDrawable, SharedStrings.SaleVoucher, set, vm => vm.Filter.IsSaleVoucher);
            // Deposit and withdrawal are separate flags, so each can be included or excluded on
            // its own.
            InitCheckbox(showDeposit, Resource.Drawable.baseline_add_24px, SharedStrings.SaleVoucherType_Deposit, set, vm => vm.Filter.IsDeposit);
            InitCheckbox(showWithdrawal, Resource.Drawable.baseline_remove_24px, SharedStrings.SaleVoucherType_Withdrawal, set, vm => vm.Filter.IsWithdrawal);
            InitCheckbox(showRefundingDocument, Resource.Drawable.baseline_repeat_24px, SharedStrings.SaleVoucherRefundingDocument, set, vm => vm.Filter.IsRefundingDocument);
            InitCheckbox(showRefundingDocumentWithoutBinding, Resource.Drawable.baseline_repeat_one_24px, SharedStrings.SaleVoucherRefundingDocumentWithoutBinding, set, vm => vm.Filter.IsRefundingDocumentWithoutBinding);
            InitCheckbox(showRefundedDocument, Resource.Drawable.repeat_two_tone_24px, SharedStrings.SaleVoucherRefundedDocument, set, vm => vm.Filter.IsRefundedDocument);
            // Partially refunded documents have their own flag, IsPartiallyRefundedDocument,
            // separate from IsRefundedDocument.
            InitCheckbox(showPartiallyRefunded, Resource.Drawable.sync_problem_24px, SharedStrings.SaleVoucherPartiallyRefundedDocument, set, vm => vm.Filter.IsPartiallyRefundedDocument);
        }
    }
}
