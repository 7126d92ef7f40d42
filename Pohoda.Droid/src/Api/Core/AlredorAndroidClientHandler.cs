/*
 * Android HTTP client handler whose only change is checking HTTPS host names with the
 * HostnameVerifier from Pohoda.Droid.Lib.ModernHttpClient.
 */
using Javax.Net.Ssl;
using Xamarin.Android.Net;

namespace Pohoda.Droid.Api.Core
{
    public class AlredorAndroidClientHandler : AndroidClientHandler
    {
        protected override IHostnameVerifier GetSSLHostnameVerifier(HttpsURLConnection connection)
        {
            return new Pohoda.Droid.Lib.ModernHttpClient.HostnameVerifier();
        }
    }
}
