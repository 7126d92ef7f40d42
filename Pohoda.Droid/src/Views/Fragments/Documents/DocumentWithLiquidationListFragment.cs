/*
 * Lists documents that carry liquidations, with filtering switched on and sticky section headers
 * over the recycler view. The fragment builds the header decoration from the list adapter and the
 * view model's section info provider. Grouping is therefore decided in the view model, and the
 * fragment only wires it to the list.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Droid.Util;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Fragments.Documents
{
    public abstract class DocumentWithLiquidationListFragment<TDocumentWithLiquidations, TDocumentItem,
            TDocumentWithLiquidationListViewModel, TLiquidation, TDocumentWithLiquidationAgendaFilterModel> :
        DocumentListFragment<TDocumentWithLiquidations, TDocumentItem, TDocumentWithLiquidationListViewModel,
            TDocumentWithLiquidationAgendaFilterModel>
        where TDocumentWithLiquidations : DocumentWithLiquidations<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TDocumentWithLiquidationListViewModel : DocumentWithLiquidationListViewModelBase<
            TDocumentWithLiquidations,
            TDocumentItem, TDocumentWithLiquidationAgendaFilterModel>
        where TLiquidation : Liquidation, new()
        where TDocumentWithLiquidationAgendaFilterModel : DocumentWithLiquidationAgendaFilterModel
    {
        /// <summary>
        /// Turning this on makes the base list fragment treat the agenda as filterable, using the
        /// `DocumentWithLiquidationAgendaFilterModel` type argument.
        /// </summary>
        protected override bool IsFilterable => true;

        /// <summary>
        /// The `as` cast yields null when the adapter is not an `MvxRecyclerViewAdapterWithMenu`,
        /// and that null is passed straight into the decoration.
        /// </summary>
        protected override StickyHeaderDecoration GetStickyHeaderDecoration(MvxRecyclerViewWithMenu recyclerView)
        {
            // Section boundaries and titles come from `ListSectionInfoProvider`, so the view model
            // must be ready before the base class asks for the decoration.
            return new StickyHeaderDecoration((recyclerView.Adapter as MvxRecyclerViewAdapterWithMenu),
                ViewModel.ListSectionInfoProvider);
        }
    }
}
