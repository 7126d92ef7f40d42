// Stand-in for Mono.Android's Android.Content.ContentResolver: the handle through which the app
// reads the device's settings (Android.Provider.Settings).
using Android.Runtime;

namespace Android.Content
{
    [Register("android/content/ContentResolver", DoNotGenerateAcw = true)]
    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();
    }
}
