using System;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Nito.AsyncEx;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Rights;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.RecordCountLimit;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Util;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.UserCompanyRightsCheck
{
    /// <summary>
    /// Registered as a singleton, so one cached rights object serves the whole app until the
    /// session's user info changes.
    /// </summary>
    [IocRegisterIncludingInterfacesAsSingleton]
    public class UserCompanyRightsCheckService : IUserCompanyRightsCheckService
    {
        #region Private fields

        private readonly MvxSubscriptionToken onSessionChangedSubscriptionToken;

        private RecordCountLimitCheckService recordCountLimitCheckService;
        private IUserInteractionService userInteractionService;

        private UserCompanyRights rights;

        #endregion

        #region Public props

        /// <summary>Gets record count limit check utilities that is coupled with this wrapper.</summary>
        private RecordCountLimitCheckService RecordCountLimitCheckService => recordCountLimitCheckService ?? (recordCountLimitCheckService = Mvx.IoCProvider.Resolve<RecordCountLimitCheckService>());

        /// <summary>Gets an user interaction service.</summary>
        private IUserInteractionService UserInteractionService => userInteractionService ?? (userInteractionService = Mvx.IoCProvider.Resolve<IUserInteractionService>());

        /// <summary>
        /// Lazy: cached rights win, then the session's rights; only when both are missing does it
        /// load them by blocking on the async initializer.
        /// </summary>
        private UserCompanyRights Rights
        {
            get
            {
                if (rights == null)
                {
                    var userCompanyRights = App.Session.UserInfo?.UserCompanyRights;

                    // AsyncContext.Run blocks the calling thread until loading ends; if loading
                    // fails and redirects to login, rights stays null and the callers below will
                    // throw.
                    if (userCompanyRights == null)
                        AsyncContext.Run(TryInitializeUserRights);
                    else
                        rights = userCompanyRights;
                }

                return rights;
            }
        }

        /// <summary>
        /// Every permission below comes from this single read-only flag; there are no per-action
        /// rights yet.
        /// </summary>
        private bool IsUserReadOnly => Rights.IsReadOnly;

        private bool CanEdit => !IsUserReadOnly;

        private bool CanAdd => !IsUserReadOnly;

        private bool CanDelete => !IsUserReadOnly;

        private bool CanPrint => !IsUserReadOnly;

        private bool CanAddStandalonePayment => !IsUserReadOnly;

        private bool CanDoDiagnosticActions => !IsUserReadOnly;

        #endregion

        public UserCompanyRightsCheckService()
        {
            // The token is kept in a field because the messenger holds only a weak reference, and
            // without it the subscription would be collected.
            onSessionChangedSubscriptionToken = Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<SessionChanged>(OnSessionChanged);
        }

        #region On Session Changed

        private void OnSessionChanged(SessionChanged sessionChanged)
        {
            // Only a user-info change clears the cache; other session properties keep the current
            // rights.
            if (sessionChanged.Property == nameof(CurrentSession.UserInfo))
                ClearRights();
        }

        #endregion

        private async Task TryInitializeUserRights()
        {
            var userGuid = await SettingsProvider.GlobalSettings.GetCurrentUserGuid();
            var userId = userGuid;
            var companyId = SettingsProvider.UserSettings.GetCurrentCompanyInfo()?.Guid;

            // Without both a user and a company, rights cannot be loaded, so the user is told and
            // sent back to the login page.
            if (userId.IsNullOrEmpty() || companyId.IsNullOrEmpty())
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create("User rights could not be initialized.", "App.TryInitializeUserRights"));

                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.ErrorWithRedirectToLoginPage);
                await App.RedirectToLoginPage(false);
                return;
            }

            var userInfoService = Mvx.IoCProvider.Resolve<UserInfoService>();
            var userInfo = await userInfoService.GetUserInfoWithRightsAsync(userId.Value, companyId.Value);

            // A user with no stored rights gets default rights, so the Rights getter never loops
            // back into loading.
            userInfo.UserCompanyRights ??= userInfoService.CreateDefaultUserCompanyRights(userId.Value, companyId.Value);

            rights = userInfo.UserCompanyRights;
            // Writing to the session keeps the session and this cache in step for later reads.
            App.Session.SetUserInfo(userInfo);
        }

        public void ClearRights()
        {
            rights = null;
        }

        /// <summary>Checks whether an application user is authorized to create entity, otherwise shows an alert dialog.</summary>
        /// <returns>Whether an application user is authorized to create entity.</returns>
        public async Task<bool> CanAddNewEntity<TEntity>(int countOfRecordsBeingCreated = 1)
        {
            // The record limit is checked only after the rights check passes, so the user never
            // sees two dialogs in a row.
            var hasUserEnoughRights = await CheckIfUserHasEnoughRightsAndShowDialogIfNeeded(CanAdd, SharedStrings.InsufficientRightsToCreateEntity);

            return hasUserEnoughRights
                ? hasUserEnoughRights && await RecordCountLimitCheckService.CheckIfCanAddAnotherRecordAndShowMessage<TEntity>(countOfRecordsBeingCreated)
                : hasUserEnoughRights;
        }

        /// <summary>Checks whether an application user is authorized to edit given entity, otherwise shows an alert dialog.</summary>
        /// <returns>Whether an application user is authorized to edit given entity.</returns>
        public async Task<bool> CanEditEntity()
        {
            return await CheckIfUserHasEnoughRightsAndShowDialogIfNeeded(CanEdit, SharedStrings.InsufficientRightsToAccessEntity);
        }

        /// <summary>Checks whether an application user is authorized to delete given entity, otherwise shows an alert dialog.</summary>
        /// <returns>Whether an application user is authorized to delete given entity.</returns>
        public async Task<bool> CanDeleteEntity()
        {
            return await CheckIfUserHasEnoughRightsAndShowDialogIfNeeded(CanDelete, SharedStrings.InsufficientRightsToDeleteEntity);
        }

        /// <summary>Checks whether an application user is authorized to execute print operation, otherwise shows an alert dialog.</summary>
        /// <returns>Whether an application user is authorized to execute print operation.</returns>
        public async Task<bool> CanExecutePrint()
        {
            return await CheckIfUserHasEnoughRightsAndShowDialogIfNeeded(CanPrint, SharedStrings.InsufficientRightsToExecutePrint);
        }

        public async Task<bool> CanExecuteAddStandalonePayment()
        {
            return await CheckIfUserHasEnoughRightsAndShowDialogIfNeeded(CanAddStandalonePayment, SharedStrings.InsufficientRightsToExecuteAddStandalonePayment);
        }

        /// <summary>
        /// No dialog here; callers get a plain bool and decide how to react.
        /// </summary>
        public bool CanSendDatabaseOrExecuteOverallSync()
        {
            return CanDoDiagnosticActions;
        }

        /// <summary>
        /// The action runs only if the check returns true; a failed check has already shown its own
        /// dialog.
        /// </summary>
        public async Task DoWithRightsCheck(Func<Task> action, Func<Task<bool>> rightsCheckFunc)
        {
            var rightsCheckPassed = await rightsCheckFunc.Invoke();
            if (!rightsCheckPassed)
                return;

            await action.Invoke();
        }

        public async Task DoWithRightsCheck(Action action, Func<Task<bool>> rightsCheckFunc)
        {
            var rightsCheckPassed = await rightsCheckFunc.Invoke();
            if (!rightsCheckPassed)
                return;

            action.Invoke();
        }

        #region Non-public methods

        /// <summary>Checks whether a user is authorized to access treyType data based on permissions.</summary>
        /// <param name="canExecuteAction">An application permission for a type.</param>
        /// <param name="message">Message that should be used in a dialog when a user hasn't enough rights to accomplish it's operation.</param>
        /// <returns>Whether a current user is authorized to access treyType data based on permissions.</returns>
        private async Task<bool> CheckIfUserHasEnoughRightsAndShowDialogIfNeeded(bool canExecuteAction, string message)
        {
            if (canExecuteAction)
                return true;

            await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Warning, message);

            return false;
        }

        #endregion
    }
}
