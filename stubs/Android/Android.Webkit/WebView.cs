// Stand-in for Mono.Android's Android.Webkit WebView, WebSettings, WebViewClient and
// IWebResourceRequest: the view keeps its settings, client and the address it was asked to load;
// no page is fetched or rendered.
using Android.Content;
using Android.Runtime;
using Android.Views;
using Java.Interop;

namespace Android.Webkit
{
    [Register("android/webkit/WebSettings", DoNotGenerateAcw = true)]
    public class WebSettings : Java.Lang.Object
    {
        public virtual string DefaultTextEncodingName { get; set; } = "UTF-8";
        public virtual bool JavaScriptEnabled { get; set; }
        public virtual string UserAgentString { get; set; }
        public virtual bool SafeBrowsingEnabled { get; set; }
        public virtual bool DomStorageEnabled { get; set; }
    }

    [Register("android/webkit/WebResourceRequest", DoNotGenerateAcw = true)]
    public interface IWebResourceRequest : IJavaObject, IJavaPeerable
    {
        Android.Net.Uri Url { get; }
    }

    [Register("android/webkit/WebViewClient", DoNotGenerateAcw = true)]
    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => false;
        public virtual void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }

        [System.Obsolete("deprecated")]
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
    }

    [Register("android/webkit/WebView", DoNotGenerateAcw = true)]
    public class WebView : ViewGroup
    {
        public WebView(Context context) : base(context) { }

        public WebSettings Settings { get; } = new WebSettings();
        public WebViewClient WebViewClient { get; private set; }
        public string Url { get; private set; }

        public virtual void SetWebViewClient(WebViewClient client) => WebViewClient = client;

        /// <summary>
        /// Only the address is kept: no page loads, and the client's OnPageStarted and
        /// OnPageFinished are never called, unlike Android.
        /// </summary>
        public virtual void LoadUrl(string url) => Url = url;

        /// <summary>The page given as data (its MIME type and encoding, e.g. "base64"); nothing is rendered.</summary>
        public virtual void LoadData(string data, string mimeType, string encoding)
        {
            Data = data;
            DataMimeType = mimeType;
            DataEncoding = encoding;
        }

        public string Data { get; private set; }
        public string DataMimeType { get; private set; }
        public string DataEncoding { get; private set; }
    }
}
