/*
 * Shared base for issued invoice activities with liquidations. It narrows the generic
 * document-with-liquidation activity through its type constraints and changes one behaviour. When
 * the liquidations child view model reports the document fully liquidated, both liquidation
 * floating buttons are hidden and the base visibility logic is skipped. Otherwise the base decides
 * as usual, given the same paid flag.
 */
namespace Pohoda.Droid.Views.Documents
{
    using Pohoda.Core.DataModels;
    using Pohoda.Core.DataModels.Liquidations;
    using Pohoda.Core.ViewModels.Documents;

    [global::Android.App.Activity(Label = "IssuedInvoiceActivityBase")]
    public abstract class IssuedInvoiceActivityBase<TDocument, TDocumentItem, TViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TLiquidation, TLiquidationViewModel> : DocumentWithLiquidationActivityBase<TDocument, TDocumentItem, TViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TLiquidation, TLiquidationViewModel>
        where TDocument : DocumentWithLiquidations<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TViewModel : DocumentWithLiquidationViewModelBase<TDocument,
            TDocumentItem,
            TLiquidation,
            TLiquidationViewModel,
            TViewModel,
            TNumericalSeries,
            TDocumentFactory,
            TDocumentItemViewModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : Core.DataFactory.AccountableDocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
        where TLiquidation : global::Pohoda.Core.DataModels.Liquidation, new()
        where TLiquidationViewModel : DocumentLiquidationViewModelBase<TDocument, TDocumentItem, TLiquidation>
    {
        protected override void ResolveTabLiquidationFabVisibility(bool paid = false)
        {
            // Gone rather than Invisible, so the hidden buttons take no layout space; returning
            // early means the base logic does not run at all in the fully liquidated case.
            if(ViewModel.LiquidationsChildViewModel.IsFullyLiquidated)
            {
                FabLiqMenu.Visibility = global::Android.Views.ViewStates.Gone;
                FabLiq.Visibility = global::Android.Views.ViewStates.Gone;
                return;
            }
            base.ResolveTabLiquidationFabVisibility(paid);
        }
    }
}
