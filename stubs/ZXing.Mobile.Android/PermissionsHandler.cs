// Stand-in for ZXing.Net.Mobile's Android PermissionsHandler (not served): it hands the answer to a
// camera permission request on to the scanner waiting for it. There is no camera here, so no scan
// waits for the camera permission and an answer has no one to reach.
using Android.Content.PM;

namespace ZXing.Net.Mobile.Android
{
    public static class PermissionsHandler
    {
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
