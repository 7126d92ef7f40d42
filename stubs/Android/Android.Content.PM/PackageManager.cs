// Stand-in for Mono.Android's Android.Content.PM.PackageManager: resolves an intent to an activity
// of this app (one named by its type) or to one of the device's other apps (DeviceApps: a share target
// and a file viewer; no browser); of the hardware features only USB host.
using Android.Runtime;

namespace Android.Content.PM
{
    [Register("android/content/pm/PackageManager", DoNotGenerateAcw = true)]
    public class PackageManager : Java.Lang.Object
    {
        public const string FeatureCamera = "android.hardware.camera";
        public const string FeatureUsbHost = "android.hardware.usb.host";
        public const string FeatureBluetooth = "android.hardware.bluetooth";

        internal static readonly PackageManager Instance = new PackageManager();

        /// <summary>This device has a USB host port and no camera or Bluetooth.</summary>
        public bool HasSystemFeature(string name) => name == FeatureUsbHost;

        internal ComponentName ResolveActivity(Intent intent) =>
            intent.ComponentType != null && typeof(Android.App.Activity).IsAssignableFrom(intent.ComponentType)
                ? new ComponentName(Android.App.Application.Context.PackageName, intent.ComponentType.FullName)
                : Android.App.DeviceApps.Resolve(intent);
    }
}
