/*
 * Builds the navigation drawer's menu by hand. The view model supplies groups of items, and
 * RedrawMainMenu turns them into rows of icon and text views inside a NestedScrollView placed in
 * the inflated layout. Clicking an item or a dropdown group header updates the view model and
 * redraws the whole menu. Messenger subscriptions for agenda and company changes last from
 * construction to OnDestroy. The drawer-opened handler and the reload subscription are attached in
 * OnResume and removed in OnPause. Opening the drawer hides the snackbar, rebuilds the menu if the
 * advance invoice flag changed, and may ask the user to confirm leaving the current content.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using Google.Android.Material.Navigation;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using Pohoda.Core;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services;
using Pohoda.Core.Util;
using Pohoda.Core.View;
using Pohoda.Core.ViewModels;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Pohoda.Droid.Constants;
using Pohoda.Droid.Converters;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Widgets;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Droid.Views.Fragments
{
    [MvxFragmentPresentation(ActivityHostViewModelType = typeof(RootViewModel), FragmentContentId = Resource.Id.navigation_frame)]
    [Register("pohoda.droid.views.fragments.MainMenuFragment")]
    public class MainMenuFragment : MvxFragment<MainMenuViewModel>
    {
        private NavigationView navigationView;
        private View rootView;
        /// <summary>
        /// Maps each displayed item's MenuItemType, as an int, to its item. It is refilled on every
        /// redraw and searched when the selected agenda changes.
        /// </summary>
        private Dictionary<int, MenuItemInfo> menuItemDictionary;
        /// <summary>
        /// Holds the view model's advance invoice flag as it was at the last CreateMainMenu. The
        /// drawer-open check rebuilds only when the current value differs.
        /// </summary>
        private bool previousIsAdvanceInvoiceTaxDocumentMenuEnabled;
        private MvxSubscriptionToken onStartupAgendaShownSubscriptionToken;
        private MvxSubscriptionToken companyChangedSubscriptionToken;
        private MvxSubscriptionToken onReloadItemsMessageSubscriptionToken;
        /// <summary>
        /// Holds an agenda change that arrived while navigationView was null. OnCreateView replays
        /// it once the menu is built.
        /// </summary>
        private SelectedAgendaChangedMessage delayedStartupAgendaShownMessage;
        /// <summary>
        /// These pixel paddings are read in OnCreateView before the menu is built, because every
        /// row builder uses them.
        /// </summary>
        private int elementMarginZero;
        private int elementMarginSmall;
        private int elementMarginMedium;
        private int elementMarginLarge;
        private NestedScrollView mainNestedScrollView;
        private IMvxMessenger mvxMessenger;

        /// <summary>
        /// Resolved lazily on first use, which happens in Initialize while the constructor runs.
        /// </summary>
        public IMvxMessenger MvxMessenger => mvxMessenger ?? (mvxMessenger = Mvx.IoCProvider.Resolve<IMvxMessenger>());

        /// <summary>
        /// Payer type of the session's company at the last check, or null when there was no
        /// session. OnReloadItemsMessage compares against it.
        /// </summary>
        private PayerTypeEnum? companyPayerType;

        public MainMenuFragment()
        {
            Initialize();
        }

        /// <summary>
        /// The Android runtime uses this constructor to wrap an existing Java object. It must
        /// subscribe just as the default constructor does.
        /// </summary>
        public MainMenuFragment(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }

        private void Initialize()
        {
            KeepCompanyPayerType();

            // These subscriptions exist before the view does and last until OnDestroy, so messages
            // can arrive while no menu has been built.
            onStartupAgendaShownSubscriptionToken = MvxMessenger.Subscribe<SelectedAgendaChangedMessage>(OnSelectedAgendaChanged);
            companyChangedSubscriptionToken = MvxMessenger.Subscribe<CompanyChanged>(OnCompanyChanged);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            this.EnsureSetupInitialized();
            base.OnCreateView(inflater, container, savedInstanceState);

            // GetDimension returns pixels as a float, and Convert.ToInt32 rounds to the nearest
            // whole number, so 10.6 becomes 11.
            elementMarginZero = Convert.ToInt32(Activity.Resources.GetDimension(Resource.Dimension.global_margin_zero));
            elementMarginSmall = Convert.ToInt32(Activity.Resources.GetDimension(Resource.Dimension.global_margin_small));
            elementMarginMedium = Convert.ToInt32(Activity.Resources.GetDimension(Resource.Dimension.global_margin_medium));
            elementMarginLarge = Convert.ToInt32(Activity.Resources.GetDimension(Resource.Dimension.global_margin_large));

            this.rootView = this.BindingInflate(Resource.Layout.group_custom_menu, null);
            this.menuItemDictionary = new Dictionary<int, MenuItemInfo>();

            // FillViewport stretches the menu to the scroll view's full height when the menu is
            // shorter.
            this.mainNestedScrollView = new NestedScrollView(Activity)
            {
                FillViewport = true,
                Clickable = false,
            };

            // The menu is filled before the scroll view is inserted at index 1 of the inflated
            // layout, which places it right after the layout's first child.
            this.CreateMainMenu();
            ((ViewGroup)this.rootView).AddView(this.mainNestedScrollView, 1);

            // Replayed only after CreateMainMenu, so the item dictionary has entries to search.
            // The held message is then dropped.
            if (this.delayedStartupAgendaShownMessage != null)
            {
                this.OnSelectedAgendaChanged(this.delayedStartupAgendaShownMessage);
                this.delayedStartupAgendaShownMessage = null;
            }

            return this.rootView;
        }

        /// <summary>
        /// Called from OnCreateView, from OnResume when menu settings changed, and from
        /// RecreateMenu. Taking the flag snapshot here keeps it in step with what was drawn.
        /// </summary>
        private void CreateMainMenu()
        {
            ViewModel.InitializeMenuStructure();
            this.previousIsAdvanceInvoiceTaxDocumentMenuEnabled = ViewModel.IsAdvanceInvoiceTaxDocumentMenuEnabled;
            this.RedrawMainMenu();
        }

        private void RedrawMainMenu()
        {
            // Old rows and dictionary entries are discarded first. Keeping them would make Add in
            // CreateMainMenuItemRow throw on a type that is already present.
            mainNestedScrollView.RemoveAllViews();
            menuItemDictionary = new Dictionary<int, MenuItemInfo>();

            // One converter turns each item's MenuItemType into an icon resource for all rows.
            MainMenuItemDroidIconValueConverter mainMenuItemDroidIconValueConverter = new MainMenuItemDroidIconValueConverter();
            LinearLayout viewGroup = new LinearLayout(Activity)
            {
                Orientation = Android.Widget.Orientation.Vertical,
                Clickable = false,
                LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
                {
                    Gravity = GravityFlags.Center
                }
            };
            foreach (var group in ViewModel.MainMenuItemGroups)
            {
                // Each group adds an expand header if it is a dropdown, then the items the group
                // says to display, then an optional separator.
                if (group.IsDropdownMenu)
                {
                    viewGroup.AddView(CreateGroupHeaderDropdownRow(group));
                }
                
                foreach (MenuItemInfo menuItemInfo in group.GetMenuItemsToDisplay())
                {
                    viewGroup.AddView(CreateMainMenuItemRow(menuItemInfo, mainMenuItemDroidIconValueConverter));
                }

                if (group.IsGroupSeparatorAllowed)
                {
                    viewGroup.AddView(CreateGroupHeaderSeparatorRow());
                }
            }

            mainNestedScrollView.AddView(viewGroup);
        }

        /// <summary>
        /// The name and the arrow share one listener that toggles the group. The arrow points down
        /// while the group is expanded and right while it is collapsed.
        /// </summary>
        private LinearLayout CreateGroupHeaderDropdownRow(MenuItemGroup menuItemGroup)
        {
            LinearLayout viewGroup = new LinearLayout(Activity);

            MenuItemOnMenuItemGroupClickListener menuListener = new MenuItemOnMenuItemGroupClickListener(() =>
            {
                OnMainMenuItemGroupSelected(menuItemGroup);
            });

            var imageResource = menuItemGroup.IsMenuExpanded ? Resource.Drawable.ic_keyboard_arrow_down_24px : Resource.Drawable.ic_chevron_right_black_24dp;

            var tvgroupName = new TextView(Activity)
            {
                TextSize = 18,
                Text = menuItemGroup.GroupName,
                Clickable = true
            };
            tvgroupName.SetOnClickListener(menuListener);
            tvgroupName.SetTextColor(Colors.ColorAccent);
            tvgroupName.SetPadding(elementMarginMedium, elementMarginMedium, elementMarginZero, elementMarginMedium);
            // Weights 20 and 1 split the leftover width between name and arrow. With 42 spare
            // pixels, the name gets 40 and the arrow 2.
            tvgroupName.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, 20)
            {
                Gravity = GravityFlags.Center
            };

            var imgMenu = new ImageView(Activity);
            imgMenu.SetImageResource(imageResource);
            imgMenu.SetOnClickListener(menuListener);

            imgMenu.SetPadding(elementMarginZero, elementMarginMedium, elementMarginSmall, elementMarginMedium);
            imgMenu.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, 1)
            {
                Gravity = GravityFlags.Center
            };

            viewGroup.AddView(tvgroupName);
            viewGroup.AddView(imgMenu);

            return viewGroup;
        }

        private LinearLayout CreateGroupHeaderSeparatorRow()
        {
            LinearLayout viewGroup = new LinearLayout(Activity);

            var separatorView = new View(Activity);
            separatorView.Visibility = ViewStates.Visible;
            separatorView.SetBackgroundColor(Colors.ColorGreyDivider);
            // The height of 3 is in pixels, not density-independent units.
            separatorView.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 3);

            viewGroup.AddView(separatorView);

            return viewGroup;
        }

        /// <summary>
        /// Colors the icon and text with the accent color when the item is selected, and with the
        /// unselected color otherwise. It also records the item by its type for agenda lookups, so
        /// two items of the same type in one redraw would make Add throw ArgumentException.
        /// </summary>
        private LinearLayout CreateMainMenuItemRow(MenuItemInfo menuItemInfo, MainMenuItemDroidIconValueConverter mainMenuItemDroidIconValueConverter)
        {
            LinearLayout viewGroup = new LinearLayout(Activity);

            int menuItemType = (int)menuItemInfo.MenuItemType;
            int imageResource = (int)mainMenuItemDroidIconValueConverter.Convert(menuItemInfo.MenuItemType, typeof(int), null, System.Globalization.CultureInfo.CurrentCulture);

            MenuItemOnMenuItemClickListener menuListener = new MenuItemOnMenuItemClickListener(() =>
            {
                OnMainMenuItemSelected(menuItemInfo);
            }, ((MainActivity)Activity).DrawerLayout, menuItemInfo);

            ImageView imgMenu = new ImageView(Activity);
            imgMenu.SetImageResource(imageResource);
            imgMenu.SetOnClickListener(menuListener);
            imgMenu.SetPadding(elementMarginMedium, elementMarginMedium, elementMarginLarge, elementMarginMedium);
            imgMenu.SetColorFilter(menuItemInfo.IsMenuItemSelected ? Colors.ColorAccent : Colors.ColorUnselectedIcon);

            TextView tvMenu = new TextView(Activity)
            {
                TextSize = 14,
                Text = menuItemInfo.Title,
                Clickable = true
            };
            tvMenu.SetOnClickListener(menuListener);
            tvMenu.SetPadding(elementMarginZero, elementMarginMedium, elementMarginZero, elementMarginMedium);
            tvMenu.SetTextColor(menuItemInfo.IsMenuItemSelected ? Colors.ColorAccent : Colors.ColorUnselectedIcon);
            tvMenu.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
            {
                Gravity = GravityFlags.Center
            };

            viewGroup.AddView(imgMenu);
            viewGroup.AddView(tvMenu);

            menuItemDictionary.Add(menuItemType, menuItemInfo);

            return viewGroup;
        }

        /// <summary>
        /// The view model records the selection and the menu is redrawn before the item's Action
        /// runs, so the highlighted row changes first. An item without an Action only changes the
        /// highlight.
        /// </summary>
        private void OnMainMenuItemSelected(MenuItemInfo menuItemInfo)
        {
            ViewModel.OnMainMenuItemSelected(menuItemInfo);
            RedrawMainMenu();

            menuItemInfo.Action?.Invoke();
        }

        /// <summary>
        /// The view model flips the group's expanded state, and the redraw shows or hides its items
        /// and swaps the arrow.
        /// </summary>
        private void OnMainMenuItemGroupSelected(MenuItemGroup menuItemGroup)
        {
            ViewModel.OnMainMenuItemGroupSelected(menuItemGroup);
            RedrawMainMenu();
        }

        /// <summary>
        /// When no item targets the message's view model type, FirstOrDefault yields a pair with
        /// key 0 and a null value. FindItem is then called with 0, and a null result leaves the
        /// menu unchanged.
        /// </summary>
        private void OnSelectedAgendaChanged(SelectedAgendaChangedMessage message)
        {
            if (navigationView == null)
            {
                delayedStartupAgendaShownMessage = message;
                return;
            }

            var kvp = menuItemDictionary.FirstOrDefault(x => x.Value.TargetViewModelType == message.ViewModelType);

            try
            {
                var item = navigationView.Menu.FindItem(kvp.Key);
                if (item != null)
                {
                    item.SetCheckable(true);
                    item.SetChecked(true);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged instead of reaching the messenger that delivered the
                // message.
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, $"{nameof(MainMenuFragment)}.{nameof(OnSelectedAgendaChanged)}"));
            }
        }

        /// <summary>
        /// Closes the start drawer on a company change. It returns quietly if the host is not
        /// MainActivity or has no drawer.
        /// </summary>
        private void OnCompanyChanged(CompanyChanged message)
        {
            if ((Activity as MainActivity)?.DrawerLayout == null)
            {
                return;
            }

            DrawerLayout drawerLayout = ((MainActivity)Activity).DrawerLayout;
            if (drawerLayout.IsDrawerOpen((int)GravityFlags.Start))
            {
                drawerLayout.CloseDrawer((int)GravityFlags.Start);
            }
        }

        public override void OnResume()
        {
            base.OnResume();

            ((MainActivity)Activity).DrawerLayout.DrawerOpened += DrawerLayoutOnDrawerOpened;
            // Paired with the removal in OnPause, so only one drawer handler and one reload
            // subscription exist while the fragment is resumed.
            onReloadItemsMessageSubscriptionToken = MvxMessenger.Subscribe<ReloadItemsMessage>(this.OnReloadItemsMessage);

            // The flag is cleared before rebuilding, so each settings change causes one rebuild.
            if (ViewModel?.IsMainMenuItemsSettingsChanged == true)
            {
                ViewModel.IsMainMenuItemsSettingsChanged = false;
                CreateMainMenu();
            }
        }

        private void DrawerLayoutOnDrawerOpened(object sender, DrawerLayout.DrawerOpenedEventArgs args)
        {
            Mvx.IoCProvider.Resolve<IUserInteractionService>().HideSnackBar();
            this.UpdateAdvanceInvoiceTaxDocumentMenuItemAccessibility();
            this.ShowLeavingConfirmationDialogWhenRequired();
        }

        private void ShowLeavingConfirmationDialogWhenRequired()
        {
            // Content fragments such as the dashboard are presented into content_frame. Only
            // fragments that implement IConfirmLeaveSupportView and report that confirmation is
            // required get the dialog.
            var currentContentFragment = ((MainActivity)Activity)?.SupportFragmentManager?.FindFragmentById(Resource.Id.content_frame);
            if (currentContentFragment is IConfirmLeaveSupportView confirmLeaveSupportFragment && confirmLeaveSupportFragment.IsLeavingConfirmationRequired())
            {
                ShowLeavingConfirmationDialog(confirmLeaveSupportFragment);
            }
        }

        /// <summary>
        /// If the user declines, the drawers close and the current content stays. If the user
        /// confirms, the fragment is told through LeavingConfirmed.
        /// </summary>
        private async void ShowLeavingConfirmationDialog(IConfirmLeaveSupportView confirmLeaveSupportFragment)
        {
            if (!await DialogHelper.ShowConfirmationDialogAsync(this.Activity, null, SharedStrings.WarningDataLost))
            {
                ((MainActivity)Activity)?.DrawerLayout?.CloseDrawers();
                return;
            }

            confirmLeaveSupportFragment.LeavingConfirmed();
        }

        public override void OnPause()
        {
            ((MainActivity)Activity).DrawerLayout.DrawerOpened -= DrawerLayoutOnDrawerOpened;

            // Disposing the token ends the subscription. Setting it to null keeps a later pause
            // from disposing it again.
            if (this.onReloadItemsMessageSubscriptionToken != null)
            {
                this.onReloadItemsMessageSubscriptionToken.Dispose();
                this.onReloadItemsMessageSubscriptionToken = null;
            }

            base.OnPause();
        }

        /// <summary>
        /// Skips the rebuild when the feature is unsupported or the flag still matches the last
        /// snapshot. For example, false before and true now triggers RecreateMenu.
        /// </summary>
        private void UpdateAdvanceInvoiceTaxDocumentMenuItemAccessibility()
        {
            if (!AppFeatureDetection.IsAdvanceInvoiceTaxDocumentSupported)
            {
                return;
            }

            if (ViewModel.IsAdvanceInvoiceTaxDocumentMenuEnabled == this.previousIsAdvanceInvoiceTaxDocumentMenuEnabled)
            {
                return;
            }

            this.RecreateMenu();
        }

        private void RecreateMenu()
        {
            // navigationView may be null, in which case clearing its menu is skipped.
            // CreateMainMenu still rebuilds the drawn rows.
            this.navigationView?.Menu.Clear();
            this.CreateMainMenu();
        }

        private void KeepCompanyPayerType()
        {
            this.companyPayerType = App.Session?.Company.PayerType;
        }

        private void OnReloadItemsMessage(ReloadItemsMessage message)
        {
            // Rebuilds only when the payer type changed since the last check, for example null
            // when no session existed at construction and a value now. The new value is stored
            // before the rebuild.
            if (this.companyPayerType == App.Session?.Company.PayerType)
            {
                return;
            }

            this.KeepCompanyPayerType();
            this.RecreateMenu();
        }

        public override void OnDestroy()
        {
            // Disposes the two subscriptions made in Initialize. The reload subscription was
            // already released in OnPause.
            if (this.onStartupAgendaShownSubscriptionToken != null)
            {
                this.onStartupAgendaShownSubscriptionToken.Dispose();
                this.onStartupAgendaShownSubscriptionToken = null;
            }

            if (this.companyChangedSubscriptionToken != null)
            {
                this.companyChangedSubscriptionToken.Dispose();
                this.companyChangedSubscriptionToken = null;
            }

            base.OnDestroy();
        }
    }
}
