// Stand-in for Mono.Android's Android.Provider.Settings.Secure: the device's secure settings. Android
// gives an app its Android id per install: 16 hex digits made at random the first time the app asks,
// kept in the app's data folder (HOME, its files folder), so each data folder is a phone of its own.
using Android.Content;
using Android.Runtime;

namespace Android.Provider
{
    [Register("android/provider/Settings", DoNotGenerateAcw = true)]
    public class Settings : Java.Lang.Object
    {
        [Register("android/provider/Settings$Secure", DoNotGenerateAcw = true)]
        public class Secure : Java.Lang.Object
        {
            public const string AndroidId = "android_id";

            public static string GetString(ContentResolver resolver, string name)
            {
                if (name != AndroidId)
                    return null;
                var file = System.IO.Path.Combine(System.Environment.GetEnvironmentVariable("HOME"), "android_id");
                if (!System.IO.File.Exists(file))
                    System.IO.File.WriteAllText(file, System.Guid.NewGuid().ToString("N").Substring(0, 16));
                return System.IO.File.ReadAllText(file);
            }
        }
    }
}
