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
        NoHistory = 0x40000000,
    }

    [Register("android/content/Intent", DoNotGenerateAcw = true)]
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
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
        public Bundle Extras => extras;
        internal Type ComponentType { get; }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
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
