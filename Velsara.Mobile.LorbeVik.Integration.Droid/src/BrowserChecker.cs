/*
 * Reports whether any installed activity can handle a view intent for the given URL, by resolving
 * that intent against the current activity's package manager.
 */
using Android.Content;
using Android.Net;
using Velsara.DependencyInjection;
using Xamarin.Essentials;

namespace Velsara.Mobile.LorbeVik.Integration.Droid
{
    [StwDi.Singleton]
    internal sealed class BrowserChecker : IBrowserChecker
    {
        public bool IsBrowserAvailable(string url)
        {
            var uri = Android.Net.Uri.Parse(url);

            var intent = new Intent(Intent.ActionView, uri);
            // ResolveActivity returns null when no installed activity matches the intent, so null
            // means no browser can open this URL.
            var activity = intent.ResolveActivity(Platform.CurrentActivity.PackageManager);
            return activity != null;
        }
    }
}
