/*
 * Launcher activity that shows the splash layout while MvvmCross setup runs. It is portrait-only,
 * keeps no history, and handles keyboard and orientation changes itself. It also starts when a USB
 * device is attached, and the device_filter XML resource limits which devices match.
 */
using Android.App;
using Android.Content.PM;
using MvvmCross.Platforms.Android.Views;

namespace Pohoda.Droid
{
    [Activity(
        Theme = "@style/PohodaTheme.Splash",
        MainLauncher = true,
        NoHistory = true,
        StateNotNeeded = true,
        ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.SensorPortrait)]
    [IntentFilter(new string[] { "android.hardware.usb.action.USB_DEVICE_ATTACHED" })]
    [MetaData("android.hardware.usb.action.USB_DEVICE_ATTACHED", Resource = "@xml/device_filter")]
    public class SplashScreen : MvxSplashScreenActivity
    {
        // Passes the splash layout id to the base activity, which inflates it while setup
        // completes.
        public SplashScreen()
            : base(Resource.Layout.SplashScreen) { }
    }
}
