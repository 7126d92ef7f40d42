/*
 * Shows a web sign-in page inside a WebView: the launching intent's data URI, which carries a
 * scheme chosen by the subclass, is rewritten to https and loaded. A nested WebViewClient checks
 * every navigation. The first URL that does not start with "https" is handed to the
 * Xamarin.Essentials intermediate authenticator activity, and this activity finishes.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Webkit;
using Xamarin.Essentials;
using Uri = Android.Net.Uri;

namespace Velsara.Mobile.LorbeVik.Integration.Droid
{
    public abstract class WebAuthenticationFallbackActivityBase : Activity
    {
        /// <summary>
        /// The scheme the launching URI uses in place of https; subclasses supply it.
        /// </summary>
        protected abstract string AllowedFallbackScheme { get; }
        private static readonly string UserAgent = typeof(IVelsaraMobileLorbeVikIntegrationDroidAssemblyMarker).Assembly.GetName().Name!;

        protected override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActionBar!.Hide();
            SetContentView(Resource.Layout.WebAuthenticator);

            WebView webView = FindViewById<WebView>(Resource.Id.webAuthenticator)!;
            webView.Settings.DefaultTextEncodingName = Encoding.UTF8.WebName;
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.UserAgentString = UserAgent;
            // SafeBrowsingEnabled is only available from API level 26.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                webView.Settings.SafeBrowsingEnabled = true;
            }

            webView.SetWebViewClient(new WebAuthenticationFallbackActivityWebViewClient(this));
            string url = Intent!.DataString!.Replace(AllowedFallbackScheme + "://", "https://");
            webView.LoadUrl(url);
        }

        private class WebAuthenticationFallbackActivityWebViewClient : WebViewClient
        {
            private readonly WebAuthenticationFallbackActivityBase activity;
            /// <summary>
            /// This type is found by name in the assembly holding WebAuthenticatorCallbackActivity,
            /// and receives the final URL.
            /// </summary>
            private static readonly System.Type IntermediateActivityType = typeof(WebAuthenticatorCallbackActivity).Assembly.GetType("Xamarin.Essentials.WebAuthenticatorIntermediateActivity")!;

            public WebAuthenticationFallbackActivityWebViewClient(WebAuthenticationFallbackActivityBase activity)
            {
                this.activity = activity;
            }

            public override bool ShouldOverrideUrlLoading(WebView? view, IWebResourceRequest? request)
                => CloseIfUrlSchemeChanged(request!.Url!.ToString());
            /// <summary>
            /// Android versions before API 24 call this overload, and it applies the same check.
            /// </summary>
            [System.Obsolete("deprecated")]
            public override bool ShouldOverrideUrlLoading(WebView? view, string? url)
                => CloseIfUrlSchemeChanged(url!);

            private bool CloseIfUrlSchemeChanged(string url)
            {
                if (ShouldClose(url))
                {
                    Intent intent = new Intent(activity, IntermediateActivityType);
                    intent.SetData(Android.Net.Uri.Parse(url));
                    activity.StartActivity(intent);
                    activity.Finish();
                    // Returning true stops the WebView from loading the URL itself, because
                    // control has passed to the intermediate activity.
                    return true;
                }

                return false;
            }

            private static bool ShouldClose(string url)
                => !url.StartsWith("https");
        }
    }
}
