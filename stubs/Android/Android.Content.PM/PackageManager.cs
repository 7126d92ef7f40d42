// Stand-in for Mono.Android's Android.Content.PM.PackageManager: resolves an intent to an activity
// of this app (one named by its type); this device has no other apps, so no browser either.
using Android.Runtime;

namespace Android.Content.PM
{
    [Register("android/content/pm/PackageManager", DoNotGenerateAcw = true)]
    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        internal ComponentName ResolveActivity(Intent intent) =>
            intent.ComponentType != null && typeof(Android.App.Activity).IsAssignableFrom(intent.ComponentType)
                ? new ComponentName(Android.App.Application.Context.PackageName, intent.ComponentType.FullName)
                : null;
    }
}
