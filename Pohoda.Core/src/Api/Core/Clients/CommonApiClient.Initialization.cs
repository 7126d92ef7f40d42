using System;
using System.Net.Http;
using MvvmCross;
using Pohoda.Core.Util;
using ServiceStack;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Api.Core.Clients
{
    public partial class CommonApiClient
    {
        /// <summary>
        /// Builds the HTTP client on the custom address when one is given, else on the address of
        /// the application's locale, version type and platform. Every request passes the request
        /// filter and every reply the response filter.
        /// </summary>
        public void Initialize(string customApiUrl)
        {
            HttpClient?.Dispose();

            CustomApiUrl = customApiUrl;

            var appInfo = AppInfo.Instance;
            var deviceInfo = DeviceInfo.Instance;
            appKey = appInfo.ApplicationApiKey;
            appVersion = appInfo.Version.IsNullOrWhiteSpace() ? null : appInfo.FullVersionNumber.ToString();
            platform = appInfo.Platform.ToString("G");
            systemVersion = deviceInfo.OsVersion;
            manufacturer = deviceInfo.Manufacturer;
            deviceModel = deviceInfo.Model;

            var apiUrl = customApiUrl.IsNullOrWhiteSpace()
                ? Mvx.IoCProvider.Resolve<MphServerUrlProvider>().GetServerInfo(appInfo).GetApiUrl()
                : customApiUrl;

            // The bearer handler sends a request as it is while no account is connected.
            var messageHandler = Mvx.IoCProvider.Resolve<IHttpMessageHandlerProvider>().CreateLorbeVikHttpMessageHandler();
            SetServerCertificateValidation(messageHandler);

            var client = new JsonHttpClient(apiUrl)
            {
                HttpMessageHandler = messageHandler,
                RequestFilter = RequestFilter,
                ResponseFilter = ResponseFilter
            };
            client.GetHttpClient().Timeout = TimeSpan.FromSeconds(ClientTimeoutInSec);

            HttpClient = client;
            isInitialized = true;
        }

        public void Dispose()
        {
            HttpClient?.Dispose();
            HttpClient = null;
            isInitialized = false;
        }

        private void SetServerCertificateValidation(HttpMessageHandler messageHandler)
        {
            var handler = messageHandler;
            while (handler is DelegatingHandler delegatingHandler)
            {
                handler = delegatingHandler.InnerHandler;
            }

            if (handler is HttpClientHandler clientHandler)
            {
                clientHandler.ServerCertificateCustomValidationCallback = (request, certificate, chain, errors) =>
                    ServerCertificateValidator.IsCertificateTrusted(request, certificate, chain, errors);
            }
        }
    }
}
