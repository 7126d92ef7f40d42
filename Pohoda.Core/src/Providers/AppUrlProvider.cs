/*
 * Builds absolute URLs for the app pages and the public web pages by joining a base URL with a
 * relative path. The base depends on the current application locale, which is either Czech or
 * Slovak. For app URLs it also depends on the version type (Test, Beta or Production) read from
 * AppInfo. GetAppUrl and GetWebUrl are the only public entry points, and they pick the relative
 * path from their enum argument. Both reread locale and version type on every call, so nothing is
 * cached between calls. An unsupported locale is logged to the error log and then thrown as an
 * ArgumentException.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Providers.Enums;
using Pohoda.Core.Util;
using System;

namespace Pohoda.Core.Providers
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class AppUrlProvider
    {
        /// <summary>
        /// Every version-type decision below reads through this property, which forwards to
        /// AppInfo.Instance on each access.
        /// </summary>
        public Core.Util.AppInfo AppInfo => Core.Util.AppInfo.Instance;

        public string GetAppUrl(AppUrlTypeEnum urlType)
        {
            string subUrl;
            // The base is resolved before the switch, so an unsupported locale throws from here
            // before urlType is even examined. For example, Slovak with Beta and Settings yields
            // SkBetaUrl followed by SettingsRelativeUrl. Bases end without a slash and relative
            // paths start with one, so plain concatenation gives exactly one separator.
            string appUrl = GetLocalizedAppUrl();

            switch (urlType)
            {
                case AppUrlTypeEnum.Login:
                    subUrl = AppUrlConstants.LoginRelativeUrl;
                    break;
                case AppUrlTypeEnum.Registration:
                    subUrl = AppUrlConstants.RegistrationRelativeUrl;
                    break;
                case AppUrlTypeEnum.Settings:
                    subUrl = AppUrlConstants.SettingsRelativeUrl;
                    break;
                case AppUrlTypeEnum.Help:
                    subUrl = AppUrlConstants.HelpRelativeUrl;
                    break;
                case AppUrlTypeEnum.News:
                    subUrl = AppUrlConstants.NewsRelativeUrl;
                    appUrl = AppInfo.ApplicationVersionType == Core.Constants.ApplicationVersionTypeEnum.Production ? GetLocalizedAppUrlForProductionVersion() : appUrl;
                    break;
                case AppUrlTypeEnum.Account:
                    subUrl = AppUrlConstants.AccountRelativeUrl;
                    break;
                default:
                    // An enum value with no case throws a plain Exception and, unlike the locale
                    // failures, writes nothing to the error log.
                    throw new Exception("Unknown app URL type.");
            }

            return appUrl + subUrl;
        }

        public string GetWebUrl(WebUrlTypeEnum urlType)
        {
            string subUrl;

            switch (urlType)
            {
                case WebUrlTypeEnum.Agreements:
                    // The relative part is resolved first. With an unsupported locale, the error
                    // is therefore logged and thrown by GetAgreementsRelativeUrl, and
                    // GetLocalizedWebUrl is never reached.
                    subUrl = GetAgreementsRelativeUrl();
                    break;
                default:
                    throw new Exception("Unknown web URL type.");
            }

            // The web base depends on the locale only and ignores the version type.
            return GetLocalizedWebUrl()  + subUrl;
        }

        /// <summary>
        /// Czech is checked before Slovak, so if both flags were true the Czech URL would win. The
        /// same order holds in every locale check below.
        /// </summary>
        private string GetLocalizedWebUrl()
        {
            if (ApplicationLocale.IsCzech)
            {
                return WebUrlConstants.CzUrl;
            }

            if (ApplicationLocale.IsSlovak)
            {
                return WebUrlConstants.SkUrl;
            }

            // The error is logged first and then thrown, so the caller still has to handle the
            // ArgumentException.
            LogProvider.ErrorLog.LogError(LoggedError.Create("Unsupported localization.", "AppUrlProvider.GetLocalizedWebUrl()"));
            throw new ArgumentException("AppUrlProvider.GetLocalizedWebUrl() - unsupported localization.");
        }

        private string GetLocalizedAppUrl()
        {
            if (ApplicationLocale.IsCzech)
            {
                return GetCzAppUrl();
            }

            if (ApplicationLocale.IsSlovak)
            {
                return GetSkAppUrl();
            }

            LogProvider.ErrorLog.LogError(LoggedError.Create("Unsupported localization.", "AppUrlProvider.GetLocalizedAppUrl()"));
            throw new ArgumentException("AppUrlProvider.GetLocalizedAppUrl() - unsupported localization.");
        }

        /// <summary>
        /// Maps the version type to the Czech base. Any value outside the three cases falls through
        /// to the production URL.
        /// </summary>
        private string GetCzAppUrl()
        {
            switch (AppInfo.ApplicationVersionType)
            {
                case ApplicationVersionTypeEnum.Test:
                    return AppUrlConstants.CzTestUrl;
                case ApplicationVersionTypeEnum.Beta:
                    return AppUrlConstants.CzBetaUrl;
                case ApplicationVersionTypeEnum.Production:
                    return AppUrlConstants.CzProductionUrl;
            }

            return AppUrlConstants.CzProductionUrl;
        }

        /// <summary>
        /// Slovak counterpart of GetCzAppUrl with the same fallback to production for unmatched
        /// version types.
        /// </summary>
        private string GetSkAppUrl()
        {
            switch (AppInfo.ApplicationVersionType)
            {
                case ApplicationVersionTypeEnum.Test:
                    return AppUrlConstants.SkTestUrl;
                case ApplicationVersionTypeEnum.Beta:
                    return AppUrlConstants.SkBetaUrl;
                case ApplicationVersionTypeEnum.Production:
                    return AppUrlConstants.SkProductionUrl;
            }

            return AppUrlConstants.SkProductionUrl;
        }

        private string GetAgreementsRelativeUrl()
        {
            if (ApplicationLocale.IsCzech)
            {
                // Only Beta gets the beta agreements page. Test, Production and any other value
                // all get the production page.
                switch (AppInfo.ApplicationVersionType)
                {
                    case ApplicationVersionTypeEnum.Test:
                        return WebUrlConstants.CzProductionAgreementsRelativeUrl;
                    case ApplicationVersionTypeEnum.Beta:
                        return WebUrlConstants.CzBetaAgreementsRelativeUrl;
                    case ApplicationVersionTypeEnum.Production:
                        return WebUrlConstants.CzProductionAgreementsRelativeUrl;
                }

                return WebUrlConstants.CzProductionAgreementsRelativeUrl;
            }

            if (ApplicationLocale.IsSlovak)
            {
                // Slovak always gets the production agreements path, whatever the version type.
                return WebUrlConstants.SkProductionAgreementsRelativeUrl;
            }

            LogProvider.ErrorLog.LogError(LoggedError.Create("Unsupported localization.", "AppUrlProvider.GetAgreementsRelativeUrl()"));
            throw new ArgumentException("AppUrlProvider.GetAgreementsRelativeUrl() - unsupported localization.");
        }

        /// <summary>
        /// Chooses the production base by locale alone, ignoring the current version type.
        /// </summary>
        private string GetLocalizedAppUrlForProductionVersion()
        {
            if (ApplicationLocale.IsCzech)
            {
                return AppUrlConstants.CzProductionUrl;
            }

            if (ApplicationLocale.IsSlovak)
            {
                return AppUrlConstants.SkProductionUrl;
            }

            LogProvider.ErrorLog.LogError(LoggedError.Create("Unsupported localization.", "AppUrlProvider.GetLocalizedAppUrlForProductionVersion()"));
            throw new ArgumentException("AppUrlProvider.GetLocalizedAppUrlForProductionVersion() - unsupported localization.");
        }

        /// <summary>
        /// These are compile-time constants visible only inside this class. Each relative path
        /// begins with a slash so it can be appended directly to a base.
        /// </summary>
        private static class AppUrlConstants
        {
            public const string CzProductionUrl = @"https://app.ledger-cz.example";
            public const string CzBetaUrl = @"https://beta.ledger-cz.example";
            public const string CzTestUrl = @"https://test.vendor.example";

            public const string SkProductionUrl = @"https://app.ledger-sk.example";
            public const string SkBetaUrl = @"https://beta.ledger-sk.example";
            public const string SkTestUrl = @"https://test.vendor.example:8099";

            public const string LoginRelativeUrl = @"/ucet/prihlasit/";
            public const string RegistrationRelativeUrl = @"/ucet/registrace/";
            public const string SettingsRelativeUrl = @"/nastaveni/";
            public const string HelpRelativeUrl = @"/napoveda/";
            public const string NewsRelativeUrl = @"/novinky/";
            public const string AccountRelativeUrl = @"/Ucet/";
        }

        private static class WebUrlConstants
        {
            public const string CzUrl = @"https://www.ledger-cz.example";
            public const string SkUrl = @"https://www.ledger-sk.example";

            public const string CzProductionAgreementsRelativeUrl = @"/podminky/";
            public const string CzBetaAgreementsRelativeUrl = @"/podminky/beta.aspx";

            public const string SkProductionAgreementsRelativeUrl = @"/podmienky/";
        }
    }
}
