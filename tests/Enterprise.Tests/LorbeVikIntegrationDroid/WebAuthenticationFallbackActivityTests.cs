/*
 * Starts a fallback sign-in activity on the device and inspects the web view it shows. A minimal
 * subclass supplies the one allowed custom scheme. The helper launches the activity with a sign-in
 * URL in that scheme, reads the current activity on the main thread and finds its web view. The
 * tests check that the page opens over https with the expected web view settings. They also check
 * that a navigation to the custom scheme is intercepted and finishes the activity, while https
 * pages load normally.
 */
using Android.App;
using Android.Content;
using Android.Webkit;
using Velsara.Mobile.LorbeVik.Integration.Droid;
using Xunit;

namespace Enterprise.Tests.LorbeVikIntegrationDroid
{
    public class WebAuthenticationFallbackActivityTests
    {
        private class FallbackActivity : WebAuthenticationFallbackActivityBase
        {
            protected override string AllowedFallbackScheme => "velsara-signin";
        }

        private static (Activity Activity, WebView WebView) StartSignIn(string url)
        {
            var intent = new Intent(Application.Context, typeof(FallbackActivity));
            intent.SetData(Android.Net.Uri.Parse(url));
            Application.Context.StartActivity(intent);
            var started = new System.Threading.Tasks.TaskCompletionSource<Activity>();
            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() => started.SetResult(Xamarin.Essentials.Platform.CurrentActivity)); // made on the main thread before this
            // Fails the test if the main thread has not run the posted read within ten seconds.
            Assert.True(started.Task.Wait(System.TimeSpan.FromSeconds(10)));
            var activity = started.Task.Result;
            return (activity, activity.FindViewById<WebView>(Resource.Id.webAuthenticator));
        }

        [Fact]
        public void OpensTheSignInPageOverHttpsInItsWebView()
        {
            // Only the scheme is swapped: the host, path and query come through unchanged in the
            // https URL checked below.
            var (activity, webView) = StartSignIn("velsara-signin://login.example/authorize?client=app");

            Assert.IsType<FallbackActivity>(activity);
            Assert.False(activity.ActionBar.IsShowing);
            Assert.Equal("https://login.example/authorize?client=app", webView.Url);
            Assert.True(webView.Settings.JavaScriptEnabled);
            Assert.Equal("Velsara.Mobile.LorbeVik.Integration.Droid", webView.Settings.UserAgentString);
        }

        [Fact]
        public void ClosesWhenThePageLeavesHttps()
        {
            var (activity, webView) = StartSignIn("velsara-signin://login.example/authorize");

#pragma warning disable CS0618
            // False means the web view loads the https page itself, and the activity stays open.
            Assert.False(webView.WebViewClient.ShouldOverrideUrlLoading(webView, "https://login.example/next"));
            Assert.False(activity.IsFinishing);

            // A URL in the allowed scheme is taken over, and that ends the activity.
            Assert.True(webView.WebViewClient.ShouldOverrideUrlLoading(webView, "velsara-signin://callback?code=1"));
#pragma warning restore CS0618
            Assert.True(activity.IsFinishing);
        }
    }
}
