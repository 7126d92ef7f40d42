// Stand-in for Mono.Android's Java.Net bindings that the Jcifs bindings derive from or pass on
// (URL, URLConnection, HttpURLConnection, URLStreamHandler, InetAddress). Their Java side is not
// there: only the managed shape that subclasses need.
using System;
using Android.Runtime;

namespace Java.Net
{
    [Register("java/net/URL", DoNotGenerateAcw = true)]
    public sealed class URL : Java.Lang.Object
    {
        public URL(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("java/net/URLConnection", DoNotGenerateAcw = true)]
    public abstract class URLConnection : Java.Lang.Object
    {
        protected URLConnection(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public abstract void Connect();
    }

    [Register("java/net/HttpURLConnection", DoNotGenerateAcw = true)]
    public abstract class HttpURLConnection : URLConnection
    {
        protected HttpURLConnection(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public abstract void Disconnect();
        public abstract bool UsingProxy();
    }

    [Register("java/net/URLStreamHandler", DoNotGenerateAcw = true)]
    public abstract class URLStreamHandler : Java.Lang.Object
    {
        protected URLStreamHandler(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        protected abstract URLConnection OpenConnection(URL u);
    }

    [Register("java/net/InetAddress", DoNotGenerateAcw = true)]
    public class InetAddress : Java.Lang.Object
    {
        protected InetAddress(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
