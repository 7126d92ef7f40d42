/*
 * Builds the sale-voucher summary section of a filter screen, typed to a summary view model over
 * SaleVoucherFilterSummaryModel. The home-currency part first runs the base implementation. It
 * then adds three amount rows: deposit, withdrawal and the combined deposit/withdrawal total. Each
 * row binds an amount and its title. The foreign-currency override is empty, so the base
 * foreign-currency binding is not run.
 */
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionViewModels;
using Android.Views;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class SaleVoucherFilterSummarySectionViewFactory : DocumentFilterSummarySectionViewFactoryBase<SaleVoucherFilterSummaryModel>
    {
        protected override int SectionViewId => Resource.Layout.partial_filter_section_sale_voucher_document_filter_summary;

        protected override void CreateAndBindHomeCurrencySection(View view, MvvmCross.Binding.BindingContext.MvxFluentBindingDescriptionSet<MvvmCross.Binding.BindingContext.IMvxBindingContextOwner, DocumentFilterSummaryViewModel<SaleVoucherFilterSummaryModel>> set)
        {
            // The base call runs first, so the shared home-currency rows are bound before the
            // three sale-voucher rows are set up.
            base.CreateAndBindHomeCurrencySection(view, set);

            var depositTextAndAmount = view.FindViewById(Resource.Id.DepositTextAndAmount);
            // The paddings space the rows: a medium gap above deposit, a small gap under
            // withdrawal, and a small gap above the total. That leaves two small margins between
            // withdrawal and the total.
            depositTextAndAmount.SetPadding(0, ElementMarginMedium, 0, 0);
            InitTextAndAmount(depositTextAndAmount, set, vm => vm.DocumentFilterSummary.TotalAmountDeposit, vm => vm.DocumentFilterSummary.TotalAmountDepositTitle);

            var withdrawalTextAndAmount = view.FindViewById(Resource.Id.WithdrawalTextAndAmount);
            withdrawalTextAndAmount.SetPadding(0, 0, 0, ElementMarginSmall);
            InitTextAndAmount(withdrawalTextAndAmount, set, vm => vm.DocumentFilterSummary.TotalAmountWithdrawal, vm => vm.DocumentFilterSummary.TotalAmountWithdrawalTitle);

            var summaryTextAndAmount = view.FindViewById(Resource.Id.DepositWithdrawalTextAndAmount);
            summaryTextAndAmount.SetPadding(0, ElementMarginSmall, 0, 0);
            InitTextAndAmount(summaryTextAndAmount, set, vm => vm.DocumentFilterSummary.TotalAmountSummary, vm => vm.DocumentFilterSummary.TotalAmountSummaryTitle);
        }

        /// <summary>
        /// Because base is not called, this override replaces the base foreign-currency section
        /// with nothing.
        /// </summary>
        protected override void CreateAndBindForeignCurrencySection(View view, MvvmCross.Binding.BindingContext.MvxFluentBindingDescriptionSet<MvvmCross.Binding.BindingContext.IMvxBindingContextOwner, DocumentFilterSummaryViewModel<SaleVoucherFilterSummaryModel>> set)
        {
            //no specifics, not present for SaleVoucher
        }
    }
}
