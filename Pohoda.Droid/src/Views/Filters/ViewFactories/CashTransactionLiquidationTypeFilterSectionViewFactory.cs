/*
 * Builds the Android view for the filter section that picks liquidation and cash-transaction
 * records. It names the section's layout resource, then AddSpecificViews finds two checkboxes in
 * the inflated view and hands each to the base class's InitCheckbox with its label and the filter
 * flag it binds to.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class CashTransactionLiquidationTypeFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase
        <CashTransactionLiquidationTypeFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout.filter_section_cash_transaction_liquidationtype;

        protected override void AddSpecificViews(Context context, View view,
            CommonBindingContextOwner commonBindingContextOwner,
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, CashTransactionLiquidationTypeFilterSectionViewModel> @set)
        {
            var cbLiquidation = view.FindViewById(Resource.Id.cbLiquidation);
            var cbCashTransaction = view.FindViewById(Resource.Id.cbCashTransaction);
            
            // Each checkbox is tied to its own boolean on the shared Filter object, so the two
            // flags change independently of each other.
            InitCheckbox(cbLiquidation, SharedStrings.InvoiceLiquidation, @set, 
                vm => vm.Filter.IsLiquidation);
            
            InitCheckbox(cbCashTransaction, SharedStrings.CashTransaction, @set, 
                vm => vm.Filter.IsCashTransaction);
        }
    }
}
