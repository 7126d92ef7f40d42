/*
 * Builds the filter section for choosing the direction of a cash transaction. It names the layout
 * resource and binds its two checkboxes, receipt and issue, through the base class's InitCheckbox
 * to the matching boolean flags on the view model's Filter.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Pohoda.Core;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class CashTransactionTypeFilterSectionViewFactory : FilterSectionWithToggleSupportViewFactoryBase
        <CashTransactionTypeFilterSectionViewModel>
    {
        protected override int SectionViewId => Resource.Layout.filter_section_cash_transaction_type;

        protected override void AddSpecificViews(Context context, View view,
            CommonBindingContextOwner commonBindingContextOwner,
            MvxFluentBindingDescriptionSet<IMvxBindingContextOwner, CashTransactionTypeFilterSectionViewModel> @set)
        {
            var cbReceipt = view.FindViewById(Resource.Id.cbReceipt);
            var cbIssue = view.FindViewById(Resource.Id.cbIssue);
            
            // The two flags are separate properties, so both directions, one of them or neither
            // can be selected at once.
            InitCheckbox(cbReceipt, SharedStrings.Receipt, @set, 
                vm => vm.Filter.IsReceipt);
            
            InitCheckbox(cbIssue, SharedStrings.Issue, @set, 
                vm => vm.Filter.IsIssue);
        }
    }
}
