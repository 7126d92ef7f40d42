// Stand-in for Mono.Android's Android.App.PendingIntent: an intent another party (the system) sends
// later on this app's behalf.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.App
{
    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        NoCreate = 0x20000000,
        CancelCurrent = 0x10000000,
        UpdateCurrent = 0x08000000,
        Immutable = 0x04000000,
        Mutable = 0x02000000,
    }

    [Register("android/app/PendingIntent", DoNotGenerateAcw = true)]
    public sealed class PendingIntent : Java.Lang.Object
    {
        readonly Context context;
        readonly Intent intent;

        PendingIntent(Context context, Intent intent)
        {
            this.context = context;
            this.intent = intent;
        }

        /// <summary>
        /// Request code and flags are ignored and each call makes a new one, whereas Android
        /// matches an existing pending intent and gives null under NoCreate.
        /// </summary>
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent);

        /// <summary>Sends the broadcast, with the sender's extras added to the intent.</summary>
        public void Send(Context context, Result code, Intent fillIn)
        {
            if (fillIn != null)
                foreach (var extra in fillIn.Extras.Values)
                    intent.Extras.Values[extra.Key] = extra.Value;
            ActivityHost.SendBroadcast(this.context, intent);
        }
    }
}

namespace Android.Content
{
    [Register("android/content/ActivityNotFoundException", DoNotGenerateAcw = true)]
    public class ActivityNotFoundException : Java.Lang.Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }
}
