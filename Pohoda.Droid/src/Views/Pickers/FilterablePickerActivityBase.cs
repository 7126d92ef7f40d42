/*
 * Base for pickers that list transferable items with a filter, a warehouse navigation action and,
 * when the view model offers it, a camera scanner. The constructor subscribes to filter status
 * messages. OnCreate adds list dividers and sticky section headers and starts the scanner, the
 * toolbar menu is built in a fixed order, and menu taps go to the filter service or to view model
 * commands. Status messages for a matching filter model type refresh the filter icon on the UI
 * thread. OnDestroy disposes the subscription and undoes the scanner setup that OnCreate made.
 */
using System;
using Android.OS;
using Android.Views;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Services.CameraScanner;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Extensions;
using Pohoda.Droid.Services;
using Pohoda.Droid.Services.CameraScanner;
using Xamarin.Essentials;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;
using Pohoda.Droid.Util;

namespace Pohoda.Droid.Views.Pickers
{
	[Android.App.Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = Android.Content.PM.LaunchMode.Standard,
		ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden
			| Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize,
		ParentActivity = typeof(MainActivity))]
	public abstract class FilterablePickerActivityBase<TEntity, TGridRowViewModel, TViewModel, TAgendaFilterModel>
		: PickerActivityBase<TGridRowViewModel, TViewModel, NavigationParentItemDetail>
		where TEntity : IGuidSupport
		where TGridRowViewModel : class, ITransferGridRowViewModel<TEntity>
		where TViewModel : ItemTransferViewModelBase<TEntity, TGridRowViewModel, TAgendaFilterModel>, IPickerViewModel
		where TAgendaFilterModel : class, IWarehouseNavigationSupportAgendaFilterModel
	{
		/// <summary>
		/// Holding the token keeps the subscription in effect until OnDestroy disposes it.
		/// </summary>
		private MvxSubscriptionToken onFilterUseChangedSubscriptionToken;
		/// <summary>
		/// Set by CreateFilterSearchActionMenu and read by OnFilterUseChanged; it is null until the
		/// menu exists.
		/// </summary>
		private IMenuItem filterMenuItem;
		private FilterViewModelService filterViewModelService;
		private FilterService filterService;
		private DroidCameraScanner droidCameraScanner;
		private FilterViewModelService FilterViewModelService => filterViewModelService ??= Mvx.IoCProvider.Resolve<FilterViewModelService>();
		private FilterService FilterService => filterService ??= Mvx.IoCProvider.Resolve<FilterService>();
		private DroidCameraScanner DroidCameraScanner => droidCameraScanner ??= Mvx.IoCProvider.Resolve<DroidCameraScanner>();

		protected FilterablePickerActivityBase() : base()
		{
			// Subscribed before OnCreate, so a message may arrive before filterMenuItem is set.
			onFilterUseChangedSubscriptionToken =
				Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<FilterStatusChangedMessage>(OnFilterUseChanged);
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// Divider orientation follows the layout manager, so a vertical list gets a line
			// between consecutive rows.
			RecyclerView?.AddItemDecoration(new AndroidX.RecyclerView.Widget.DividerItemDecoration(
				RecyclerView.Context, LayoutManager.Orientation));

			// The adapter is cast with as, so an adapter of another type reaches the decoration as
			// null; section data comes from the view model's ListSectionInfoProvider, and fast
			// scrolling is off.
			RecyclerView?.AddItemDecoration(new Widgets.StickyHeaderDecoration(RecyclerView.Adapter as Widgets.MvxRecyclerViewAdapterWithMenu,
				ViewModel.ListSectionInfoProvider, enableFastScroll: false));

			DroidViewUtil.UpdateSellingPriceViewArrow(FindViewById(Resource.Id.cardview_selling_price_arrow_layout), Resources, false);

			// Paired with UnRegisterScreenOffReceiver and UninitializeScanner in OnDestroy; the
			// receiver gets the view model along with the activity.
			DroidCameraScanner.InitializeScanner(Application);
			DroidCameraScanner.RegisterScreenOffReceiver(this, ViewModel);
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			// Inflated in this order, before the base picker adds its search item, any additional
			// items and the confirm item.
			CreateWarehouseNavigationMenu(menu);
			CreateFilterSearchActionMenu(menu);
			CreateCameraScannerMenuItemIfAvailable(menu);

			return base.OnCreateOptionsMenu(menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case Resource.Id.action_filter:
					// Returning false after the filter opens lets normal menu processing continue.
					FilterViewModelService.ShowAndUseFilter<TGridRowViewModel>(ViewModel);
					return false;

				case Resource.Id.action_camera_scanner:
					// Lifted operators decide this test: a present PackageManager that reports no
					// camera gives true and shows the warning, while a null PackageManager gives
					// null, the ?? turns it into false, and the scanner command runs.
					if (!PackageManager?.HasSystemFeature(Android.Content.PM.PackageManager.FeatureCamera) ?? false)
					{
						// The alert is started without being awaited, so the tap is reported as
						// handled at once.
						Mvx.IoCProvider.Resolve<DroidUserInteractionService>().ShowAlertDialogAsync(SharedStrings.Warning,
							SharedStrings.CameraScannerFeatureWarning);

						return true;
					}

					ViewModel.ShowCameraScannerCommand.Execute();

					return true;

				case Resource.Id.action_warehouse_navigation:
					// The view model handles warehouse navigation; the item is reported as
					// consumed.
					ViewModel.NavigateToWarehouseFilter();
					return true;

				default: return base.OnOptionsItemSelected(item);
			}
		}

		protected override void OnDestroy()
		{
			// Disposing ends filter messages for this activity, and the null assignment makes a
			// repeated OnDestroy harmless.
			onFilterUseChangedSubscriptionToken?.Dispose();
			onFilterUseChangedSubscriptionToken = null;

			// Undoes OnCreate's scanner setup in reverse order: first the screen-off receiver,
			// then the scanner itself.
			DroidCameraScanner.UnRegisterScreenOffReceiver(this);
			DroidCameraScanner.UninitializeScanner(Application);

			base.OnDestroy();
		}

		protected void CreateFilterSearchActionMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.filtersearchactionmenu, menu);

			filterMenuItem = menu.FindItem(Resource.Id.action_filter);

			// Unlike the child fragment, this always passes true as the filterable flag, so the
			// icon always reflects the filter status.
			FilterService.DetermineAndSetToolbarFilterIcon(filterMenuItem, true, ViewModel.FilterModel.AgendaFilterStatus);
		}

		private void CreateCameraScannerMenuItemIfAvailable(IMenu menu)
		{
			// The camera item is inflated only when the view model allows it; camera hardware is
			// checked later, when the item is tapped.
			if (ViewModel.IsShowCameraScannerButtonVisible)
				MenuInflater.Inflate(Resource.Menu.menu_cameraScanner, menu);
		}

		private void OnFilterUseChanged(FilterStatusChangedMessage filterStatusChangedMessage)
		{
			// Only messages about TAgendaFilterModel or a type derived from it pass; messages for
			// other agendas are ignored.
			if (!typeof(TAgendaFilterModel).IsAssignableFrom(filterStatusChangedMessage.AgendaModelType))
				return;

			// Messages may come from a background thread; toolbar icons may only change on the UI
			// thread: the host's, as Xamarin.Essentials' MainThread cannot reach it off a phone.
			RunOnUiThread(() => { FilterService.DetermineAndSetToolbarFilterIcon(filterMenuItem, true, filterStatusChangedMessage.AgendaFilterStatus); });
		}

		/// <summary>
		/// Inflated unconditionally, so every picker built on this base shows the warehouse
		/// navigation item.
		/// </summary>
		private void CreateWarehouseNavigationMenu(IMenu menu)
			=> MenuInflater.Inflate(Resource.Menu.menu_warehouse_navigation, menu);
	}
}
