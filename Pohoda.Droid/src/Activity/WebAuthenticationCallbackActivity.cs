/*
 * Registers an exported, history-less activity that receives browser VIEW intents on the callback
 * scheme and leaves all handling to the inherited Xamarin.Essentials callback activity.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Xamarin.Essentials;

namespace Pohoda.Droid.Activity
{
    [Activity(
        NoHistory = true,
        Exported = true,
        LaunchMode = LaunchMode.SingleTop)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = "callback.velsara.mpohodabeta")]
    public class WebAuthenticationCallbackActivity : WebAuthenticatorCallbackActivity
    {
    }
}
