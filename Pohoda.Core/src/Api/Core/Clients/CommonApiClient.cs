/*
 * Sends ServiceStack requests through the HttpClient service client and keeps the per-session
 * state those requests need: user info with its auth cookie, the selected company and device
 * details. RequestFilter writes that state into the headers of an outgoing message. ResponseFilter
 * reads cookies and timing headers back, updating the stored auth cookie and the last-response
 * server time and rights-modified date that ApiClientBase copies onto each ApiResponse.
 * InitializeForUser must precede InitializeForCompany, which derives the device id from both
 * guids.
 */
using MvvmCross;
using Pohoda.Core.Logging;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Services.Settings.Models;
using System;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Pohoda.Core.Util;
using Pohoda.Core.Logging.CertificateLogger;
using ServiceStack;
using System.Threading;
using System.Net.Http.Headers;
using System.Collections.Generic;
using System.Linq;
using Velsara.Common.Extensions;
using Nito.AsyncEx;
using Velsara.CertValidator.Interfaces;
using Velsara.ServerCertificateValidation.Services;
using Velsara.ServerCertificateValidation.Services.Interfaces;

namespace Pohoda.Core.Api.Core.Clients
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public partial class CommonApiClient : ICommonApiClient, IDisposable
    {
        /// <summary>
        /// Built on the first access through ServerCertificateValidator, so the system certificate
        /// service is resolved only then.
        /// </summary>
        private readonly Lazy<IServerCertificateValidator> lazyServerCertificateValidator = new Lazy<IServerCertificateValidator>(
            () => new ServerCertificateValidator(
                new CertificateErrorLogger(),
                Mvx.IoCProvider.Resolve<ISystemCertificateService>())
        );

        private const int ClientTimeoutInSec = 60;

        /// <summary>
        /// Response header names that ResponseFilter parses into the two last-response properties.
        /// </summary>
        private const string ServerTimeHeaderKey = "ServerTime";
        private const string UserCompanyRightsModifiedDateHeaderKey = "ModifiedDateOfRights";

        private bool isInitialized = false;

        /// <summary>
        /// App and device details that RequestFilter sends as headers; deviceId is set by
        /// InitializeForCompany.
        /// </summary>
        private string appKey;
        private string appVersion;
        private string platform;
        private string systemVersion;
        private string manufacturer;
        private string deviceModel;
        private string deviceId;

        private IServerCertificateValidator ServerCertificateValidator => lazyServerCertificateValidator.Value;

        public string CustomApiUrl { get; private set; }

        public IServiceClient HttpClient { get; private set; }

        public CurrentUserInfo UserInfo { get; private set; }

        private CurrentCompanyInfo CompanyInfo { get; set; }

        /// <summary>
        /// When no company is set, this loads the stored user synchronously through
        /// AsyncContext.Run, which blocks the caller until the settings call completes, and then
        /// loads the stored company. InitializeForCompany throws InvalidOperationException if the
        /// stored user info is null.
        /// </summary>
        public Guid? CurrentCompanyGuid
        {
            get
            {
                if(CompanyInfo == null)
                {
                    AsyncContext.Run(async () =>
                    {
                        InitializeForUser(await SettingsProvider.GlobalSettings.GetCurrentUserInfo());
                    });
                    InitializeForCompany(SettingsProvider.UserSettings.GetCurrentCompanyInfo());
                }

                return CompanyInfo?.Guid;
            }
        }

        /// <summary>
        /// Overwritten by each processed response; null when the header is missing or cannot be
        /// parsed.
        /// </summary>
        public DateTimeOffset? ServerTimeFromLastResponse { get; private set; }
        public DateTimeOffset? UserCompanyRightsModifiedDateFromLastResponse { get; private set; }

        public void InitializeForUser(CurrentUserInfo userInfo)
        {
            UserInfo = userInfo;
        }

        /// <summary>
        /// Requires InitializeForUser first. The device id depends on both the user and company
        /// guids, so it changes whenever the company changes.
        /// </summary>
        public void InitializeForCompany(CurrentCompanyInfo companyInfo)
        {
            if(UserInfo == null)
            {
                throw new InvalidOperationException("Current user info has to be initialized!");
            }

            CompanyInfo = companyInfo;

            deviceId = Mvx.IoCProvider.Resolve<IDeviceIdentificationService>().GetUniqueDeviceId(UserInfo.Guid, CompanyInfo.Guid);
        }

        /// <summary>
        /// Resolves the PUT URL from the DTO's route and sends requestData as the body, so the body
        /// and the response share the TResponse type.
        /// </summary>
        public Task<TResponse> SendPutRequestAsync<TResponse>(IReturn<TResponse> requestDto, TResponse requestData, CancellationToken token = default)
        {
            var url = HttpClient.ResolveTypedUrl(HttpMethods.Put, requestDto);
            return HttpClient.SendAsync<TResponse>(HttpMethods.Put, url, requestData, token);
        }

        public Task<TResponse> SendRequestAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken token = default)
        {
            return HttpClient.SendAsync(requestDto, token);
        }

        public Task SendRequestAsync(IReturnVoid requestDto, CancellationToken token = default)
        {
            return HttpClient.SendAsync(requestDto, token);
        }

        /// <summary>
        /// AppVersion is added only when it is non-empty. CompanyGuid is added only for a set,
        /// non-empty company guid, in the hyphenated 8-4-4-4-12 D format. Cookie is added only when
        /// the stored auth cookie is not blank.
        /// </summary>
        private void RequestFilter(HttpRequestMessage request)
        {
            if(!string.IsNullOrEmpty(appVersion))
            {
                request.Headers.Add("AppVersion", appVersion);
            }

            request.Headers.Add("AppKey", appKey);
            request.Headers.Add("Platform", platform);
            request.Headers.Add("Release", systemVersion);
            request.Headers.Add("Manufacturer", manufacturer);
            request.Headers.Add("Model", deviceModel);
            request.Headers.Add("InstallationGuid", deviceId);

            if (CompanyInfo != null && !CompanyInfo.Guid.IsEmpty())
            {
                request.Headers.Add("CompanyGuid", CompanyInfo.Guid.ToString("D"));
            }

            string authCookie = UserInfo?.AuthInfo?.AuthCookie;
            if (!string.IsNullOrWhiteSpace(authCookie))
            {
                request.Headers.Add("Cookie", authCookie);
            }
        }

        private async Task ResponseFilter(HttpResponseMessage response)
        {
            /* pokud uzivatel nepouziva STW ucet, nacitaji se hlavicky response a prida se do nej cookie pro autentizaci */
            if (string.IsNullOrWhiteSpace(UserInfo?.AuthInfo?.LorbeVikId))
            {
                if(response.Headers.TryGetValues("Set-Cookie", out IEnumerable<string> responseHeaders))
                {
                    foreach (string header in responseHeaders)
                    {
                        // Captures lazily from .AspNet.ApplicationCookie= up to the end of the
                        // header or the next ", .AspNet". For example,
                        // ".AspNet.ApplicationCookie=abc; path=/, .AspNet.X=1" yields
                        // ".AspNet.ApplicationCookie=abc; path=/".
                        var cookieRegex = new Regex(@"(?<cookie>\.AspNet\.ApplicationCookie=.*?)($|, \.AspNet)");

                        var match = cookieRegex.Match(header);

                        if (match.Success)
                        {
                            string cookie = match.Groups["cookie"].Value;

                            if (!cookie.IsNullOrWhiteSpace())
                            {
                                // UserInfo is replaced by the saved copy, so the next
                                // RequestFilter sends the new cookie.
                                UserInfo = await SettingsProvider.GlobalSettings.UpdateCurrentUserInfo(userInfo => userInfo.AuthInfo.AuthCookie = cookie);
                            }
                        }
                    };
                }
            }

            // Runs for every response, so a response without these headers resets both values to
            // null.
            ServerTimeFromLastResponse = ParseDateTimeOffsetHeaderValue(response, ServerTimeHeaderKey);
            UserCompanyRightsModifiedDateFromLastResponse = ParseDateTimeOffsetHeaderValue(response, UserCompanyRightsModifiedDateHeaderKey);
        }

        /// <summary>
        /// Takes only the first header value. DateTimeOffset.TryParse uses the current culture, and
        /// a missing, empty or unparsable value gives null.
        /// </summary>
        private DateTimeOffset? ParseDateTimeOffsetHeaderValue(HttpResponseMessage response, string headerKey)
        {
            if(!response.Headers.TryGetValues(headerKey, out IEnumerable<string> headerValues))
            {
                return null;
            }

            string headerValue = headerValues.FirstOrDefault();
            if(headerValue == null)
            {
                return null;
            }

            if(!DateTimeOffset.TryParse(headerValue, out DateTimeOffset parsedHeaderValue))
            {
                return null;
            }

            return parsedHeaderValue;
        }

        public void ClearCookies()
        {
            HttpClient.ClearCookies();
        }
    }
}
