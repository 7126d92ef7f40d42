/*
 * Builds a tabbed entity editor: a ViewPager2 and tab strip are filled from the child fragment
 * list that the subclass supplies, and edit state is tied to the toolbar menu. Listeners are
 * attached in OnResume and detached in OnPause, so the view model's error and tab callbacks, and
 * the keyboard hiding on page or drawer changes, only run while the fragment is resumed. To reach
 * those callbacks, its Errors and its save command, the view model is cast to
 * TabbedEditableViewModelBase. A menu item other than a successful save either asks about unsaved
 * changes or leaves edit mode before the base handler runs.
 */
using System;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;
using Pohoda.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.View;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Dialogs;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Fragments
{
	/// <summary>
	/// Implements a fragment base that has tabs, ViewPager and manages edit mode with pane change prompt.
	/// All stack fragments that have tabs should inherit this class.
	/// </summary>
	public abstract class TabbedEditableFragmentBase<TEntity, TViewModel>
		: FragmentBase<TViewModel>, IConfirmLeaveSupportView
		where TEntity : DataMemberWithGuid, new()
		where TViewModel : EntityViewModelBase<TEntity, NavigationParentItemDetail>
	{
		private ViewPager2 viewPager;
		private PageChangeListener pageChangeListener;
		private TabLayout tabLayout;

		protected abstract bool IsSaveButtonEnabledCondition { get; }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			Toolbar.Title = ViewModel.Title;

			this.viewPager = Root.FindViewById<ViewPager2>(Resource.Id.viewpager);
			// ViewPager2 keeps up to two pages on each side of the current one alive, so nearby
			// tabs keep their views when the user switches tabs.
			this.viewPager.OffscreenPageLimit = 2;
			this.tabLayout = Root.FindViewById<TabLayout>(Resource.Id.tabs);

			var fragments = GetChildFragments();

			this.viewPager.Adapter = new MvxFragmentPagerAdapterSingleViewModel(Activity, fragments);
			// Tab titles are read from the same fragment list in order, so the tab at index i
			// shows the Title of the i-th FragmentInfo.
			new TabLayoutMediator(this.tabLayout, this.viewPager, true, true,
				new TabConfigurationStrategy(fragments.Select(x => x.Title))).Attach();

			// Without this flag, OnCreateOptionsMenu is not called and the save item never
			// appears.
			this.HasOptionsMenu = true;
			return this.Root;
		}

		protected abstract System.Collections.Generic.IEnumerable<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo> GetChildFragments();

		private void PageChanged(object sender, int e)
		{
			this.HideKeyboard();
		}

		private void OnDrawerStateChanged(object sender, MvvmCross.Platforms.Android.Views.AppCompat.ActionBarDrawerStateChangeEventArgs e)
		{
			this.HideKeyboard();
		}

		private void HideKeyboard()
		{
			ActionHelper.HideKeyboardFrom(Activity);
		}

		public override void OnResume()
		{
			base.OnResume();
			if (this.ViewModel != null)
			{
				RegisterViewModelListeners();
			}
			RegisterViewListeners();
		}

		public override void OnPause()
		{
			if (this.ViewModel != null)
			{
				UnregisterViewModelListeners();
			}
			UnregisterViewListeners();

			base.OnPause();
		}

		private void RegisterViewListeners()
		{
			// A new listener is made on each resume; the previous one was removed from the pager
			// in OnPause.
			this.pageChangeListener = new PageChangeListener();
			this.pageChangeListener.PageChanged += PageChanged;
			if (DrawerToggle != null)
			{
				DrawerToggle.DrawerStateChanged += OnDrawerStateChanged;
			}

			this.viewPager?.RegisterOnPageChangeCallback(this.pageChangeListener);
		}

		private void UnregisterViewListeners()
		{
			if (DrawerToggle != null)
			{
				DrawerToggle.DrawerStateChanged -= OnDrawerStateChanged;
			}

			// Both may be null if the fragment is paused before its view or listener was ever set
			// up.
			if (this.viewPager != null && this.pageChangeListener != null)
			{
				this.pageChangeListener.PageChanged -= PageChanged;
				this.viewPager.UnregisterOnPageChangeCallback(this.pageChangeListener);
			}
		}

		/// <summary>
		/// Casting through object lets the generic TViewModel be converted; the cast throws
		/// InvalidCastException if the view model does not derive from TabbedEditableViewModelBase.
		/// </summary>
		protected void RegisterViewModelListeners()
        {
			((TabbedEditableViewModelBase<TEntity, NavigationParentItemDetail>)(object)this.ViewModel).NotifyErrorAction = NotifyError;
			((TabbedEditableViewModelBase<TEntity, NavigationParentItemDetail>)(object)this.ViewModel).ActivateTabAction = ViewModelOnActivateTabEvent;
		}

		/// <summary>
		/// Clearing the actions stops the view model from calling into a paused fragment.
		/// </summary>
		protected void UnregisterViewModelListeners()
        {
			((TabbedEditableViewModelBase<TEntity, NavigationParentItemDetail>)(object)this.ViewModel).NotifyErrorAction = null;
			((TabbedEditableViewModelBase<TEntity, NavigationParentItemDetail>)(object)this.ViewModel).ActivateTabAction = null;
		}

		protected virtual void ViewModelOnActivateTabEvent(int tabIndex)
		{
			this.viewPager.CurrentItem = tabIndex;
		}

		protected async void NotifyError()
		{
			// Uses the adapter set in OnCreateView to check each child fragment against the view
			// model's current Errors.
			var adapter = (MvxFragmentPagerAdapterSingleViewModel)this.viewPager.Adapter;
			await adapter.CheckFragmentsForErrors(this.viewPager, ((TabbedEditableViewModelBase<TEntity, NavigationParentItemDetail>)(object)this.ViewModel).Errors);
		}

		/// <summary>
		/// Checks if leaving confirmation should be shown.
		/// </summary>
		/// <returns>Yes if current edit item was changed.</returns>
		public bool IsLeavingConfirmationRequired()
		{
			return ViewModel.WasChanged;
		}

		/// <summary>
		/// Leaving confirmed.
		/// </summary>
		public void LeavingConfirmed()
		{
			ViewModel.Reload();
		}

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			inflater.Inflate(Resource.Menu.menu_edit, menu);
			var saveItem = menu.FindItem(Resource.Id.menu_edit_save);
			// Visibility is read only when the menu is built, so a later change to the condition
			// is not shown until the menu is created again.
			saveItem?.SetVisible(this.IsSaveButtonEnabledCondition);
			saveItem?.SetIcon(Resource.Drawable.ic_done_checked_24dp);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			HideKeyboard();
			switch (item.ItemId)
			{
				case Resource.Id.menu_edit_save:
					// If the command cannot run, the break falls through to the unsaved-changes
					// check below, just as for any other item.
					if (((TabbedEditableViewModelBase<TEntity, NavigationParentItemDetail>)(object)this.ViewModel).MainFabCommand.CanExecute(null))
					{
						((TabbedEditableViewModelBase<TEntity, NavigationParentItemDetail>)(object)this.ViewModel).MainFabCommand.Execute(null);
						return true;
					}
					break;
			}

			// For other items, such as Home, unsaved changes open the discard dialog and consume
			// the event; otherwise edit mode ends and the base class handles the item.
			if (this.IsLeavingConfirmationRequired())
			{
				ShowCancelActionDialog();
				return true;
			}
			else
			{
				ViewModel.IsInEditMode = false;
			}
			return base.OnOptionsItemSelected(item);
		}

		private void ShowCancelActionDialog()
		{
			var builder = MaterialHelper.GetDialogBuilder(Activity);
			builder.SetMessage(SharedStrings.WarningDataLost);
			builder.SetPositiveButton(SharedStrings.DialogConfirmDiscard, (sender, args) =>
			{
				// Confirming only leaves edit mode; the menu item that opened the dialog is not
				// run again, so the user has to select it once more.
				this.ViewModel.IsInEditMode = false;
			});
			builder.SetNegativeButton(SharedStrings.DialogCancelDiscard, (sender, args) =>
			{
				(sender as Android.App.Dialog)?.Dismiss();
			});
			builder.Show();
		}
	}
}
