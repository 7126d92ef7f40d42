/*
 * Shows the filterable list of item templates and adds warehouse navigation and a camera barcode
 * scanner. `OnCreate` gives the view model a callback that collapses the toolbar search. It also
 * initializes the scanner and registers a screen-off receiver tied to the view model, and
 * `OnDestroy` undoes both. Menu items are titled at creation, and the camera entry's visibility is
 * rechecked each time the overflow opens. Selections are forwarded to view-model navigation or
 * commands.
 */
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Pohoda.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.ItemTemplates;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Services;
using Pohoda.Droid.Services.CameraScanner;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Fragments.ItemTemplates
{
    [MvxFragmentPresentation(ActivityHostViewModelType = typeof(RootViewModel),
        FragmentContentId = Resource.Id.content_frame)]
    [Register("pohoda.droid.views.fragments.itemtemplates.ItemTemplateListFragment")]
    public class ItemTemplateListFragment : FilterableListFragment<ItemTemplate, ItemTemplateListViewModel,
        ItemTemplateAgendaFilterModel>
    {
        private DroidCameraScanner droidCameraScanner;

        /// <summary>
        /// The scanner is resolved from the IoC container on first use and cached afterwards, so
        /// both lifecycle methods work on the same instance.
        /// </summary>
        public DroidCameraScanner DroidCameraScanner =>
            droidCameraScanner ?? (droidCameraScanner = Mvx.IoCProvider.Resolve<DroidCameraScanner>());

        protected override bool IsFilterable => true;
        protected override int FragmentId => Resource.Layout.fragment_item_template_list;

        /// <summary>
        /// The footer menu resource defines the warehouse, filter, camera and overflow items
        /// handled below.
        /// </summary>
        protected override int GetMenuResource()
        {
            return Resource.Menu.menu_item_template_footer;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Wiring the callback lets the view model collapse the expanded toolbar view, for
            // example after a scan, without referencing Android types.
            if (ViewModel != null)
            {
                ViewModel.DeactivateSearchAction = DeactivateSearchView;
            }

            // The scanner is initialized before the receiver is registered, and the view model
            // passed here is what the receiver works with.
            DroidCameraScanner.InitializeScanner(Activity.Application);
            DroidCameraScanner.RegisterScreenOffReceiver(Activity, ViewModel);
        }

        public override void OnDestroy()
        {
            // Teardown reverses the setup order: the receiver is unregistered before the scanner
            // is uninitialized, then the base destroy runs.
            DroidCameraScanner.UnRegisterScreenOffReceiver(Activity);
            DroidCameraScanner.UninitializeScanner(Activity.Application);
            base.OnDestroy();
        }

        /// <summary>
        /// The empty override suppresses the base class's search menu item.
        /// </summary>
        protected override void AddSearchMenuItem(IMenu menu, MenuInflater inflater)
        {
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);

            // `FindItem` returns null when the inflated menu lacks the item, so titles are set
            // only on items that exist.
            var warehouseMenu = menu.FindItem(Resource.Id.WarehouseMenu);
            warehouseMenu?.SetTitle(SharedStrings.Warehouses);

            var cameraMenu = menu.FindItem(Resource.Id.CameraMenu);
            // The camera entry reuses the hardware scanner tab's title string.
            cameraMenu?.SetTitle(SharedStrings.TabHardwareScanner);
        }

        /// <summary>
        /// Handled items return false instead of true, which lets Android continue its normal menu
        /// processing after each handler.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.WarehouseFilterMenu:
                    ViewModel.NavigateToWarehouseFilter();
                    return false;
                case Resource.Id.MenuMore:
                    // Each time the overflow opens, the warehouse entry is forced visible.
                    item.SubMenu?.FindItem(Resource.Id.WarehouseMenu)?.SetVisible(true);
                    // The camera entry's visibility is reevaluated on each open, so it follows the
                    // view model's current state.
                    SetSubMenuCameraVisibility(item);
                    return false;
                case Resource.Id.WarehouseMenu:
                    ViewModel.NavigateToWarehouse();
                    return false;
                // The camera item goes through the feature check below before the scanner command
                // runs.
                case Resource.Id.CameraMenu:
                    TryShowCameraScanner();
                    return false;
                default:
                    // Unrecognized item IDs fall through to the filterable list base.
                    return base.OnOptionsItemSelected(item);
            }
        }

        private void TryShowCameraScanner()
        {
            // The warning appears only when the package manager exists and reports no camera. A
            // null package manager gives `null == false`, which is false, so no warning is shown.
            if (Activity.PackageManager?.HasSystemFeature(PackageManager.FeatureCamera) == false)
            {
                // The alert call is not awaited, so the method continues immediately.
                Mvx.IoCProvider.Resolve<DroidUserInteractionService>()
                    .ShowAlertDialogAsync(SharedStrings.Warning, SharedStrings.CameraScannerFeatureWarning);
            }
            // The command runs whether or not the warning was shown. On a device without a camera,
            // the user therefore sees the alert and the command still executes.
            ViewModel.ShowCameraScannerCommand.Execute();
        }

        private void DeactivateSearchView()
        {
            // Collapsing the toolbar's action view closes any expanded search field.
            Toolbar.CollapseActionView();
        }

        /// <summary>
        /// The null-conditional chain does nothing when the item has no submenu or the submenu has
        /// no camera entry.
        /// </summary>
        private void SetSubMenuCameraVisibility(IMenuItem item)
        {
            item.SubMenu?.FindItem(Resource.Id.CameraMenu)
                ?.SetVisible(ViewModel.IsShowCameraScannerButtonVisible);
        }
    }
}
