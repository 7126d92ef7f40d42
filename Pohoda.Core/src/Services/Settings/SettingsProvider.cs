/*
 * Static entry point that forwards every call to one GeneralSettingsProvider, resolved from the
 * MvvmCross IoC container on first use.
 */
using System;
using MvvmCross;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.Settings
{
    public static class SettingsProvider
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default thread-safe mode resolves only once, even under concurrent
        /// first access. The IoC container must be ready before any member here is touched, and the
        /// resolved instance is then kept for the process lifetime.
        /// </summary>
        private static readonly Lazy<GeneralSettingsProvider> Lazy = new Lazy<GeneralSettingsProvider>(() => Mvx.IoCProvider!.Resolve<GeneralSettingsProvider>());
        private static GeneralSettingsProvider Instance => Lazy.Value;

        public static IGlobalSettingsService GlobalSettings => Instance.GlobalSettings;

        /// <summary>
        /// Can block the caller and may redirect to login, because the underlying getter
        /// initializes user settings on demand.
        /// </summary>
        public static IUserSettingsService UserSettings => Instance.CurrentUserSettings;
        public static ICompanySettingsService CompanySettings => Instance.CurrentCompanySettings;
        public static bool IsCompanySettingsInitialized => Instance.IsCurrentCompanySettingsInitialized;

        public static void InitializeUserSettings(Guid userId) => Instance.InitializeUserSettings(userId);
        public static IUserSettingsService GetUserSettingsFor(Guid userId) => Instance.GetUserSettingsFor(userId);
        public static void InitializeCompanySettings(Guid userId, Guid companyId) => Instance.InitializeCompanySettings(userId, companyId);
        public static ICompanySettingsService GetCompanySettingsFor(Guid userId, Guid companyId) => Instance.GetCompanySettingsFor(userId, companyId);
    }
}
