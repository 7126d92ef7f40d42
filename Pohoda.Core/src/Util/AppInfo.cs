/*
 * Holds application metadata as a process-wide instance. The instance is built once, on first
 * access, by the IAppInfoProvider resolved from MvvmCross. That provider must be registered before
 * anything touches AppInfo.Instance.
 */
using System;
using MvvmCross;
using Velsara.Common.Util;
using Pohoda.Core.Constants;

namespace Pohoda.Core.Util
{
    public class AppInfo
    {
        private static AppInfo instance;

        private AppVersionNumber fullVersionNumber;

        public static AppInfo Instance
        {
            get
            {
                // The first access resolves the provider and caches its result; later calls return
                // the same object.
                if (instance == null)
                {
                    instance = Mvx.IoCProvider.Resolve<IAppInfoProvider>().GetAppInfo();
                }

                return instance;
            }
        }

        public string ApplicationApiKey { get; set; }

        public string ApplicationName { get; set; }

        public string PackageName { get; set; }

        public string Version { get; set; }

        public string BuildNumber { get; set; }

        public AppVersionNumber FullVersionNumber
        {
            get
            {
                // Parsed from Version and BuildNumber on first read and cached, so later changes
                // to either setter do not refresh it.
                if (this.fullVersionNumber == null)
                {
                    this.fullVersionNumber =
                        AppVersionNumber.Parse(this.Version, this.BuildNumber);
                }
                return this.fullVersionNumber;
            }
        }

        public DateTime BuildDate { get; set; }

        public int DevelopmentStartYear { get; set; }

        public ApplicationLocaleEnum ApplicationLocale { get; set; }

        public ApplicationVersionTypeEnum ApplicationVersionType { get; set; }

        public ApplicationPlatform Platform { get; set; }

    }
}
