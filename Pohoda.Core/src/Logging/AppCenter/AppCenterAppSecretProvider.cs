/*
 * Chooses the App Center app secret for a build from its locale, platform and release channel. A
 * static table keyed by three-part tuples holds one string per supported combination. GeAppSecret
 * builds the running app's key and looks it up, returning null when the table has no entry for it.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.Constants;
using Pohoda.Core.Util;

namespace Pohoda.Core.Logging.AppCenter
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class AppCenterAppSecretProvider
    {
        /// <summary>
        /// Each secret constant is used by exactly one key in AppSecretMap, so changing a value
        /// affects only that locale, platform and channel.
        /// </summary>
        private const string CzAndroidTestAppSecret       = "<CZ_ANDROID_TEST_APP_SECRET>";
        private const string CzAndroidBetaAppSecret       = "<CZ_ANDROID_BETA_APP_SECRET>";
        private const string CzAndroidProductionAppSecret = "<CZ_ANDROID_PRODUCTION_APP_SECRET>";
        private const string CzIosProductionAppSecret     = "<CZ_IOS_PRODUCTION_APP_SECRET>";
        private const string CzIosBetaAppSecret           = "<CZ_IOS_BETA_APP_SECRET>";
        private const string CzIosTestAppSecret           = "<CZ_IOS_TEST_APP_SECRET>";
        private const string SkAndroidTestAppSecret       = "<SK_ANDROID_TEST_APP_SECRET>";
        private const string SkAndroidProductionAppSecret = "<SK_ANDROID_PRODUCTION_APP_SECRET>";
        private const string SkIosProductionAppSecret     = "<SK_IOS_PRODUCTION_APP_SECRET>";
        private const string SkIosTestAppSecret           = "<SK_IOS_TEST_APP_SECRET>";

        /// <summary>
        /// Ten entries: Czech covers Test, Beta and Production on both Android and iOS, while
        /// Slovak has only Test and Production, so a Slovak Beta build finds no secret. Being
        /// static, the table is built once and shared by all instances.
        /// </summary>
        private static readonly Dictionary<Tuple<ApplicationLocaleEnum, ApplicationPlatform, ApplicationVersionTypeEnum>, string> AppSecretMap =
            new Dictionary<Tuple<ApplicationLocaleEnum, ApplicationPlatform, ApplicationVersionTypeEnum>, string>
            {
                {
                    Tuple.Create(ApplicationLocaleEnum.Czech, ApplicationPlatform.Android, ApplicationVersionTypeEnum.Test),
                    CzAndroidTestAppSecret
                },
                {
                    Tuple.Create(ApplicationLocaleEnum.Czech, ApplicationPlatform.Android, ApplicationVersionTypeEnum.Beta),
                    CzAndroidBetaAppSecret
                },
                {
                    Tuple.Create(ApplicationLocaleEnum.Czech, ApplicationPlatform.Android, ApplicationVersionTypeEnum.Production),
                    CzAndroidProductionAppSecret
                },
                {
                    Tuple.Create(ApplicationLocaleEnum.Czech, ApplicationPlatform.Ios, ApplicationVersionTypeEnum.Test),
                    CzIosTestAppSecret
                },
                {
                    Tuple.Create(ApplicationLocaleEnum.Czech, ApplicationPlatform.Ios, ApplicationVersionTypeEnum.Beta),
                    CzIosBetaAppSecret
                },
                {
                    Tuple.Create(ApplicationLocaleEnum.Czech, ApplicationPlatform.Ios, ApplicationVersionTypeEnum.Production),
                    CzIosProductionAppSecret
                },
                {
                    Tuple.Create(ApplicationLocaleEnum.Slovak, ApplicationPlatform.Android, ApplicationVersionTypeEnum.Test),
                    SkAndroidTestAppSecret
                },
                {
                    Tuple.Create(ApplicationLocaleEnum.Slovak, ApplicationPlatform.Android, ApplicationVersionTypeEnum.Production),
                    SkAndroidProductionAppSecret
                },
                {
                    Tuple.Create(ApplicationLocaleEnum.Slovak, ApplicationPlatform.Ios, ApplicationVersionTypeEnum.Test),
                    SkIosTestAppSecret
                },
                {
                    Tuple.Create(ApplicationLocaleEnum.Slovak, ApplicationPlatform.Ios, ApplicationVersionTypeEnum.Production),
                    SkIosProductionAppSecret
                }
            };

        /// <summary>
        /// Reads ApplicationLocale, Platform and ApplicationVersionType from appInfo, in the same
        /// order as the key tuples in the table.
        /// </summary>
        public string GeAppSecret(AppInfo appInfo)
        {
            // Tuple compares its items by value, so a newly created key matches the stored key
            // with the same three enum values.
            var       appInfoKey = Tuple.Create(appInfo.ApplicationLocale, appInfo.Platform, appInfo.ApplicationVersionType);
            if (AppSecretMap.TryGetValue(appInfoKey, out var appSecret))
            {
                return appSecret;
            }

            // Unmapped combinations give null rather than an exception, so callers must handle a
            // missing secret.
            return null;
        }
    }
}
