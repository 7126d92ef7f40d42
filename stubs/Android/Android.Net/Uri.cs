// Stand-in for Mono.Android's Android.Net.Uri: an immutable URI reference, kept as parsed.
using Android.Runtime;

namespace Android.Net
{
    [Register("android/net/Uri", DoNotGenerateAcw = true)]
    public abstract class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        public static Uri Parse(string uriString) => new StringUri(uriString);

        public abstract string Scheme { get; }

        sealed class StringUri : Uri
        {
            readonly string value;

            internal StringUri(string value) { this.value = value; }

            public override string Scheme
            {
                get
                {
                    var colon = value.IndexOf(':');
                    return colon > 0 ? value.Substring(0, colon) : null;
                }
            }

            public override string ToString() => value;
        }
    }
}
