// Stand-in for Mono.Android's Android.Content.Context and ContextWrapper: system services, the
// package manager, starting activities and broadcasts, all answered by this host (ActivityHost).
using System;
using Android.App;
using Android.Content.PM;
using Android.Runtime;

namespace Android.Content
{
    [Register("android/content/Context", DoNotGenerateAcw = true)]
    public abstract class Context : Java.Lang.Object
    {
        public const string UsbService = "usb";
        public const string BluetoothService = "bluetooth";
        public const string InputMethodService = "input_method";

        public virtual Context ApplicationContext => Application.Context;
        public virtual PackageManager PackageManager => PackageManager.Instance;
        public virtual ContentResolver ContentResolver => ContentResolver.Instance;
        public virtual string PackageName => Application.Context.PackageName;
        public virtual Android.Content.Res.Resources Resources => Android.Content.Res.Resources.System;
        public virtual Android.Content.Res.AssetManager Assets => Android.Content.Res.AssetManager.App;

        public string GetString(int resId) => Resources.GetString(resId);

        public Android.Content.Res.TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs) => new Android.Content.Res.TypedArray(set, attrs);

        public virtual Java.Lang.Object GetSystemService(string name) => ActivityHost.SystemService(name);

        public virtual void StartActivity(Intent intent) => ActivityHost.StartActivity(this, intent, null);

        public virtual void SendBroadcast(Intent intent) => ActivityHost.SendBroadcast(this, intent);

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            ActivityHost.RegisterReceiver(this, receiver, filter);
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => ActivityHost.UnregisterReceiver(receiver);
    }

    [Register("android/content/ContextWrapper", DoNotGenerateAcw = true)]
    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        public ContextWrapper(Context @base) { BaseContext = @base; }

        public Context BaseContext { get; internal set; }
    }
}
