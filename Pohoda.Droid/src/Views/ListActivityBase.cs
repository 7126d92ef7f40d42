/*
 * Base for paged list screens. It sets the content view from GetContentView, sets up the recycler
 * view with a layout manager and optional dividers, and puts the view model's title in the
 * toolbar. A scroll listener reports the last visible position, and LoadNextWhenNeeded uses it to
 * request the next page from the view model once the user nears the end of the loaded items.
 */
using System;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using Pohoda.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views
{
	public abstract class ListActivityBase<TEntity, TViewModel, TInitParameter> : AppCompatActivityBase<TViewModel> where TEntity : IGuidSupport where TViewModel : GeneralListViewModelBase<TEntity, TInitParameter> where TInitParameter : NavigationParentItemDetail, new()
	{
		protected MvxRecyclerViewWithMenu RecyclerView;
		protected LinearLayoutManagerWithSmoothScrolling LayoutManager;
		protected AndroidX.AppCompat.Widget.Toolbar Toolbar;

		#region Abstract methods

		/// <summary>
		/// Layout resource for the screen; it must contain the recycler view and toolbar ids looked
		/// up in OnCreate.
		/// </summary>
		protected abstract int GetContentView();

		#endregion

		#region Virtual methods

		protected virtual bool IsLoadMoreSupported => true;

		protected virtual bool ShouldAddItemDivider => true;

		private async void LoadNextWhenNeeded(int position)
		{
			var itemCount = RecyclerView.GetAdapter()?.ItemCount ?? 0;
			// Example: with 50 loaded items and Take 20, loading starts at position 50 - (20 - 10)
			// = 40. When no more items than Take are loaded, the threshold is 0, so any reported
			// position qualifies.
			var nextLoadTriggerCount = itemCount > ViewModel.Take ? itemCount - (ViewModel.Take - 10) : 0;

			if (position >= nextLoadTriggerCount && !ViewModel.IsLoadListInProgress && !ViewModel.IsListFullyLoaded && IsLoadMoreSupported)
			{
				// The flag is set before awaiting, so scroll events that arrive during the load
				// see it and start no second request.
				ViewModel.IsLoadListInProgress = true;
				await ViewModel.LoadNextAsync();
			}
		}

		#endregion

		#region Protected methods

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(GetContentView());

			RecyclerView = FindViewById<MvxRecyclerViewWithMenu>(Resource.Id.MVxRecyclerView);
			// The LayoutManager field is created here and returned by default from
			// GetLayoutManager. The scroll listener gets the same manager as the recycler view, so
			// positions come from the manager actually in use.
			LayoutManager = new LinearLayoutManagerWithSmoothScrolling(this);

			var layoutManager = GetLayoutManager();
			RecyclerView.SetLayoutManager(layoutManager);

			if (ShouldAddItemDivider)
			{
				RecyclerView.AddItemDecoration(new SimpleDividerItemDecor(this));
			}

			var listScrollListener = new ListOnScrollListener(layoutManager);
			listScrollListener.LastVisibleItemChanged += (_, position) => LoadNextWhenNeeded(position);

			RecyclerView.AddOnScrollListener(listScrollListener);
			// Only an adapter that supports menus is switched into selection mode and redrawn.
			if (RecyclerView.Adapter is MvxRecyclerViewAdapterWithMenu adapter)
			{
				adapter.SelectionMode = true;
				adapter.NotifyDataSetChanged();
			}

			Toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.EditEntityTabbedActivityToolbar);

			Toolbar.Title = ViewModel.Title;
			SetSupportActionBar(Toolbar);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
		}

		protected virtual LinearLayoutManager GetLayoutManager()
		{
			return LayoutManager;
		}

		#endregion
	}
}
