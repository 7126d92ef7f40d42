/*
 * Shows a business partner in a pager whose pages depend on edit mode: view mode has detail,
 * delivery addresses, note and documents, while edit mode has only detail and note.
 * EntityTabbedActivity.EnableUI calls EnableUISpecific when edit mode changes. That method
 * rebuilds the adapter and tab strip and moves the selection so the note page stays selected
 * although its index shifts. A page listener, active between OnResume and OnPause, shows the
 * floating button for the current page and stores the position in ViewModel.SelectedPage, which
 * the next mode switch reads.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Animation;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using AndroidX.AppCompat.Widget;
using AndroidX.ViewPager2.Widget;
using Clans.Fab;
using Google.Android.Material.Tabs;
using Pohoda.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.BusinessPartners;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Views.Fragments.BusinessPartners;
using Pohoda.Droid.Widgets;
using static Pohoda.Core.SharedStrings;

namespace Pohoda.Droid.Views
{
	[Activity(
		Theme = "@style/PohodaTheme.Base",
		LaunchMode = global::Android.Content.PM.LaunchMode.Standard,
		ParentActivity = typeof(MainActivity),
		WindowSoftInputMode = SoftInput.AdjustResize,
		ConfigurationChanges =
			global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize |
			global::Android.Content.PM.ConfigChanges.Keyboard | global::Android.Content.PM.ConfigChanges.KeyboardHidden
	)]
	public class BusinessPartnerActivity : EntityTabbedActivity<BusinessPartner, BusinessPartnerViewModel, DocumentAddressInitParameters>
	{
		/// <summary>
		/// The note page is position 1 among the two edit-mode pages and position 2 among the four
		/// view-mode pages; both values are needed to remap the selection when the page set is
		/// swapped.
		/// </summary>
		private const int NoteTabIndexWhenEditModeEnabled = 1;
		private const int NoteTabIndexWhenEditModeDisabled = 2;

		private ViewPager2 viewPager;
		private List<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo> editModeFragments;
		private TabLayout tabLayout;
		private FloatingActionButton fabDelivery;
		private FloatingActionButton fabAddNewDocument;
		private Toolbar toolbar;
		private PageChangeListener pageChangeListener;

		protected override int GetLayoutId() => Resource.Layout.entity_tabbed_layout;
		/// <summary>
		/// Passes the view model errors to the pager adapter, which checks its fragments against
		/// them; the cast relies on EnableUISpecific having installed an adapter of this type.
		/// </summary>
		protected sealed override async void NotifyError() => await ((MvxFragmentPagerAdapterSingleViewModel)viewPager.Adapter).CheckFragmentsForErrors(viewPager, ViewModel.Errors, null);

		protected override void InitUISpecific(Bundle bundle)
		{
			viewPager = FindViewById<ViewPager2>(Resource.Id.mvxpager);
			tabLayout = FindViewById<TabLayout>(Resource.Id.entitysourcecode_tabs);
			fabDelivery = FindViewById<FloatingActionButton>(Resource.Id.fab_delivery);
			toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
			fabAddNewDocument = FindViewById<FloatingActionButton>(Resource.Id.fab_add_new_document);

			SetViewPagerOffScreenPageLimit(viewPager);
			toolbar.Title = SharedStrings.BusinessPartnerActivityCustomerTitle;
		}

		protected override void EnableUISpecific(bool isEnabled)
		{
			var fragments = Enumerable.Empty<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo>();
			if (isEnabled)
			{
				// Both buttons belong to view-mode pages, so entering edit mode hides them, and
				// PageChanged shows neither while IsInEditMode is true.
				fabAddNewDocument.Visibility = ViewStates.Gone;
				fabDelivery.Visibility = ViewStates.Gone;
				if (viewPager != null)
				{
					editModeFragments = new List<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo>
						{
							new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(BPDetail, typeof(BusinessPartnerDetailChildFragment), ViewModel.DetailViewModel),
							new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(TabNote, typeof(BusinessPartnerNoteChildFragment), ViewModel.NoteViewModel)
						};

					fragments = editModeFragments;

					// A new adapter is installed on every switch. Example: entering edit mode with
					// SelectedPage 2 (the note in view mode) moves to position 1, the note in this
					// two-page set, without a scroll animation.
					viewPager.Adapter = new MvxFragmentPagerAdapterSingleViewModel(this, fragments);

					//if change note to document -> reset viewpager
					if (ViewModel.SelectedPage == NoteTabIndexWhenEditModeDisabled)
						viewPager.SetCurrentItem(NoteTabIndexWhenEditModeEnabled, false);
				}
			}
			else
			{
				if (viewPager != null)
				{
					// Read before the adapter is replaced, while it still refers to the edit-mode
					// pages; position 1 there is the note, which becomes position 2 below.
					var selectedPageIndex = viewPager.CurrentItem;

					fragments = new List<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo>
						{
							new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(BPDetail, typeof(BusinessPartnerDetailChildFragment), ViewModel.DetailViewModel),
							new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(BPDeliveryAddresses, typeof(BusinessPartnerDeliveryAddressListChildFragment), ViewModel.DeliveryAddressListViewModel),
							new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(TabNote, typeof(BusinessPartnerNoteChildFragment), ViewModel.NoteViewModel),
							new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(BPDocuments, typeof(BusinessPartnerDocumentListChildFragment), ViewModel.DocumentListViewModel)
						};

					viewPager.Adapter = new MvxFragmentPagerAdapterSingleViewModel(this, fragments);

					//if change doc to note -> reset viewpager
					if (selectedPageIndex == NoteTabIndexWhenEditModeEnabled)
						viewPager.SetCurrentItem(NoteTabIndexWhenEditModeDisabled, false);
				}
			}

			// Tab titles are taken in the same order as the pages just installed, so each tab is
			// labelled with its own fragment's title; a new mediator is attached on every mode
			// switch.
			var tabLayoutMediator = new TabLayoutMediator(tabLayout, viewPager, true, true, new TabConfigurationStrategy(fragments.Select(x => x.Title)));
			tabLayoutMediator.Attach();
		}

		protected override void OnResume()
		{
			base.OnResume();

			// A new listener is created on each resume and unhooked in OnPause, so page events
			// arrive only while the activity is resumed.
			pageChangeListener = new PageChangeListener();
			pageChangeListener.PageChanged += PageChanged;
			viewPager?.RegisterOnPageChangeCallback(pageChangeListener);
		}

		protected override void OnPause()
		{
			if (viewPager != null &&
			    pageChangeListener != null)
			{
				pageChangeListener.PageChanged -= PageChanged;
				viewPager.UnregisterOnPageChangeCallback(pageChangeListener);
			}

			base.OnPause();
		}

		private void PageChanged(object sender, int position)
		{
			// Positions 1 and 3 are the delivery addresses and documents pages only in the
			// four-page view set, which is why each checks IsInEditMode; in edit mode position 1
			// is the note.
			switch (position)
			{
				case 1:
					if (!ViewModel.IsInEditMode)
					{
						fabDelivery.Visibility = ViewStates.Visible;
						fabDelivery.Animate()
							?.TranslationY(0f)
							?.SetInterpolator(new LinearInterpolator())
							?.Start();
						fabAddNewDocument.Visibility = ViewStates.Gone;
					}

					break;
				case 3:
					if (!ViewModel.IsInEditMode)
					{
						fabDelivery.Visibility = ViewStates.Gone;
						fabAddNewDocument.Visibility = ViewStates.Visible;
						fabAddNewDocument.Animate()
							?.TranslationY(0f)
							?.SetInterpolator(new LinearInterpolator())
							?.Start();
					}

					break;
				default:
					fabAddNewDocument.Visibility = ViewStates.Gone;
					fabDelivery.Visibility = ViewStates.Gone;
					break;
			}

			// Stored on every page change so EnableUISpecific can tell, on entering edit mode,
			// whether the note page was showing.
			ViewModel.SelectedPage = position;
		}
	}
}
