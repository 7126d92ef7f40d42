// Stand-in for Mono.Android's Android.Provider.Settings.Secure: the device's secure settings. The
// device is this machine, so its Android id is the first 16 hex digits of the machine id
// (/etc/machine-id); without one there is none (null).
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
                if (name != AndroidId || !System.IO.File.Exists("/etc/machine-id"))
                    return null;
                var machineId = System.IO.File.ReadAllText("/etc/machine-id").Trim();
                return machineId.Length < 16 ? null : machineId.Substring(0, 16);
            }
        }
    }
}
