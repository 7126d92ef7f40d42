// Stand-in for Mono.Android's Android.Content.BroadcastReceiver: receives the intents the host
// broadcasts to the filters it was registered with.
using Android.Runtime;

namespace Android.Content
{
    [Register("android/content/BroadcastReceiver", DoNotGenerateAcw = true)]
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }
}
