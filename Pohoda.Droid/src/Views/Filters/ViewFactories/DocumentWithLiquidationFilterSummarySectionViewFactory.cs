/*
 * Extends the document filter summary view with two extra rows in each currency block: amount to
 * be paid and amount overdue. Each override first lets the base class build and bind its own rows.
 * It then finds the extra row views by id, makes them visible and binds each row's amount and
 * title to the summary model through InitTextAndAmount.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class DocumentWithLiquidationFilterSummarySectionViewFactory :
        DocumentFilterSummarySectionViewFactoryBase<DocumentWithLiquidationFilterSummaryModel>
    {
        protected override void CreateAndBindHomeCurrencySection(View view,
            MvxFluentBindingDescriptionSet
                <IMvxBindingContextOwner, DocumentFilterSummaryViewModel<DocumentWithLiquidationFilterSummaryModel>>
                set)
        {
            // The base call comes first, so the shared home-currency rows are bound before the
            // liquidation rows are added to the same set.
            base.CreateAndBindHomeCurrencySection(view, set);
            var totalToBePaidItemView = view.FindViewById<View>(Resource.Id.totalToBePaidItem);
            // Visibility is forced in code, overriding whatever visibility the layout declares for
            // this row.
            totalToBePaidItemView.Visibility = ViewStates.Visible;
            InitTextAndAmount(totalToBePaidItemView, set,
                vm => vm.DocumentFilterSummary.TotalToBePaid,
                vm => vm.DocumentFilterSummary.TotalToBePaidTitle);

            var totalOverdueItemView = view.FindViewById<View>(Resource.Id.totalOverdueItem);
            totalOverdueItemView.Visibility = ViewStates.Visible;
            InitTextAndAmount(totalOverdueItemView, set, vm => vm.DocumentFilterSummary.TotalOverdue,
                vm => vm.DocumentFilterSummary.TotalOverdueTitle);
        }

        /// <summary>
        /// Mirrors the home-currency override, using the foreign-specific ids and the ForeignTotal
        /// properties. Swapping an id for its home counterpart would show home amounts in the
        /// foreign block.
        /// </summary>
        protected override void CreateAndBindForeignCurrencySection(View view,
            MvxFluentBindingDescriptionSet
                <IMvxBindingContextOwner, DocumentFilterSummaryViewModel<DocumentWithLiquidationFilterSummaryModel>>
                set)
        {
            base.CreateAndBindForeignCurrencySection(view, set);
            var totalToBePaidItemView = view.FindViewById<View>(Resource.Id.totalForeignToBePaidItem);
            totalToBePaidItemView.Visibility = ViewStates.Visible;
            InitTextAndAmount(totalToBePaidItemView, set,
                vm => vm.DocumentFilterSummary.ForeignTotalToBePaid,
                vm => vm.DocumentFilterSummary.ForeignTotalToBePaidTitle);

            var totalOverdueItemView = view.FindViewById<View>(Resource.Id.totalForeignOverdueItem);
            totalOverdueItemView.Visibility = ViewStates.Visible;
            InitTextAndAmount(totalOverdueItemView, set, vm => vm.DocumentFilterSummary.ForeignTotalOverdue,
                vm => vm.DocumentFilterSummary.ForeignTotalOverdueTitle);
        }
    }
}
