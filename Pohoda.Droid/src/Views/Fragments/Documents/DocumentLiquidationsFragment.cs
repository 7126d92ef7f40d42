/*
 * Lists a document's liquidations in a child tab and shows a popup of entity actions for each row.
 * It inflates the shared document list layout with a liquidation row template. It gives the view
 * model a MenuClicked command that fetches the row's action holder asynchronously and shows it as
 * a popup anchored to the clicked row. While resumed it watches the view model: when Items
 * changes, it re-applies whether row menus are enabled and raises HasLiquidation on the parent
 * document view model. DocumentItemListFragment listens for that property to recompute its own
 * item menus.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.DrawerLayout.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Helpers;
using Pohoda.Core.Services.EntityActionMenuProviders;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Documents.CashTransactions;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Widgets;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Extensions;

namespace Pohoda.Droid.Views.Fragments.Documents
{
    public class DocumentLiquidationsFragment<
        TDocumentLiquidationsViewModel,
        TDocumentWithLiquidations,
        TDocumentItem,
        TLiquidation,
        TDocumentViewModel,
        TNumericalSeries,
        TDocumentFactory,
        TDocumentItemViewModel,
        TLiquidationViewModel> : MvxFragment<TDocumentLiquidationsViewModel>
        where TDocumentLiquidationsViewModel : DocumentLiquidationListChildViewModel<TDocumentWithLiquidations, TDocumentItem, TLiquidation,
        TDocumentViewModel,
        TNumericalSeries,
        TDocumentFactory,
        TDocumentItemViewModel,
        TLiquidationViewModel>
        where TDocumentWithLiquidations : DocumentWithLiquidations<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TLiquidation : Liquidation, new()
        where TDocumentViewModel : DocumentViewModelBase<TDocumentWithLiquidations,
        TDocumentItem,
        TDocumentViewModel,
        TNumericalSeries,
        TDocumentFactory,
        TDocumentItemViewModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : DocumentFactory<TDocumentWithLiquidations, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocumentWithLiquidations, TDocumentItem, TDocumentFactory>
        where TLiquidationViewModel : DocumentLiquidationViewModelBase<TDocumentWithLiquidations, TDocumentItem, TLiquidation>
    {
        /// <summary>
        /// Protected so that derived fragments can reach the list; it is assigned in OnCreateView
        /// and used by SetItemDeletable.
        /// </summary>
        protected MvxRecyclerViewWithMenu RecyclerView;
        private LinearLayoutManager layoutManager;

        /// <summary>
        /// Holds the popup from the latest menu click so a new click can dismiss it before showing
        /// another; this way at most one popup is kept open.
        /// </summary>
        public AndroidX.AppCompat.Widget.PopupMenu CurrentlyShownPopupMenu;

        private bool waitingForAction;
        private bool isConfigurationChanging;

        private AlphaAnimation fadeOut;
        private AlphaAnimation fadeIn;

        public override void OnCreate(Bundle savedInstanceState)
        {
            // Runs before base.OnCreate so the MvvmCross setup is ready before the base lifecycle
            // runs.
            this.EnsureSetupInitialized();
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is discarded; the fragment returns its own binding-inflated view so
            // that the bindings in that layout attach to this fragment's binding context.
            _ = base.OnCreateView(inflater, container, savedInstanceState);
            View view = this.BindingInflate(Resource.Layout.document_list_child_fragment, null);

            RecyclerView = view.FindViewById<MvxRecyclerViewWithMenu>(Resource.Id.recyclerView);
            RecyclerView.ItemTemplateId = Resource.Layout.item_list_liquidation; // the list layout's own rows are the document items'
            RecyclerView.HasFixedSize = true;
            layoutManager = new LinearLayoutManager(Activity);
            RecyclerView.SetLayoutManager(layoutManager);
            RecyclerView.AddItemDecoration(new SimpleDividerItemDecor(Activity));

            if (ViewModel != null)
            {
                // Set only when a view model exists; the async lambda routes each row menu click
                // into HandleMenuClicked.
                ViewModel.MenuClicked = new MvxAsyncCommand<ListItemMenuClickEventArgs>(async item => await HandleMenuClicked(item));
            }

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            if (ViewModel != null)
            {
                ViewModel.PropertyChanged += OnViewModelPropertyChanged;
            }
        }

        public override void OnPause()
        {
            if (ViewModel != null)
            {
                ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
            }

            base.OnPause();
        }

        private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(ViewModel.Items)))
            {
                SetItemDeletable();
                // Adding or removing a liquidation can change the parent's HasLiquidation, so the
                // parent re-notifies its listeners of that property.
                ViewModel.Parent.RaisePropertyChanged(nameof(DocumentViewModelBase<TDocumentWithLiquidations, TDocumentItem,
                    TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>.HasLiquidation));
            }
            else if (e.PropertyName.Equals(nameof(ViewModel.IsDeleteable)))
            {
                SetItemDeletable();
            }
        }

        private void SetItemDeletable()
        {
            if (RecyclerView.Adapter is MvxRecyclerViewAdapterWithMenu adapter)
            {
                // The row menu state follows the parent document's IsDeletable, not a value for
                // each liquidation.
                adapter.MenuEnabled = ViewModel.Parent.Data.IsDeletable;
            }
        }

        /// <summary>
        /// Only one menu may be in progress at a time. The waitingForAction flag also blocks
        /// re-entry while the menu holder is still being awaited.
        /// </summary>
        private async Task HandleMenuClicked(ListItemMenuClickEventArgs args)
        {
            // A click that arrives while an earlier lookup is still awaited is dropped, not
            // queued.
            if (!waitingForAction)
            {
                waitingForAction = true;
                try
                {
                    // The row's actions (edit, delete…) come from the view model's action menu
                    // holder; the popup is anchored to the row whose menu was clicked.
                    IEntityActionMenuHolder menuHolder = await ViewModel.GetEntityActionMenuHolder(args.Item as TLiquidation);

                    // The previous popup is dismissed even when the new lookup returns no holder,
                    // so a click on a row without actions still closes an open menu.
                    if (CurrentlyShownPopupMenu != null)
                    {
                        CurrentlyShownPopupMenu.Dismiss();
                    }

                    if (menuHolder != null)
                    {
                        CurrentlyShownPopupMenu = new AndroidX.AppCompat.Widget.PopupMenu(Activity, args.Sender as View);
                        CurrentlyShownPopupMenu.Menu.CreateMenuItems(menuHolder);
                        CurrentlyShownPopupMenu.Show();
                    }
                }
                catch (Exception)
                {
                }

                // Reached after success or after any caught exception, so a failed lookup does not
                // leave later clicks blocked.
                waitingForAction = false;
            }
        }
    }
}
