/*
 * Base list screen for a view model with per-row menus. It sets up a recycler view with dividers
 * and sticky headers, and it asks the view model for the next page when scrolling nears the end of
 * the loaded items. When a row's menu is clicked, it shows a popup built from the view model's
 * action menu holder. It also sets up the toolbar and search menu. The view model is tied in at
 * fixed points: MenuClicked is set when the view is created, Start runs on each resume, and
 * ScrollToPositionAction is set in AddListeners and cleared in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross;
using MvvmCross.Commands;
using Pohoda.Core.DataModels;
using Pohoda.Core.Helpers;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Extensions;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Widgets;
using Velsara.Common.Extensions;

namespace Pohoda.Droid.Views.Fragments
{
    public abstract class ListFragment<TEntity, TListWithMenuViewModel, TInitParameter> : FragmentBase<TListWithMenuViewModel>
        where TEntity: DataMemberWithGuid, new()
        where TListWithMenuViewModel : ListWithMenuViewModelBase<TEntity, TInitParameter>
        where TInitParameter: NavigationParentItemDetail, new()
    {
        private MvxRecyclerViewWithMenu recyclerView;
        private StickyHeaderDecoration stickyHeaderDecoration;
        private bool isConfigurationChanging;
        private LinearLayoutManager layoutManager;
        
        private bool waitingForAction = false;
        
        private AlphaAnimation fadeOut;
        private AlphaAnimation fadeIn;

        /// <summary>
        /// Number of items before the end of the loaded data at which the next page is requested.
        /// </summary>
        public const int LoadThreshold = 75;
        
        /// <summary>
        /// Kept so that a previous popup can be dismissed before a new one is shown, and again when
        /// the configuration changes.
        /// </summary>
        public PopupMenu CurrentlyShownPopupMenu;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            recyclerView = view.FindViewById<MvxRecyclerViewWithMenu>(Droid.Resource.Id.list);

            // Tells the recycler view that changes to its items do not change its own size.
            recyclerView.HasFixedSize = true;
            layoutManager = new LinearLayoutManager(Activity);
            recyclerView.SetLayoutManager(layoutManager);
            recyclerView.AddItemDecoration(new SimpleDividerItemDecor(Activity));
            
            stickyHeaderDecoration = GetStickyHeaderDecoration(recyclerView);
            // Inserted at index 1, which places it after the divider decoration added above.
            recyclerView.AddItemDecoration(stickyHeaderDecoration, 1);

            var listOnScrollListener = new ListOnScrollListener(layoutManager);
            // Each position the scroll listener reports is tested against the paging threshold.
            listOnScrollListener.FirstItemChanged += (_, position) => LoadNextWhenNeeded(position);

            recyclerView.AddOnScrollListener(listOnScrollListener);

            if (ViewModel != null)
            {
                // Row menu clicks reach HandleMenuClicked through this command. It is only wired
                // when a view model exists.
                ViewModel.MenuClicked = new MvxAsyncCommand<ListItemMenuClickEventArgs>(async item => await HandleMenuClicked(item));
            }
            
            Toolbar toolbar = view.FindViewById<Toolbar>(Droid.Resource.Id.toolbar);
            toolbar.Title = ViewModel?.Title;
            (Activity as MainActivity)?.SetSupportActionBar(toolbar);
            
            // Without this, OnCreateOptionsMenu would not be called for this fragment.
            HasOptionsMenu = true;

            // Fades from 0.2 to full opacity over 200 ms. FillAfter keeps the final alpha after
            // the animation ends, and the fade-out below does the reverse in 100 ms.
            fadeIn = new AlphaAnimation(0.2f, 1)
            {
                Duration = 200,
                FillAfter = true
            };

            fadeOut = new AlphaAnimation(1, 0.2f)
            {
                Duration = 100,
                FillAfter = true
            };

            return view;
        }
        
        protected virtual StickyHeaderDecoration GetStickyHeaderDecoration(MvxRecyclerViewWithMenu recyclerViewWithMenu)
        {
            // The adapter is cast with as, so an adapter of any other type reaches the decoration
            // as null.
            return new StickyHeaderDecoration(recyclerViewWithMenu.Adapter as MvxRecyclerViewAdapterWithMenu);
        }

        private async void LoadNextWhenNeeded(int position)
        {
            // Once the view model reports the whole list as loaded, no scroll position triggers
            // another load.
            if (ViewModel.IsListFullyLoaded)
            {
                return;
            }

            // Loads more once the first visible position comes within LoadThreshold of the
            // (Skip + 1) × Take items loaded; with Skip 2 and Take 100 that is any position from 225.
            if (position + LoadThreshold >= (ViewModel.Skip + 1) * ViewModel.Take)
            {
                await ViewModel.LoadNextAsync();
            }
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            try
            {
                isConfigurationChanging = true;
                // The cached headers were built for the old configuration, so they are cleared to
                // be rebuilt, and an open popup anchored to the old layout is dismissed.
                stickyHeaderDecoration.ClearHeaderCache();
                CurrentlyShownPopupMenu?.Dismiss();
            }
            finally
            {
                isConfigurationChanging = false;
            }
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Droid.Resource.Menu.AgendaSearchMenu, menu);
            
            menu.CreateSearchMenuItem(this);
        }

        private async Task HandleMenuClicked(ListItemMenuClickEventArgs args)
        {
            // If the item is not a TEntity, entity is null and is still passed to the view model.
            var entity = args.Item as TEntity;

            // The row's actions come from the view model's action menu holder; the popup is
            // anchored to the row whose menu was clicked.
            IEntityActionMenuHolder menuHolder = await ViewModel.GetEntityActionMenuHolder(entity);
            // When the view model supplies no holder for the row, no popup is shown.
            if (menuHolder == null)
            {
                return;
            }

            // Dismisses any popup already open, so at most one row menu is shown at a time.
            CurrentlyShownPopupMenu?.Dismiss();
            CurrentlyShownPopupMenu = new PopupMenu(Activity, args.Sender as View);
            CurrentlyShownPopupMenu.Menu.CreateMenuItems(menuHolder);
            CurrentlyShownPopupMenu.Show();
        }

        public override void OnResume()
        {
            base.OnResume();

            // Start runs on every resume, not only the first one.
            ViewModel?.Start();
        }

        public override void OnDestroy()
        {
            // Cleared so that the view model no longer holds a delegate into the destroyed
            // fragment.
            ViewModel.ScrollToPositionAction = null;
            
            base.OnDestroy();
        }

        protected override void AddListeners()
        {
            base.AddListeners();

            // Set alongside the base listeners, which lets the view model scroll the list to a
            // given item.
            ViewModel.ScrollToPositionAction = ScrollToPosition;
        }

        private void ScrollToPosition(ScrollListMessageEventArgs args)
        {
            // The null check covers a call made before the view exists.
            recyclerView?.SmoothScrollToPosition(args.ItemPosition);
        }
    }
}
