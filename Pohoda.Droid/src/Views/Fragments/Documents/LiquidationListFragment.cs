/*
 * Extends the document list for documents that carry liquidations and makes it filterable. It adds
 * a pay row action. Documents in a foreign currency are liquidated at once with a standalone
 * liquidation. For other documents a dialog lets the user choose a standalone liquidation or one
 * through a cash transaction, and the choice is passed on to the list view model.
 */
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Widgets;
using Pohoda.Core;
using Pohoda.Core.Providers;
using MvvmCross;

namespace Pohoda.Droid.Views.Fragments.Documents
{
    /// <summary>
    /// The extra TLiquidation parameter ties the document, the list view model and the agenda
    /// filter model to the same liquidation type.
    /// </summary>
    public abstract class
        DocumentWithLiquidationListFragment<TDocumentWithLiquidations, TDocumentItem, TDocumentViewModel,
            TDocumentWithLiquidationListViewModel,
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TLiquidation,
            TDocumentWithLiquidationAgendaFilterModel> : DocumentListFragment<TDocumentWithLiquidations, TDocumentItem,
        TDocumentViewModel,
        TDocumentWithLiquidationListViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel,
        TDocumentWithLiquidationAgendaFilterModel>
        where TDocumentWithLiquidations : DocumentWithLiquidations<TDocumentItem, TLiquidation>, new()
        where TDocumentItem : DocumentItem, new()
        where TDocumentViewModel :
        DocumentViewModelBase<TDocumentWithLiquidations, TDocumentItem, TDocumentViewModel, TNumericalSeries,
            TDocumentFactory,
            TDocumentItemViewModel>
        where TDocumentWithLiquidationListViewModel :
        DocumentWithLiquidationListViewModelBase<TDocumentWithLiquidations, TDocumentItem, TDocumentViewModel,
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TLiquidation,
            TDocumentWithLiquidationAgendaFilterModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : Core.DataFactory.DocumentFactory<TDocumentWithLiquidations, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocumentWithLiquidations, TDocumentItem,
            TDocumentFactory>
        where TLiquidation : Liquidation<TLiquidation>, new()
        where TDocumentWithLiquidationAgendaFilterModel : DocumentWithLiquidationAgendaFilterModel
    {
        protected override bool IsFilterable => true;

        // Copy, preview, share and PDF receipt printing are tried first through the document list
        // base. Only then is the pay action checked here.
        protected override async Task<bool> HandleActions(string actionName, TDocumentWithLiquidations item)
        {
            if (await base.HandleActions(actionName, item))
            {
                return true;
            }

            if (actionName.Equals(SharedStrings.ListItemActionPay))
            {
                // A document in a foreign currency never gets the choice dialog. It goes straight
                // to a standalone liquidation.
                if (ViewModel.IsDocumentInForeignCurrency(item))
                {
                    await ViewModel.LiquidateDocumentWithStandaloneLiquidation(item);
                }
                else
                {
                    // The dialog returns at once. The liquidation happens later, in the item-click
                    // handler, and the action counts as handled even if the user closes the dialog
                    // without choosing.
                    ShowChooseLiquidationTypeDialog(item);
                }

                return true;
            }

            return await base.HandleActions(actionName, item);
        }

        // Builds a two-row list dialog with icons. The labels and icon IDs must stay in the same
        // order, because the clicked index selects the liquidation type.
        private void ShowChooseLiquidationTypeDialog(TDocumentWithLiquidations item)
        {
            var builder = MaterialHelper.GetDialogBuilder(Activity);
            var items = new[]
            {
                SharedStrings.LiquidationTypeStandalone,
                SharedStrings.LiquidationTypeWithCashTransaction
            };
            var iconIds = new System.Collections.Generic.List<int>()
            {
                Resource.Drawable.outline_pay_white_18dp,
                Resource.Drawable.baseline_cash_multiple_white_24dp
            };

            var adapter = new ArrayAdapterWithIcons(Activity, items, iconIds);

            builder.SetTitle(SharedStrings.ActionPayTitle);
            // The builder gets an empty click listener. Selection is handled through the adapter's
            // ItemClick event, which is subscribed after Show so the handler can dismiss this
            // exact dialog.
            builder.SetAdapter(adapter, (_, _) => { });

            var dialog = builder.Show();
            adapter.ItemClick += async (_, x) =>
            {
                dialog.Dismiss();
                // Index 0 is the standalone row and index 1 the cash-transaction row, matching the
                // order of the items array. Any other index does nothing.
                switch (x)
                {
                    case 0:
                        await ViewModel.LiquidateDocumentWithStandaloneLiquidation(item);
                        break;
                    case 1:
                        await ViewModel.LiquidateDocumentWithCashTransaction(item);
                        break;
                }
            };
        }
    }
}
