/*
 * Hosts the root view model with a navigation drawer and handles app-wide concerns for it. Static
 * receivers catch USB attach, detach and permission broadcasts and turn them into print settings
 * updates; they are registered in OnCreate and unregistered in OnDestroy. When a settings or
 * hardware fragment attaches, changes to its view model's save flag are followed so the options
 * menu is redrawn. On resume it consumes closing info left in NavigationStaticCache. Back asks
 * before closing the whole app, and a completion source is handed out for certificate
 * installation.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Widget;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Widget;
using MvvmCross;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.ViewModels;
using Pohoda.Core;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.About;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.Settings;
using Pohoda.Core.ViewModels.Hardware;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Views.Fragments;
using Pohoda.Droid.Views.Fragments.Hardware;
using Pohoda.Droid.Views.Fragments.Settings;
using Velsara.Print.Droid.BroadcastReceivers;
using Velsara.Print.Droid.Utils;
using Velsara.Print.Models;
using System;
using System.Threading.Tasks;
using View = Android.Views.View;

namespace Pohoda.Droid.Views
{
    [Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden, WindowSoftInputMode = SoftInput.AdjustResize)]
    [MvvmCross.Platforms.Android.Presenters.Attributes.MvxActivityPresentation]
    public class MainActivity : AppCompatActivityBase<RootViewModel>
    {
        /// <summary>
        /// These are static, so the receivers are created once per process and the same objects are
        /// registered and unregistered by later instances of this activity.
        /// </summary>
        private static UsbAttachedReceiver UsbAttachedReceiver { get; set; }
        private static UsbDetachedReceiver UsbDetachedReceiver { get; set; }
        private static PermissionReceiver PermissionReceiver { get; set; }

        public DrawerLayout DrawerLayout;
        private SettingsFragment lastSettingsFragment;
        private HardwareFragment lastHardwareFragment;

        protected override void OnCreate(Bundle bundle)
        {
            // Makes sure MvvmCross setup has finished before base.OnCreate and the rest of startup
            // run.
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();

            base.OnCreate(bundle);

            SetContentView(Resource.Layout.activity_main);
       
            RegisterBroadcastReceivers();
            // This runs after RegisterBroadcastReceivers, so PermissionReceiver has been created
            // when a USB manager exists. Without one, it can still be null here.
            DroidPrintHelper.FindUsbPrinters(this, PermissionReceiver, invokePostAction: false);

            DrawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
        }

        /// <summary>
        /// Locks the drawer closed and returns a handler built around EnableMenu, which unlocks it
        /// again. Both rely on DrawerLayout having been set in OnCreate.
        /// </summary>
        public UsingBlockExecutionHandler DoWithMenuDisabled()
        {
            DisableMenu();
            return new UsingBlockExecutionHandler(EnableMenu);
        }

        private void DisableMenu()
        {
            DrawerLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed);
        }

        private void EnableMenu()
        {
            DrawerLayout.SetDrawerLockMode(DrawerLayout.LockModeUnlocked);
        }

        [Obsolete]
        public override void OnAttachFragment(AndroidX.Fragment.App.Fragment fragment)
        {
            if (fragment is SettingsFragment settingsFragment)
            {
                UnregisterLastSettingsFragmentPropertyChanged();
                this.lastSettingsFragment = settingsFragment;
                RegisterLastSettingsFragmentPropertyChanged();
            }
            else if (fragment is HardwareFragment hardwareFragment)
            {
                UnregisterLastHardwareFragmentPropertyChanged();
                this.lastHardwareFragment = hardwareFragment;
                RegisterLastHardwareFragmentPropertyChanged();
            }
            else if (fragment is BaseFragment)
            {
                UnregisterLastSettingsFragmentPropertyChanged();
                UnregisterLastHardwareFragmentPropertyChanged();

                lastSettingsFragment = null;
                lastHardwareFragment = null;
            }

            base.OnAttachFragment(fragment);
        }

        private void RegisterLastHardwareFragmentPropertyChanged()
        {
            if (lastHardwareFragment?.ViewModel != null)
            {
                lastHardwareFragment.ViewModel.PropertyChanged += OnViewModelPropertyChanged;
            }
        }

        private void UnregisterLastHardwareFragmentPropertyChanged()
        {
            if (lastHardwareFragment?.ViewModel != null)
            {
                lastHardwareFragment.ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
            }
        }

        private void RegisterLastSettingsFragmentPropertyChanged()
        {
            if (lastSettingsFragment?.ViewModel != null)
            {
                lastSettingsFragment.ViewModel.PropertyChanged += OnViewModelPropertyChanged;
            }
        }

        private void UnregisterLastSettingsFragmentPropertyChanged()
        {
            if (lastSettingsFragment?.ViewModel != null)
            {
                lastSettingsFragment.ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
            }
        }

        private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Either save flag rebuilds the options menu so it reflects the current value; other
            // properties are ignored.
            switch (e.PropertyName)
            {
                case nameof(SettingsViewModel.IsSaveBtnEnabled):
                case nameof(HardwareViewModel.IsSaveButtonEnabled):
                    this.InvalidateOptionsMenu();
                    break;
            }
        }

        protected override void OnDestroy()
        {
            // Receivers are unregistered before base teardown, and the static instances are kept
            // for the next OnCreate.
            UnregisterBroadcastReceivers();
            base.OnDestroy();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The home button opens the drawer from the start edge and consumes the event instead
            // of navigating up.
            if (item.ItemId == global::Android.Resource.Id.Home)
            {
                DrawerLayout.OpenDrawer((int)GravityFlags.Start);
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            // Back first closes an open drawer. Only when the drawer is closed does it ask whether
            // to quit.
            if (DrawerLayout != null && DrawerLayout.IsDrawerOpen((int)GravityFlags.Start))
            {
                DrawerLayout.CloseDrawers();
            }
            else
            {
                DialogHelper.ShowYesNoDialog(this, () =>
                {
                    // FinishAffinity finishes this activity and those below it in the task. After
                    // that, the app start is told the app closed if it is an MphAppStart.
                    FinishAffinity();

                    if (Mvx.IoCProvider.Resolve<IMvxAppStart>() is MphAppStart appStart)
                    {
                        appStart.OnAppClosed();
                    }
                },
                title: null, text: SharedStrings.CloseApplication);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            HandleCompleteSyncFromAboutViewModel();
        }

        private void HandleCompleteSyncFromAboutViewModel()
        {
            // The closing info is consumed once: clearing the cache first keeps a later resume
            // from acting on it again.
            if (NavigationStaticCache.CachedObject is AboutViewModelClosingInfo aboutViewModelClosingInfo)
            {
                NavigationStaticCache.CachedObject = null;

                // If a complete sync was started, the drawer is opened and its menu is scrolled
                // back to the top.
                if (aboutViewModelClosingInfo.WasCompleteSyncStarted)
                {
                    DrawerLayout.OpenDrawer((int)GravityFlags.Start);

                    LinearLayout hamburgerMenuLayout = DrawerLayout.FindViewById<LinearLayout>(Resource.Id.hamburgerMenuIncludeLayout);
                    if (hamburgerMenuLayout?.GetChildAt(1) is NestedScrollView scrollView) //0-menu, 1-NestedScrollView
                    {
                        scrollView.ScrollTo(0,0);
                    }                   
                }
            }
        }

        private void RegisterBroadcastReceivers()
        {
            // Without a USB manager, no receiver is created or registered, and the static fields
            // stay null.
            if (GetSystemService(UsbService) is Android.Hardware.Usb.UsbManager == false)
                return;

            if (UsbAttachedReceiver == null)
                UsbAttachedReceiver = new UsbAttachedReceiver(OnUsbDeviceAttached);
            if (UsbDetachedReceiver == null)
                UsbDetachedReceiver = new UsbDetachedReceiver(OnUsbDeviceDetached);
            if (PermissionReceiver == null)
                PermissionReceiver = new PermissionReceiver(OnUsbDevicePermissionGranted);

            // Unregistering first keeps a receiver that is already registered from being
            // registered twice when a new instance starts.
            UnregisterBroadcastReceivers();

            RegisterReceiver(UsbAttachedReceiver, new IntentFilter("android.hardware.usb.action.USB_DEVICE_ATTACHED"));
            RegisterReceiver(UsbDetachedReceiver, new IntentFilter("android.hardware.usb.action.USB_DEVICE_DETACHED"));
            RegisterReceiver(PermissionReceiver, new IntentFilter("cz.velsara.USB_PERMISSION"));
        }

        private void UnregisterBroadcastReceivers()
        {
            // Android throws when unregistering a receiver that is not registered. The exception
            // is swallowed so that OnCreate and OnDestroy can both call this freely.
            try
            {
                if (UsbAttachedReceiver != null)
                    UnregisterReceiver(UsbAttachedReceiver);
                if (UsbDetachedReceiver != null)
                    UnregisterReceiver(UsbDetachedReceiver);
                if (PermissionReceiver != null)
                    UnregisterReceiver(PermissionReceiver);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A granted USB permission is reported as an attach, the same as a newly attached printer.
        /// </summary>
        private void OnUsbDevicePermissionGranted(PrinterInfo printerInfo)
        {
            ActionHelper.UpdatePrintSettingsOnUsbPrinterEvent(this, UsbPrinterEventEnum.Attached, printerInfo);
        }

        private void OnUsbDeviceAttached(PrinterInfo printerInfo)
        {
            ActionHelper.UpdatePrintSettingsOnUsbPrinterEvent(this, UsbPrinterEventEnum.Attached, printerInfo);
        }

        private void OnUsbDeviceDetached(PrinterInfo printerInfo)
        {
            ActionHelper.UpdatePrintSettingsOnUsbPrinterEvent(this, UsbPrinterEventEnum.Detached, printerInfo);
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            // When focus changes while a text field holds it, focus is cleared and the keyboard is
            // hidden before the base handler runs.
            if (CurrentFocus is EditText)
            {
                CurrentFocus.ClearFocus();
                HideKeyboard();
            }
            base.OnWindowFocusChanged(hasFocus);
        }

        private void HideKeyboard()
        {
            ActionHelper.HideKeyboardFrom(this);
        }

        private TaskCompletionSource<bool> InstallCertificateTaskCompletionSource { get; set; }

        /// <summary>
        /// Each call completes any earlier source that is still pending with false, so its awaiters
        /// do not wait forever, then stores and returns a new one. TrySetResult does nothing if
        /// that source was already completed.
        /// </summary>
        public TaskCompletionSource<bool> GetInstallCertificateTaskCompletionSource()
        {
            InstallCertificateTaskCompletionSource?.TrySetResult(false);
            InstallCertificateTaskCompletionSource = new TaskCompletionSource<bool>();

            return InstallCertificateTaskCompletionSource;
        }
    }
}
