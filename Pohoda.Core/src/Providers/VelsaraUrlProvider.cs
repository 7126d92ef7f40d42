/*
 * Builds the web addresses the app opens: the site's home page, its FAQ, the processing contract
 * page and the support service endpoint. Site pages are the locale's base address (Czech or
 * Slovak) plus a relative path, and any other locale is logged and thrown as ArgumentException.
 * The support endpoint comes from the static ServiceBoxUrl when it is set, and otherwise from the
 * build type. No instance state is kept, so every call reads the current locale and version type.
 */
using Pohoda.Core.Constants;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Providers.Enums;
using Pohoda.Core.Util;
using System;

namespace Pohoda.Core.Providers
{
    /// <summary>
    /// Shared as a singleton; the only mutable value, ServiceBoxUrl, is static and so is shared by
    /// every instance anyway.
    /// </summary>
    [IocRegisterIncludingInterfacesAsSingleton]
    public class VelsaraUrlProvider
    {
        private const string CzUrl = "https://www.vendor-cz.example";
        private const string SkUrl = "https://www.vendor-sk.example";

        private const string CzMphTestUrl = "https://mph.vendor-cz.example:8089";

        private const string CzFaqRelativeUrl = "/podpora/faq/mobilniaplikace/275/";
        private const string SkFaqRelativeUrl = "/podpora/faq/mobilniaplikace/";
        /// <summary>
        /// Empty, so Home yields just the locale's base address, for example CzUrl itself.
        /// </summary>
        private const string HomeRelativeUrl = "";
        private const string CzProcessingContractRelativeUrl = "/zpracovatelska-smlouva.aspx";
        private const string SkProcessingContractRelativeUrl = "/sprostredkovatelska-zmluva/";
        /// <summary>
        /// Ends with the query key; GetServiceBoxUrl appends the locale parameter as its value,
        /// e.g. "...ServiceBoxWebService.asmx?Stw-Server-Name=SiteTestRedirect" for Czech.
        /// </summary>
        private const string ServiceBoxTestRelativeUrl = "/zc/ServiceBoxWebService.asmx?Stw-Server-Name=";
        private const string ServiceBoxRelativeUrl = "/zc/ServiceBoxWebService.asmx";

        private const string CzTestServiceBoxParameter = "SiteTestRedirect";
        private const string SkTestServiceBoxParameter = "SiteTestSKRedirect";

        /// <summary>
        /// The support service's address when a setting gives it (App.Initialize); null: the
        /// address by build type and locale.
        /// </summary>
        public static string ServiceBoxUrl { get; set; }

        /// <summary>
        /// Each case picks a relative path, which is appended to the locale's base address.
        /// ServiceBox returns early because its value is already a full address and must not get
        /// the base prepended. For example, Faq in the Slovak locale gives SkUrl +
        /// SkFaqRelativeUrl.
        /// </summary>
        public string GetVelsaraUrl(VelsaraUrlTypeEnum urlType)
        {
            string relativeUrl;

            switch (urlType)
            {
                case VelsaraUrlTypeEnum.Faq:
                    relativeUrl = GetLocalizedFaqRelativeUrl();
                    break;

                case VelsaraUrlTypeEnum.Home:
                    relativeUrl = HomeRelativeUrl;
                    break;

                case VelsaraUrlTypeEnum.ProcessingContract:
                    relativeUrl = GetProcessingContractRelativeUrl();
                    break;

                case VelsaraUrlTypeEnum.ServiceBox:
                    // Only null falls back to the built address; an empty string set in
                    // ServiceBoxUrl is returned as is.
                    return ServiceBoxUrl ?? GetServiceBoxUrl();

                default:
                    // Unknown enum values throw a plain Exception, unlike the locale and version
                    // checks, which throw ArgumentException.
                    throw new Exception("Unknown velsara URL type.");
            }

            return GetLocalizedVelsaraUrl() + relativeUrl;
        }

        /// <summary>
        /// Czech is checked first, so if both locale flags were true the Czech address would be
        /// returned.
        /// </summary>
        private string GetLocalizedVelsaraUrl()
        {
            if (ApplicationLocale.IsCzech)
            {
                return CzUrl;
            }
            else if (ApplicationLocale.IsSlovak)
            {
                return SkUrl;
            }
            else
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create("Unsupported localization.",
                                                                 $"VelsaraUrlProvider.GetLocalizedVelsaraUrl()"));
                throw new ArgumentException("VelsaraUrlProvider.GetLocalizedVelsaraUrl() - unsupported localization.");
            }
        }

        /// <summary>
        /// The Czech FAQ path carries an extra segment that the Slovak one lacks, so the two can't
        /// be derived from a shared path.
        /// </summary>
        private string GetLocalizedFaqRelativeUrl()
        {
            if (ApplicationLocale.IsCzech)
            {
                return CzFaqRelativeUrl;
            }
            else if (ApplicationLocale.IsSlovak)
            {
                return SkFaqRelativeUrl;
            }
            else
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create("Unsupported localization.",
                                                                 $"VelsaraUrlProvider.GetLocalizedFaqRelativeUrl()"));
                throw new ArgumentException("VelsaraUrlProvider.GetLocalizedFaqRelativeUrl() - unsupported localization.");
            }
        }

        /// <summary>
        /// Czech and Slovak contract pages have unrelated paths, one an .aspx page and one a
        /// folder, so each locale has its own constant.
        /// </summary>
        private string GetProcessingContractRelativeUrl()
        {
            if (ApplicationLocale.IsCzech)
            {
                return CzProcessingContractRelativeUrl;
            }
            else if (ApplicationLocale.IsSlovak)
            {
                return SkProcessingContractRelativeUrl;
            }
            else
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create("Unsupported localization.",
                                                                 $"VelsaraUrlProvider.GetProcessingContractRelativeUrl()"));
                throw new ArgumentException("VelsaraUrlProvider.GetProcessingContractRelativeUrl() - unsupported localization.");
            }
        }

        /// <summary>
        /// Test and beta builds always go to the Czech test host, even for Slovak users, and only
        /// the query parameter changes by locale.
        /// </summary>
        private string GetServiceBoxUrl()
        {
            // A Slovak beta build, for example, gives CzMphTestUrl + ServiceBoxTestRelativeUrl +
            // "SiteTestSKRedirect". Production uses the locale's public site plus
            // ServiceBoxRelativeUrl, and any other version type is logged and throws.
            switch (AppInfo.Instance.ApplicationVersionType)
            {
                case ApplicationVersionTypeEnum.Test:
                case ApplicationVersionTypeEnum.Beta:
                    return CzMphTestUrl + ServiceBoxTestRelativeUrl + GetLocalizedServiceBoxTestParameter();

                case ApplicationVersionTypeEnum.Production:
                    return GetLocalizedVelsaraUrl() + ServiceBoxRelativeUrl;

                default:
                    LogProvider.ErrorLog.LogError(LoggedError.Create("Unsupported application version.",
                                                                     $"VelsaraUrlProvider.GetServiceBoxUrl()"));
                    throw new ArgumentException("VelsaraUrlProvider.GetServiceBoxUrl() - unsupported application version.");
            }
        }

        /// <summary>
        /// Called only for test and beta builds, so only those builds fail here on an unsupported
        /// locale.
        /// </summary>
        private string GetLocalizedServiceBoxTestParameter()
        {
            if (ApplicationLocale.IsCzech)
            {
                return CzTestServiceBoxParameter;
            }
            else if (ApplicationLocale.IsSlovak)
            {
                return SkTestServiceBoxParameter;
            }
            else
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create("Unsupported localization.",
                                                                 $"VelsaraUrlProvider.GetLocalizedServiceBoxTestParameter()"));
                throw new ArgumentException("VelsaraUrlProvider.GetLocalizedServiceBoxTestParameter() - unsupported localization.");
            }
        }
    }
}
