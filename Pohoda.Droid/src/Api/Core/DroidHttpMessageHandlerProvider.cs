/*
 * Picks the inner HTTP handler for the shared provider base, and uses the variant with the extra
 * embedded certificate authority only when all three conditions hold.
 */
using Android.OS;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Constants;
using Pohoda.Core.Util;
using System.Net.Http;

namespace Pohoda.Droid.Api.Core
{
    public class DroidHttpMessageHandlerProvider : HttpMessageHandlerProviderBase
    {
        protected override HttpMessageHandler CreateInner()
        {
            return ShouldUseMessageHandlerWithTrustedTestingServerCertificate()
                ? new AlredorAndroidClientHandlerWithTrustedTestingServerCertificate()
                : (HttpMessageHandler)new AlredorAndroidClientHandler();
        }

        private static bool ShouldUseMessageHandlerWithTrustedTestingServerCertificate()
        {
            // Conditions are a Slovak locale, a Test application version and Android API 24 (N) or
            // lower; for example, a Slovak Test build on API 25 gets the plain handler.
            return Pohoda.Core.Util.ApplicationLocale.IsSlovak && AppInfo.Instance.ApplicationVersionType == ApplicationVersionTypeEnum.Test && Build.VERSION.SdkInt <= BuildVersionCodes.N;
        }
    }
}
