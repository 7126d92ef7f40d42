/*
 * Accepts VIEW intents on the fallback scheme for the three listed hosts under /connect/ paths;
 * the inherited base activity does the handling and is told which scheme it may accept.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Velsara.Mobile.LorbeVik.Integration.Droid;

namespace Pohoda.Droid.Activity
{
    [Activity(NoHistory = true, Exported = true, LaunchMode = LaunchMode.SingleTop)]
    [IntentFilter(
        new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryDefault },
        DataScheme = "fallback.velsara.mpohodabeta",
        DataHosts = new[] { "auth.example", "beta-account.example", "account.example" },
        DataPathPattern = "/connect/.*")]
    public sealed class WebAuthenticationFallbackActivity : WebAuthenticationFallbackActivityBase
    {
        // Must match the DataScheme in the intent filter above, so both have to change together.
        protected override string AllowedFallbackScheme => "fallback.velsara.mpohodabeta";
    }
}
