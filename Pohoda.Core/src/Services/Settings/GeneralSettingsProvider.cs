/*
 * Holds the current global, user and company settings services and creates each one lazily on
 * first access through the MvvmCross IoC container. Global settings need no arguments. User
 * settings need the current user's Guid, which the getter pulls synchronously from global
 * settings. Company settings need that user Guid plus the current company Guid read from user
 * settings, so the chain runs global, then user, then company. The explicit Initialize methods
 * replace the held instances, the GetXFor methods hand out separately initialized services for
 * other users or companies, and Clear drops all three so the next access rebuilds them.
 */
using System;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.ViewModels;
using Nito.AsyncEx;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.Settings
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class GeneralSettingsProvider
    {
        /// <summary>
        /// Null until the first GlobalSettings read or after Clear; the getter fills it and runs
        /// Initialize on it.
        /// </summary>
        private IGlobalSettingsService globalSettings;

        private IUserSettingsService userSettingsService;
        private ICompanySettingsService companySettingsService;

        public IGlobalSettingsService GlobalSettings
        {
            get
            {
                // Initialize is called only when the instance is first resolved here, so repeated
                // reads do not reset its cache.
                if (globalSettings == null)
                {
                    globalSettings = Mvx.IoCProvider!.Resolve<IGlobalSettingsService>();
                    globalSettings.Initialize();
                }

                return globalSettings;
            }
        }

        public IUserSettingsService CurrentUserSettings
        {
            get
            {
                if (userSettingsService == null)
                {
                    // AsyncContext.Run blocks the calling thread until the async lookup finishes,
                    // so this synchronous getter can return the service. If no user Guid is
                    // stored, the field stays null and the getter returns null after the user has
                    // been sent to the login page.
                    AsyncContext.Run(InitializeCurrentUserSettingsWithUserGuidFromGlobalSettings);
                    LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("CurrentUserSettingsNotInitialized_AutomaticallyInitialized"));
                }

                return userSettingsService;
            }
        }

        private async Task InitializeCurrentUserSettingsWithUserGuidFromGlobalSettings()
        {
            var globalSettingsUserGuid = await GlobalSettings.GetCurrentUserGuid();
            // Null when global settings hold no current user info.
            if (globalSettingsUserGuid != null)
            {
                InitializeUserSettings(globalSettingsUserGuid.Value);
            }
            else
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create("Current user settings could not be initialized.", $"{nameof(App)}.{nameof(InitializeCurrentUserSettingsWithUserGuidFromGlobalSettings)}"));
                // The alert is awaited before the redirect, so the error is shown before the user
                // leaves the current page.
                await Mvx.IoCProvider!.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.ErrorWithRedirectToLoginPage);
                await App.RedirectToLoginPage(false);
            }
        }

        public void InitializeUserSettings(Guid userId)
        {
            // Replaces any previous user settings instance; the company settings held here are not
            // touched and may still belong to an earlier user.
            userSettingsService = Mvx.IoCProvider!.Resolve<IUserSettingsService>();
            userSettingsService.Initialize(userId);
        }

        public IUserSettingsService GetUserSettingsFor(Guid userId)
        {
            // Reuses the current instance only when it is already set up for the same user.
            // Otherwise it resolves and initializes a separate instance that is not stored, so
            // CurrentUserSettings is unchanged.
            if (userSettingsService != null && userSettingsService.IsInitializedFor(userId))
            {
                return userSettingsService;
            }
            
            var tempUserSettingsService = Mvx.IoCProvider!.Resolve<IUserSettingsService>();
            tempUserSettingsService.Initialize(userId);

            return tempUserSettingsService;
        }

        public ICompanySettingsService CurrentCompanySettings
        {
            get
            {
                if (companySettingsService == null)
                {
                    var newCompanySettingsService = Mvx.IoCProvider!.Resolve<ICompanySettingsService>();
                    // Reads CurrentUserSettings, so asking for company settings can trigger the
                    // user settings auto-initialization above; the company Guid comes from that
                    // user's current company info.
                    newCompanySettingsService.Initialize(CurrentUserSettings.UserId, CurrentUserSettings.GetCurrentCompanyInfo().Guid);
                    // Assigned only after Initialize returns, so an exception leaves the field
                    // null and the next access tries again.
                    companySettingsService = newCompanySettingsService;
                    
                    LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("CurrentCompanySettingsNotInitialized_AutomaticallyInitialized"));
                }

                return companySettingsService;
            }
        }

        /// <summary>
        /// Lets callers check the state without triggering the auto-initialization in
        /// CurrentCompanySettings.
        /// </summary>
        public bool IsCurrentCompanySettingsInitialized => companySettingsService != null;
        
        public void InitializeCompanySettings(Guid userId, Guid companyId)
        {
            companySettingsService = Mvx.IoCProvider!.Resolve<ICompanySettingsService>();
            companySettingsService.Initialize(userId, companyId);
        }
        
        public ICompanySettingsService GetCompanySettingsFor(Guid userId, Guid companyId)
        {
            // Same reuse rule as GetUserSettingsFor, matched on both user and company.
            if (companySettingsService != null && companySettingsService.IsInitializedFor(userId, companyId))
            {
                return companySettingsService;
            }
            
            var tempCompanySettingsService = Mvx.IoCProvider!.Resolve<ICompanySettingsService>();
            tempCompanySettingsService.Initialize(userId, companyId);

            return tempCompanySettingsService;
        }

        /// <summary>
        /// The next read of each property resolves and initializes a new instance; for user
        /// settings that again depends on the Guid stored in global settings.
        /// </summary>
        public void Clear()
        {
            globalSettings = null;
            companySettingsService = null;
            userSettingsService = null;
        }
    }
}
