/*
 * Shows a document's items in a list tab and enables each row's action menu only while the parent
 * document view model reports that significant item data can be edited. The recycler view is set
 * up at view creation, where the menu state is first applied and a pending request to open the
 * items menu is honoured once. While resumed, the fragment listens to the parent's PropertyChanged
 * and recomputes the menu state when edit mode, liquidation or export status changes. It also
 * hands the view model a callback that opens the hosting activity's items menu.
 */
using System;
using System.ComponentModel;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Util;
using Pohoda.Droid.Widgets;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.CashTransactions;
using Android.Runtime;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Droid.Views.Fragments.Documents
{
    public abstract class DocumentItemListFragment<TDocumentItemListViewModel, TDocument, TDocumentItem, TDocumentViewModel,
        TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        : EntityEditableChildTabFragmentBase<TDocument, TDocumentItemListViewModel, TDocumentViewModel,
            NavigationParentItemDetail>
        where TDocumentItemListViewModel : DocumentItemListChildViewModelBase<TDocument, TDocumentItem, TDocumentViewModel,
        TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TDocumentViewModel : DocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel,
        TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>

    {
        private MvxRecyclerViewWithMenu recyclerView;
        private LinearLayoutManager layoutManager;

        protected override int LayoutId => Resource.Layout.document_list_child_fragment;

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            // Runs before base.OnCreate so the MvvmCross setup is ready before the base lifecycle
            // runs.
            this.EnsureSetupInitialized();
            base.OnCreate(savedInstanceState);
        }

        public override void OnPause()
        {
            if (ViewModel != null)
            {
                if (ViewModel.Parent != null)
                {
                    ViewModel.Parent.PropertyChanged -= Parent_PropertyChanged;
                }

                ViewModel.OpenMenuAction = ViewModel_OpenMenu;
            }

            base.OnPause();
        }

        public override void OnResume()
        {
            base.OnResume();

            if (ViewModel != null)
            {
                if (ViewModel.Parent != null)
                {
                    // Subscribed on resume and unsubscribed on pause and destroy, so the list
                    // reacts to parent changes only while it is in the foreground.
                    ViewModel.Parent.PropertyChanged += Parent_PropertyChanged;
                }

                ViewModel.OpenMenuAction = ViewModel_OpenMenu;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            System.GC.Collect();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            if (ViewModel != null)
            {
                if (ViewModel.Parent != null)
                {
                    ViewModel.Parent.PropertyChanged -= Parent_PropertyChanged;
                }

                // Clearing the callback on destroy means the view model no longer holds a delegate
                // bound to this destroyed fragment.
                ViewModel.OpenMenuAction = null;
            }
        }

        /// <summary>
        /// Does nothing unless the hosting activity implements IOpenableMenu.
        /// </summary>
        private void ViewModel_OpenMenu()
        {
            (Activity as IOpenableMenu)?.OpenItemsMenu();
        }

        private void Parent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these three parent properties trigger a recompute; other property names are
            // ignored.
            if (e.PropertyName.Equals(nameof(ViewModel.Parent.IsInEditMode))
                || e.PropertyName.Equals(nameof(ViewModel.Parent.HasLiquidation))
                || e.PropertyName.Equals(nameof(ViewModel.Parent.Exported)))
            {
                if (recyclerView == null)
                {
                    return;
                }

                if (!(recyclerView.Adapter is MvxRecyclerViewAdapterWithMenu adapter))
                {
                    return;
                }

                adapter.MenuEnabled = ViewModel.Parent.CanEditDocumentItemSignificantData;
                // Rebinds every row so each menu affordance reflects the new MenuEnabled value.
                adapter.NotifyDataSetChanged();
            }
        }

        protected override void AdditionalViewCreation(View view)
        {
            base.AdditionalViewCreation(view);

            recyclerView = view.FindViewById<MvxRecyclerViewWithMenu>(Resource.Id.recyclerView);
            recyclerView.HasFixedSize = true;
            layoutManager = new LinearLayoutManager(Activity);
            recyclerView.SetLayoutManager(layoutManager);
            recyclerView.AddItemDecoration(new SimpleDividerItemDecor(Activity));

            // Applies the initial menu state when the adapter supports menus and the parent view
            // model exists; later changes arrive through Parent_PropertyChanged.
            if (recyclerView.Adapter is MvxRecyclerViewAdapterWithMenu menuAdapter && ViewModel?.Parent != null)
            {
                CheckMenuEnabled(menuAdapter);
            }

            if (ViewModel != null)
            {
                if (ViewModel.OpenItemsMenu)
                {
                    ViewModel_OpenMenu();
                }

                // The flag is consumed whether or not it was set, so one request opens the menu
                // once rather than on every later view creation.
                ViewModel.OpenItemsMenu = false;
            }

            view.FindViewById(Resource.Id.sellingPriceView)
                .UpdateSellingPriceViewArrow(Resources, false);
        }

        private void CheckMenuEnabled(MvxRecyclerViewAdapterWithMenu adapter)
        {
            adapter.MenuEnabled = ViewModel.Parent.CanEditDocumentItemSignificantData;
            adapter.NotifyDataSetChanged();
        }
    }
}
