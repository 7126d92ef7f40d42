/*
 * Keeps the app-wide company session and the steps around it. Reading Session while none is in
 * memory blocks the caller while the active company is rebuilt from stored settings; if that
 * fails, an error is logged, an alert is shown on the main thread, and the user is sent to the
 * login screen. Assigning a session clears cached user-company rights and moves the
 * PropertyChanged subscription to the new object, so its property changes are published as
 * SessionChanged messages. The static logout helpers sign out on the server, dispose the session
 * and its database and API client, and close all screens before showing login.
 */
using System;
using System.ComponentModel;
using MvvmCross.Exceptions;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using System.Threading.Tasks;
using MvvmCross;
using Nito.AsyncEx;
using MvvmCross.Navigation;
using MvvmCross.Base;
using Plugin.Connectivity;
using Plugin.Settings.Abstractions;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Pohoda.Core.DataModels;
using Pohoda.Core.Api.Core.Clients;
using Pohoda.Core.Api.UserAccount;
using Pohoda.Core.Providers;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using System.Diagnostics.CodeAnalysis;

namespace Pohoda.Core
{
    public class App : MvxApplication
    {
        #region Public Properties

        public static DateTime BuildDateTime { get; set; }
        public static string BuildNumber { get; set; }

        #endregion

        #region Private Fields

        /// <summary>
        /// Filled on the first read of Messenger and reused after that.
        /// </summary>
        private static IMvxMessenger messenger;

        /// <summary>
        /// Backing field; TryGetSession reads it directly and never starts a rebuild.
        /// </summary>
        private static CurrentSession session;

        #endregion

        #region Private Properties

        /// <summary>
        /// Lazily resolved messenger to prevent resolving too early (before registered).
        /// </summary>
        private static IMvxMessenger Messenger => messenger ?? (messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>());

        #endregion

        #region Public Properties

        public static CurrentSession Session
        {
            get
            {
                // AsyncContext.Run blocks until the rebuild task completes, so the getter stays
                // synchronous; it can still return null when the rebuild fails.
                if (session == null)
                {
                    AsyncContext.Run(TryInitializeCurrentCompanySession);
                }

                return session;
            }

            // Lets logout assign null without nullable warnings.
            [param: AllowNull]
            private set
            {
                if (session != null)
                {
                    // Unsubscribing first stops a replaced session from publishing further
                    // SessionChanged messages.
                    session.PropertyChanged -= SessionPropertyChanged;
                }

                // Runs on every assignment, including null or the same session, so rights are
                // always reloaded for the session that follows.
                Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().ClearRights();
                session = value;
                if (session != null)
                {
                    session.PropertyChanged += SessionPropertyChanged;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Treats the session as missing when the service reports false or when the field is still
        /// null afterwards.
        /// </summary>
        private static async Task TryInitializeCurrentCompanySession()
        {
            // try to initialize current session for case that no session persisted in memory but data about previously active company are stored in settings
            if (!await Mvx.IoCProvider.Resolve<ActiveCompanyManagementService>().ReconstructCurrentCompanyMemorySession().ConfigureAwait(false) || session == null)
            {
                HandleSessionNotInitialized();
            }
        }

        /// <summary>
        /// Not awaited by its caller, so the Session getter returns, usually with null, before the
        /// alert and redirect run.
        /// </summary>
        private static async void HandleSessionNotInitialized()
        {
            LogProvider.ErrorLog.LogError(LoggedError.Create("Current company session could not be initialized.",
                "App.TryInitializeCurrentCompanySession"));

            // possible alert, could create weird behaviour
            await Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>()
                    .ExecuteOnMainThreadAsync(async () =>
                    {
                        await Mvx.IoCProvider.Resolve<IUserInteractionService>()
                            .ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.ErrorWithRedirectToLoginPage);
                        // Runs only after the alert is dismissed, because the dialog is awaited
                        // first.
                        await RedirectToLoginPage();
                    });
        }

        /// <summary>
        /// Replaces a null sender with a fresh object so the message always has a sender.
        /// </summary>
        private static void SessionPropertyChanged(object sender, PropertyChangedEventArgs e) => Messenger.Publish(new SessionChanged(sender ?? new object(), e.PropertyName));

        public static CurrentSession TryGetSession() => session;

        /// <summary>
        /// Goes through the Session setter, so rights are cleared and the subscription moves to
        /// newSession.
        /// </summary>
        public static void UpdateSession(CurrentSession newSession) => Session = newSession;

        public override void Initialize()
        {
            // The outside services' addresses: an environment setting, when given, points the
            // business register (ARES_URL) or the support service (SERVICEBOX_URL) at another machine.
            Ares.PCL.AresService.BasicDataUrl = Environment.GetEnvironmentVariable("ARES_URL") ?? Ares.PCL.AresService.BasicDataUrl;
            // The value is assigned as read, with no fallback, so an unset variable gives null.
            VelsaraUrlProvider.ServiceBoxUrl = Environment.GetEnvironmentVariable("SERVICEBOX_URL");
            this.RegisterCustomAppStart<MphAppStart>();
        }

        public static async Task RedirectToLoginPage(bool preserveUserInfoInSettings = false)
        {
            // All open screens are closed before login is shown, so none remains underneath it.
            await RootViewModel.CloseAll();

            var initParameters = new LoginViewModelInitParameters
            {
                IsLoggingOut = true,
                IsUserInfoPreservedInSettings = preserveUserInfoInSettings
            };
            // The same parameter object is stored in NavigationStaticCache as well as passed to
            // Navigate.
            NavigationStaticCache.CachedObject = initParameters;

            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<LoginViewModel, LoginViewModelInitParameters>(initParameters);
        }

        public static async Task LogoutOnApiAsync()
        {
            // When offline, nothing is sent and the task completes at once.
            if (CrossConnectivity.Current.IsConnected)
            {
                await Mvx.IoCProvider.Resolve<UserAccountApiClient>().LogoutAsync();
            }
        }

        /// <summary>
        /// Dispose session and it's child objects and all instances resolved in memory especially Cloud Api Clients tied to MphSessionId cookie
        /// This method is useful to call after successfull logout.
        /// We need to clear all company related data.
        /// </summary>
        public static void ClearCompanySessionAndServicesAfterLogout()
        {
            // Reads through the Session getter, so with no session in memory a rebuild is
            // attempted first; then null is assigned, which unsubscribes the old session and
            // clears rights.
            Session?.DisposeIfDisposable();
            Session = null;
            Mvx.IoCProvider.Resolve<IDatabaseProvider>().Clear();
            CommonApiClientProvider.DisposeCommonApiClient();
        }

        #endregion
    }
}
