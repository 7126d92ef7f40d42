/*
 * Provides the scanner settings tab of the hardware screen and keeps a camera scanner alive for
 * the fragment's lifetime. The scanner is resolved lazily from the IoC container. It is
 * initialized with the application in `OnCreate` and uninitialized in `OnDestroy`, and both calls
 * are skipped whenever the fragment has no activity.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Hardware;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Services;
using Pohoda.Droid.Services.CameraScanner;

namespace Pohoda.Droid.Views.Fragments.Hardware
{
    [Register("pohoda.droid.views.fragments.hardware.HardwareScannerChildFragment")]
    public class HardwareScannerChildFragment : EntityEditableChildTabFragmentBase<CompanyDeviceSettings,
        HardwareScannerChildViewModel, HardwareViewModel, NavigationParentItemDetail>
    {
        private DroidCameraScanner droidCameraScanner;

        /// <summary>
        /// The first access resolves the scanner from the container, and later accesses reuse the
        /// cached instance.
        /// </summary>
        private DroidCameraScanner DroidCameraScanner =>
            droidCameraScanner ?? (droidCameraScanner = Mvx.IoCProvider.Resolve<DroidCameraScanner>());

        protected override int LayoutId => Resource.Layout.fragment_hardware_scanner_child;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Without an activity there is no application to pass, so initialization is skipped
            // and the base `OnCreate` still runs.
            if (Activity == null)
            {
                return;
            }

            DroidCameraScanner.InitializeScanner(Activity.Application);
        }

        public override void OnDestroy()
        {
            // Uninitialization happens before `base.OnDestroy` and uses the same application
            // object that initialization received.
            if (Activity != null)
            {
                DroidCameraScanner.UninitializeScanner(Activity.Application);
            }
            base.OnDestroy();
        }
    }
}
