// Stand-in for Mono.Android's Android.OS.Bundle (a map of named values), CancellationSignal and
// ParcelFileDescriptor.
using System.Collections.Generic;
using System.IO;
using Android.Runtime;

namespace Android.OS
{
    [Register("android/os/Bundle", DoNotGenerateAcw = true)]
    public sealed class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public Bundle() { }

        public bool ContainsKey(string key) => Values.ContainsKey(key);
        public void PutString(string key, string value) => Values[key] = value;
        public string GetString(string key) => Values.TryGetValue(key, out var v) ? v as string : null;
        public void PutBoolean(string key, bool value) => Values[key] = value;
        public bool GetBoolean(string key, bool defaultValue) => Values.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;
        public void PutInt(string key, int value) => Values[key] = value;
        public int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
    }

    [Register("android/os/Parcelable", DoNotGenerateAcw = true)]
    public interface IParcelable : IJavaObject, Java.Interop.IJavaPeerable
    {
    }

    [Register("android/os/CancellationSignal", DoNotGenerateAcw = true)]
    public sealed class CancellationSignal : Java.Lang.Object
    {
        public bool IsCanceled { get; private set; }
        /// <summary>
        /// Only sets the flag here; Android's CancellationSignal also runs its cancel listener.
        /// </summary>
        public void Cancel() => IsCanceled = true;
    }

    [Register("android/os/ParcelFileDescriptor", DoNotGenerateAcw = true)]
    public class ParcelFileDescriptor : Java.Lang.Object
    {
        /// <summary>
        /// Android has no public constructor taking a Stream; this stub wraps the given stream
        /// directly.
        /// </summary>
        public ParcelFileDescriptor(Stream stream) { FileDescriptor = new Java.IO.FileDescriptor(stream); }

        public Java.IO.FileDescriptor FileDescriptor { get; }
    }
}
