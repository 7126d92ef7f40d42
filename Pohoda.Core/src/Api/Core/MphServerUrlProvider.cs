/*
 * Picks the server base URL and API path from the app's locale, then its version type, and, for
 * Czech production builds, its platform. Each handled combination maps to a fixed MphServerInfo
 * that is built anew on every call. A combination without a case throws a plain Exception whose
 * message names the unhandled value. No network or settings access takes place.
 */
using System;
using Pohoda.Core.Constants;
using Pohoda.Core.Util;

namespace Pohoda.Core.Api.Core
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class MphServerUrlProvider
    {
        /// <summary>
        /// Gets server url and api path from application locale, application version type and application platform
        /// </summary>
        public MphServerInfo GetServerInfo(AppInfo appInfo)
        {
            // Only the Czech and Slovak locales are handled; the G format prints the enum member
            // name, or its number for an undefined value.
            switch (appInfo.ApplicationLocale)
            {
                case ApplicationLocaleEnum.Czech:
                    return GetCzServerInfoByAppVersionType(appInfo);

                case ApplicationLocaleEnum.Slovak:
                    return GetSkServerInfoByApplicationVersionType(appInfo);

                default:
                    throw new Exception($"Server URL cannot be determined, unknown application locale: {appInfo.ApplicationLocale:G}");
            }
        }

        private MphServerInfo GetCzServerInfoByAppVersionType(AppInfo appInfo)
        {
            // Czech builds support Test, Beta and Production, and only Production depends on the
            // platform.
            switch (appInfo.ApplicationVersionType)
            {
                case ApplicationVersionTypeEnum.Test:
                    return new MphServerInfo
                    {
                        ServerUrl = "https://test.server.example",
                        ApiPath = "/api",
                    };

                case ApplicationVersionTypeEnum.Beta:
                    return new MphServerInfo
                    {
                        ServerUrl = "https://beta.server-cz.example",
                        ApiPath = "/api",
                    };

                case ApplicationVersionTypeEnum.Production:
                    return GetCzProdServerInfoByApplicationPlatform(appInfo);

                default:
                    throw new Exception(
                        $"Czech server URL cannot be determined, unknown application version type: {appInfo.ApplicationVersionType:G}");
            }
        }

        /// <summary>
        /// Android and iOS share the same server URL but use different API paths; any other
        /// platform throws.
        /// </summary>
        private MphServerInfo GetCzProdServerInfoByApplicationPlatform(AppInfo appInfo)
        {
            switch (appInfo.Platform)
            {
                case ApplicationPlatform.Android:
                    {
                        return new MphServerInfo
                        {
                            ServerUrl = "https://app.server-cz.example",
                            ApiPath = "/apin",
                        };
                    }

                case ApplicationPlatform.Ios:
                    {
                        return new MphServerInfo
                        {
                            ServerUrl = "https://app.server-cz.example",
                            ApiPath = "/apip",
                        };
                    }

                default:
                    throw new Exception(
                        $"Czech production server URL cannot be determined, unknown application platform: {appInfo.Platform:G}");
            }
        }

        private MphServerInfo GetSkServerInfoByApplicationVersionType(AppInfo appInfo)
        {
            // Slovak builds have no Beta case, so a Slovak Beta build reaches the default branch
            // and throws "Slovak server URL cannot be determined".
            switch (appInfo.ApplicationVersionType)
            {
                case ApplicationVersionTypeEnum.Test:
                    return new MphServerInfo
                    {
                        ServerUrl = "https://test.server.example:8099",
                        ApiPath = "/api",
                    };

                case ApplicationVersionTypeEnum.Production:
                    return new MphServerInfo
                    {
                        ServerUrl = "https://app.server-sk.example",
                        ApiPath = "/api"
                    };

                default:
                    throw new Exception(
                        $"Slovak server URL cannot be determined, unknown application version type: {appInfo.ApplicationVersionType:G}");
            }
        }
    }
}
