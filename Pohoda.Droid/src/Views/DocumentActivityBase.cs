/*
 * Provides the shared screen for editing a document, with tabbed pages in a ViewPager2 that
 * subclasses fill through GetFragments. Page changes arrive through a listener that is registered
 * in OnResume and removed in OnPause. Each page change updates the floating item menu, hides the
 * keyboard and stores the page index in the view model. View model property changes either re-run
 * that page logic, refresh the options menu, or rebuild all fragments while keeping the current
 * tab. OpenItemsMenu and PageChanged share the MenuIsOpen flag to keep the item menu open across a
 * page change.
 */
using System;
using System.ComponentModel;
using System.Linq;
using AndroidX.ViewPager2.Widget;
using AndroidX.ViewPager.Widget;
using Android.OS;
using Android.Views.Animations;
using Clans.Fab;
using Google.Android.Material.Tabs;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Widgets;
using Microsoft.Extensions.Logging;

namespace Pohoda.Droid.Views
{
	public abstract class DocumentActivityBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel> : EntityTabbedActivity<TDocument, TDocumentViewModel, NavigationParentItemDetail>, IOpenableMenu where TDocument : Document<TDocumentItem>, new() where TDocumentItem : DocumentItem, new() where TDocumentViewModel : DocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel> where TNumericalSeries : NumericalSeriesBase, new() where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new() where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
	{
		#region Protected Fields

		protected ViewPager2 ViewPager;
		protected TabLayout TabLayout;
		protected FloatingActionMenu FabItem;
		/// <summary>
		/// Set by OpenItemsMenu and cleared by the next PageChanged call on the items page, which
		/// also reopens the menu.
		/// </summary>
		protected bool MenuIsOpen = false;

		#endregion

		#region Private Fields

		/// <summary>
		/// A fresh listener is created on every resume, and this field keeps it so the matching
		/// pause can detach the same instance.
		/// </summary>
		private PageChangeListener pageChangeListener;

		#endregion

		#region Protected Methods

		/// <summary>
		/// Receives ViewModel.IsInEditMode. Each fragment's Title becomes the label of its tab, in
		/// the same order as the pages.
		/// </summary>
		protected abstract System.Collections.Generic.IEnumerable<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo> GetFragments(bool isEnabled);

		protected override void InitUISpecific(Bundle bundle)
		{
			ViewPager = FindViewById<ViewPager2>(Resource.Id.EditDocumentViewPager);
			TabLayout = FindViewById<TabLayout>(Resource.Id.EdiDocumentTabLayout);
			FabItem = FindViewById<FloatingActionMenu>(Resource.Id.fab_item);

			SetViewPagerOffScreenPageLimit(ViewPager);

			AttachFragments();
		}

		/// <summary>
		/// Replaces the pager adapter with a new one built from the current edit mode, then links
		/// the tab strip to the pager so the titles match the page order. Calling it again discards
		/// the previous fragments.
		/// </summary>
		private void AttachFragments()
		{
			var fragments = GetFragments(ViewModel.IsInEditMode);
			ViewPager.Adapter = new MvxFragmentPagerAdapterSingleViewModel(this, fragments);

			var tabLayoutMediator = new TabLayoutMediator(TabLayout, ViewPager, true, true, new TabConfigurationStrategy(fragments.Select(x => x.Title)));
			tabLayoutMediator.Attach();
		}

		/// <summary>
		/// Hides the floating item menu on every page except the items tab. On that tab the menu is
		/// shown only when the view model allows editing item data, slid back to its resting
		/// position, and reopened if OpenItemsMenu set the flag. The page index is compared with
		/// the DocumentViewModelTab.Items value, so the fragment order must follow that enum.
		/// </summary>
		protected virtual void PageChanged(object sender, int i)
		{
			if (i != (int)DocumentViewModelTab.Items)
			{
				FabItem.Visibility = Android.Views.ViewStates.Gone;
			}
			else
			{
				FabItem.Visibility = ViewModel.CanEditDocumentItemSignificantData ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;

				if (FabItem.Visibility == Android.Views.ViewStates.Visible)
				{
					FabItem.Animate()?.TranslationY(0)?
						.SetInterpolator(new LinearInterpolator())?
					    .Start();
				}

				if (MenuIsOpen)
				{
					FabItem.Open(false);
				}

				MenuIsOpen = false;
			}

			// Records the page in the view model for every page, including pages where the menu is
			// hidden.
			ViewModel.SelectedPage = i;
		}

		/// <summary>
		/// Rebuilds the pages so fragments reflect the new edit mode. It then returns to the tab
		/// that was showing before, without animation.
		/// </summary>
		protected override void EnableUISpecific(bool isEnabled)
		{
			var current = ViewPager.CurrentItem;

			AttachFragments();

			ViewPager.SetCurrentItem(current, false);
		}

		protected override void OnResume()
		{
			base.OnResume();

			// Refreshes the options menu on every resume, so its items match the current view
			// model state.
			InvalidateOptionsMenu();
			RegisterViewListeners();
		}

		/// <summary>
		/// Detaches the page listener before the base pause. Because each resume attaches a new
		/// one, this pairing keeps handlers from piling up.
		/// </summary>
		protected override void OnPause()
		{
			UnregisterViewListeners();

			base.OnPause();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			GC.Collect();
		}

		private void RegisterViewListeners()
		{
			pageChangeListener = new PageChangeListener();
			pageChangeListener.PageChanged += PageChanged;
			pageChangeListener.PageChanged += HideKeyboard;

			ViewPager?.RegisterOnPageChangeCallback(pageChangeListener);
		}

		private void UnregisterViewListeners()
		{
			// Skips detaching when no pager exists or no listener was registered yet.
			if (ViewPager != null && pageChangeListener != null)
			{
				pageChangeListener.PageChanged -= PageChanged;
				pageChangeListener.PageChanged -= HideKeyboard;

				ViewPager.UnregisterOnPageChangeCallback(pageChangeListener);
			}
		}

		protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			base.ViewModelOnPropertyChanged(sender, propertyChangedEventArgs);

			// Edit mode, export state and HasLiquidation all affect whether items may be edited,
			// so the floating menu is re-evaluated for the current page.
			if (propertyChangedEventArgs.PropertyName.Equals(nameof(DocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>.IsInEditMode))
				|| propertyChangedEventArgs.PropertyName.Equals(nameof(Document<TDocumentItem>.Exported))
				|| propertyChangedEventArgs.PropertyName.Equals(nameof(DocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>.HasLiquidation)))
			{
				PageChanged(null, ViewPager.CurrentItem);
			}
			else if (propertyChangedEventArgs.PropertyName.Equals(nameof(DocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>.IsCloneAble))
				|| propertyChangedEventArgs.PropertyName.Equals(nameof(DocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>.IsDeletable)))
			{
				InvalidateOptionsMenu();
			}
			else if (propertyChangedEventArgs.PropertyName.Equals(nameof(DocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>.IsBusyActionRunning)))
			{
				// The menu is hidden while a busy action runs and restored through the normal page
				// logic when the action ends.
				if (ViewModel.IsBusyActionRunning)
				{
					HideFabMenus();
				}
				else if (ViewPager != null)
				{
					PageChanged(null, ViewPager.CurrentItem);
				}
			}

			// This check is separate from the chain above, so an Items change is always examined.
			if (propertyChangedEventArgs.PropertyName.Equals(nameof(Document<TDocumentItem>.Items)))
			{
				// When the VAT page's availability differs from the stored flag, the pages are
				// rebuilt first and the new value stored afterwards. Later Items changes that keep
				// the same answer cause no rebuild.
				if (ViewModel.IsVatViewModelAllowed != ViewModel.CheckIfIsVatViewModelAllowed())
				{
					EnableUISpecific(ViewModel.IsInEditMode);
					ViewModel.IsVatViewModelAllowed = ViewModel.CheckIfIsVatViewModelAllowed();
				}
			}
		}

		protected virtual void HideFabMenus()
		{
			FabItem.Visibility = Android.Views.ViewStates.Gone;
		}

		protected override void ViewModelOnActivateTabEvent(int tabIndex)
		{
			base.ViewModelOnActivateTabEvent(tabIndex);

			// Switches the pager and applies the page logic directly, so the menu and SelectedPage
			// reflect the requested tab right away.
			ViewPager.CurrentItem = tabIndex;
			PageChanged(null, ViewPager.CurrentItem);
		}

		protected override async void NotifyError()
		{
			// Passes the view model's errors and the Items property name to the adapter, which
			// inspects the fragments for errors.
			await ((MvxFragmentPagerAdapterSingleViewModel)ViewPager.Adapter).CheckFragmentsForErrors(ViewPager, ViewModel.Errors, nameof(Document<TDocumentItem>.Items));
		}

		#endregion

		#region IOpenableMenu implementation

		public void OpenItemsMenu()
		{
			// Opens the menu without animation and sets the flag, so a PageChanged call on the
			// items page keeps it open.
			this.FabItem?.Open(false);
			this.MenuIsOpen = true;
		}

		#endregion

		#region Helper methods

		/// <summary>
		/// Matches the page-change event signature so the keyboard is hidden on every page switch.
		/// </summary>
		private void HideKeyboard(object sender, int i)
		{
			HideKeyboard();
		}

		private void HideKeyboard()
		{
			Pohoda.Droid.Helpers.ActionHelper.HideKeyboardFrom(this);
		}

		#endregion
	}
}
