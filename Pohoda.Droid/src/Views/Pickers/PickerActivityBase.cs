/*
 * Shared base for picker screens that show a list and send the user's choice back through the view
 * model. It builds the search and optional confirm menu, runs the confirm command from the confirm
 * item, and forwards permission results to Xamarin.Essentials and ZXing. Callbacks are handed to
 * the view model at three stages: search deactivation at creation, scrolling and title updates
 * while resumed, and all of them cleared again on pause or destroy. Back and up navigation both
 * end in Close, which subclasses can replace.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels;
using Pohoda.Core.Helpers;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Extensions;
using System;
using System.ComponentModel;
using Xamarin.Essentials;

namespace Pohoda.Droid.Views.Pickers
{
	public abstract class PickerActivityBase<TEntity, TViewModel, TInitParameter>
		: ListActivityBase<TEntity, TViewModel, TInitParameter>
		where TEntity : IGuidSupport
		where TViewModel : GeneralListViewModelBase<TEntity, TInitParameter>, IPickerViewModel
		where TInitParameter : NavigationParentItemDetail, new()
	{
		protected virtual bool HasSaveButton { get; } = true;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			if (ViewModel != null)
			{
				// Lets the view model collapse the toolbar search view; it is cleared in
				// OnDestroy.
				ViewModel.DeactivateSearchAction = DeactivateSearchView;
			}
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			// Order of inflation: search, subclass items, then the confirm item if HasSaveButton
			// is true.
			AddSearchActionMenu(menu);
			CreateAdditionalMenuItems(menu);

			if (HasSaveButton)
				MenuInflater.Inflate(Resource.Menu.menu_confirmtemplate, menu);

			// FindItem returns null when no confirm item was inflated, and the null-conditional
			// call then skips setting the icon.
			var actionSaveTemplate = menu.FindItem(Resource.Id.action_savetemplate);
			actionSaveTemplate?.SetIcon(Resource.Drawable.done);

			menu.CreateSearchMenuItem();

			return base.OnCreateOptionsMenu(menu);
		}

		protected virtual void CreateAdditionalMenuItems(IMenu menu)
		{
		}

		protected virtual void AddSearchActionMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.menu_search, menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			// A confirm item whose command cannot execute falls through to the base handler like
			// any other item.
			if (item.ItemId == Resource.Id.action_savetemplate)
			{
				if (ViewModel.ConfirmCommand.CanExecute(null))
				{
					ViewModel.ConfirmCommand.Execute(null);
					return true;
				}
			}

			return base.OnOptionsItemSelected(item);
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
		{
			// Both handlers get every result, so permission requests from either library, such as
			// the scanner's camera request, are completed.
			Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			ZXing.Net.Mobile.Android.PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);

			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}

		protected override void OnResume()
		{
			base.OnResume();
			if (ViewModel != null)
			{
				// Subscribed on each resume and removed on each pause, so the handler is attached
				// once while the activity is in the foreground.
				ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
				// Lets the view model scroll the list; it stays set after pause and is cleared
				// only in OnDestroy.
				ViewModel.ScrollToPositionAction = ScrollToPosition;
			}
		}

		protected override void OnPause()
		{
			if (ViewModel != null)
			{
				ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
			}

			base.OnPause();
		}

		protected override void OnDestroy()
		{
			if (ViewModel != null)
			{
				// Clearing both callbacks stops the view model from calling into a destroyed
				// activity.
				ViewModel.ScrollToPositionAction = null;
				ViewModel.DeactivateSearchAction = null;
			}

			base.OnDestroy();
		}

		public override bool OnSupportNavigateUp()
		{
			HandleNavigateBack();

			// Returning false after closing stops the system from doing its own up navigation.
			return false;
		}

		public override void OnBackPressed()
		{
			HandleNavigateBack();
		}

		private void HandleNavigateBack()
		{
			NavigateBack();
		}

		protected void NavigateBack()
		{
			Close();
		}

		protected virtual void Close()
		{
			// The view model is told before the activity finishes.
			ViewModel.OnClosed();

			// Calls the inherited implementation directly, since this class overrides
			// OnBackPressed to route back into Close; calling the override here would loop.
			base.OnBackPressed();
		}

		private void ScrollToPosition(ScrollListMessageEventArgs args)
			=> LayoutManager.SmoothScrollToPosition(RecyclerView, new RecyclerView.State(), args.ItemPosition);

		private void DeactivateSearchView()
			=> Toolbar.CollapseActionView();

		private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only Title changes are mirrored, and nothing happens if the toolbar does not exist.
			if (e.PropertyName.Equals(nameof(ViewModel.Title)) && Toolbar != null)
				Toolbar.Title = ViewModel.Title;
		}
	}
}
