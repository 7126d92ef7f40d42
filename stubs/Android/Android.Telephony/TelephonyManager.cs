// Stand-in for Mono.Android's Android.Telephony.TelephonyManager: this device has no phone radio.
using Android.Runtime;

namespace Android.Telephony
{
    public enum PhoneType
    {
        None = 0,
        Gsm = 1,
    }

    [Register("android/telephony/TelephonyManager", DoNotGenerateAcw = true)]
    public class TelephonyManager : Java.Lang.Object
    {
        public PhoneType PhoneType => PhoneType.None;
    }
}
