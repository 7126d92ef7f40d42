// Stand-in for Mono.Android's Android.Content.Intent, IntentFilter, ComponentName and ActivityFlags:
// what to start or broadcast, with its extras.
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x04000000,
        NewTask = 0x10000000,
        ClearTask = 0x00008000,
        GrantReadUriPermission = 0x00000001,
        NewDocument = 0x00080000,
        NoHistory = 0x40000000,
    }

    [Register("android/content/Intent", DoNotGenerateAcw = true)]
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraCc = "android.intent.extra.CC";
        public const string ExtraBcc = "android.intent.extra.BCC";
        public const string ExtraMimeTypes = "android.intent.extra.MIME_TYPES";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        readonly Bundle extras = new Bundle();

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { ComponentType = type; }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; private set; }
        public string DataString => Data?.ToString();
        public ActivityFlags Flags { get; private set; }
        public string Type { get; private set; }
        public Bundle Extras => extras;
        internal Type ComponentType { get; }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        /// <summary>Broadcasts reach only this app's receivers here, so limiting one to this app's package changes nothing.</summary>
        public Intent SetPackage(string packageName) => this;

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        /// <summary>The system's app chooser for the target; this device has no other apps to offer.</summary>
        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.PutExtra(ExtraIntent, target);
            chooser.PutExtra(ExtraTitle, title);
            return chooser;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value) { extras.Values[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { extras.Values[name] = value; return this; }
        public Intent PutExtra(string name, int value) { extras.Values[name] = value; return this; }
        public Intent PutExtra(string name, byte[] value) { extras.Values[name] = value; return this; }
        public Intent PutExtra(string name, string[] value) { extras.Values[name] = value; return this; }
        public Intent PutParcelableArrayListExtra(string name, IList<Android.OS.IParcelable> value) { extras.Values[name] = value; return this; }
        public string[] GetStringArrayExtra(string name) => extras.Values.TryGetValue(name, out var v) ? v as string[] : null;
        public Intent PutExtra(string name, Java.Lang.Object value) { extras.Values[name] = value; return this; }

        public string GetStringExtra(string name) => extras.GetString(name);
        public bool GetBooleanExtra(string name, bool defaultValue) => extras.GetBoolean(name, defaultValue);
        public int GetIntExtra(string name, int defaultValue) => extras.GetInt(name, defaultValue);
        public Java.Lang.Object GetParcelableExtra(string name) => extras.Values.TryGetValue(name, out var v) ? v as Java.Lang.Object : null;

        /// <summary>The activity that would handle this intent, or null when this device has none.</summary>
        public ComponentName ResolveActivity(PM.PackageManager pm) => pm.ResolveActivity(this);

        public override string ToString() => "Intent { act=" + Action + " dat=" + Data + " cmp=" + ComponentType?.FullName + " }";
    }

    [Register("android/content/IntentFilter", DoNotGenerateAcw = true)]
    public class IntentFilter : Java.Lang.Object
    {
        internal readonly List<string> Actions = new List<string>();

        public IntentFilter() { }
        public IntentFilter(string action) { Actions.Add(action); }

        public void AddAction(string action) => Actions.Add(action);
    }

    [Register("android/content/ComponentName", DoNotGenerateAcw = true)]
    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }

        public string PackageName { get; }
        public string ClassName { get; }
    }
}
