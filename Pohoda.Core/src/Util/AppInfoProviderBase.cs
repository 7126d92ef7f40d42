/*
 * Template that assembles an AppInfo from abstract getters each platform project implements. The
 * build date is derived from the assembly version, and a subclass may override that derivation.
 */
using System;
using System.Reflection;
using Pohoda.Core.Constants;

namespace Pohoda.Core.Util
{
    public abstract class AppInfoProviderBase : IAppInfoProvider
    {
        protected abstract string GetApplicationApiKey();

        protected abstract ApplicationVersionTypeEnum GetApplicationVersionType();

        public abstract ApplicationLocaleEnum GetApplicationLocale();
        protected abstract string GetApplicationName();

        protected abstract string GetPackageName();

        protected abstract string GetVersion();

        protected abstract string GetBuildNumber();

        protected abstract Assembly GetAssembly();

        protected abstract ApplicationPlatform GetApplicationPlatform();

        public AppInfo GetAppInfo()
        {
            // Each getter is called once per GetAppInfo call; DevelopmentStartYear is fixed here
            // rather than supplied by a subclass.
            return new AppInfo
            {
                ApplicationApiKey = this.GetApplicationApiKey(),
                ApplicationName = this.GetApplicationName(),
                PackageName = this.GetPackageName(),
                Version = this.GetVersion(),
                BuildNumber = this.GetBuildNumber(),
                BuildDate = this.GetBuildDate(),
                DevelopmentStartYear = 2016,
                ApplicationLocale = this.GetApplicationLocale(),
                ApplicationVersionType = this.GetApplicationVersionType(),
                Platform = this.GetApplicationPlatform()

            };
        }

        protected virtual DateTime GetBuildDate()
        {
            // Decodes the assembly version: Build counts days from the base date and Revision
            // counts two-second steps since midnight. For example, Build 100 and Revision 1800
            // give 100 days plus 3600 seconds, which is 01:00 on day 100.
            var version = this.GetAssembly().GetName().Version;
            var buildDate = new DateTime(2000, 1, 1).Add(new TimeSpan(TimeSpan.TicksPerDay * version.Build + // days since 1 January 2000
                                                                      TimeSpan.TicksPerSecond * 2 * version.Revision));
            // The computed value has Unspecified kind, and ToLocalTime treats it as UTC before
            // converting to the device's zone.
            return buildDate.ToLocalTime();
        }
    }
}
