/*
 * Reacts to login, logout and token-refresh outcomes from the LorbeVik connector by updating the
 * current user's stored auth info and steering the UI. Every failure is logged first. Login-side
 * failures go through RedirectToLoginPage. All three logout outcomes clear the stored LorbeVik id
 * and only queue a toast. Both paths use GetTopAfterViewAppearedRegistrarAndShowMessageIfNeeded,
 * which waits up to three seconds for a top view model and, when allowed, queues the message as a
 * toast to run after that view appears.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.OidcClient;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services;
using Pohoda.Core.Services.CurrentTopViewModelResolver;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Services.Settings.Models;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Velsara.Mobile.LorbeVik.Integration;
using Velsara.Mobile.LorbeVik.Integration.Events;

namespace Pohoda.Core.LorbeVik
{
    /// <summary>
    /// Holds only the three injected services, so overlapping events share no mutable state inside
    /// this class.
    /// </summary>
    [IocRegisterIncludingInterfacesAsSingleton]
    internal sealed class LorbeVikConnectorEvents : ILorbeVikConnectorEvents
    {
        private readonly ICurrentTopViewModelResolver currentTopViewModelResolver;

        private readonly IUserInteractionService userInteractionService;

        /// <summary>
        /// Checked before any toast is queued; when it reports suppression the message is dropped,
        /// but clearing and redirecting still happen.
        /// </summary>
        private readonly UserInteractionSuppressor userInteractionSuppressor;

        public LorbeVikConnectorEvents(
            ICurrentTopViewModelResolver currentTopViewModelResolver,
            IUserInteractionService userInteractionService,
            UserInteractionSuppressor userInteractionSuppressor)
        {
            this.currentTopViewModelResolver = currentTopViewModelResolver;
            this.userInteractionService = userInteractionService;
            this.userInteractionSuppressor = userInteractionSuppressor;
        }

        /// <summary>
        /// Logs the exception, then either keeps the user on a visible LoginViewModel or redirects
        /// to the login page; the error message is queued as a toast in both cases unless
        /// suppressed or blank.
        /// </summary>
        public async ValueTask OnGlobalLoginError(LorbeVikGlobalLoginErrorContext context, CancellationToken cancellationToken)
        {
            LogProvider.ErrorLog.LogError(LoggedError.Create(context.Exception));

            await RedirectToLoginPage(context.ErrorMessage, cancellationToken);
        }

        /// <summary>
        /// Stores Tokens.Id as LorbeVikId and nulls the cookie, login and password, so after this
        /// success only the LorbeVik id remains among these credentials.
        /// </summary>
        public async ValueTask OnLoginSuccess(LorbeVikLoginResultContext context, CancellationToken cancellationToken)
        {
            await SettingsProvider.GlobalSettings.UpdateCurrentUserInfo(userInfo =>
            {
                userInfo.AuthInfo.LorbeVikId = context.Tokens.Id;
                userInfo.AuthInfo.AuthCookie = null;
                userInfo.AuthInfo.Login = null;
                userInfo.AuthInfo.Password = null;
            });
        }

        public async ValueTask OnLoginFailed(LorbeVikLoginErrorContext context, CancellationToken cancellationToken)
        {
            LogProvider.ErrorLog.LogError(LoggedError.Create(context.Result.Error, "LorbeVikConnectorEvents.OnLoginFailed"));

            await RedirectToLoginPage(context.ErrorMessage, cancellationToken);
        }

        /// <summary>
        /// Returning default completes synchronously without creating a task.
        /// </summary>
        public ValueTask OnRefreshTokenSuccess(LorbeVikRefreshTokenContext context, CancellationToken cancellationToken)
        {
            // nothing to do
            return default;
        }

        public async ValueTask OnRefreshTokenFailed(LorbeVikRefreshErrorContext context, CancellationToken cancellationToken)
        {
            LogProvider.ErrorLog.LogError(LoggedError.Create(context.Result.Error, "LorbeVikConnectorEvents.OnRefreshTokenFailed"));

            await RedirectToLoginPage(context.ErrorMessage, cancellationToken);
        }

        public async ValueTask OnGlobalLogoutError(LorbeVikGlobalLogoutErrorContext context, CancellationToken cancellationToken)
        {
            LogProvider.ErrorLog.LogError(LoggedError.Create(context.Exception));

            await ClearUserInfo();

            await GetTopAfterViewAppearedRegistrarAndShowMessageIfNeeded(context.ErrorMessage, cancellationToken);
        }

        public async ValueTask OnLogoutSuccess(LorbeVikLogoutResultContext context, CancellationToken cancellationToken)
        {
            await ClearUserInfo();

            await GetTopAfterViewAppearedRegistrarAndShowMessageIfNeeded(context.Message, cancellationToken);
        }

        public async ValueTask OnLogoutFailed(LorbeVikLogoutErrorContext context, CancellationToken cancellationToken)
        {
            LogProvider.ErrorLog.LogError(LoggedError.Create(context.Result.Error, "LorbeVikConnectorEvents.OnLogoutFailed"));

            // Some errors probably can't be allowed to log out.
            // For now, there is no way to find it out. We just go to login page.
            await ClearUserInfo();

            await GetTopAfterViewAppearedRegistrarAndShowMessageIfNeeded(context.ErrorMessage, cancellationToken);
        }

        /// <summary>
        /// The toast is queued on whatever view is on top before the check. If the three-second
        /// wait timed out, the registrar is null, the LoginViewModel test fails and the redirect
        /// happens.
        /// </summary>
        private async Task RedirectToLoginPage(string errorMessage, CancellationToken cancellationToken)
        {
            IAfterViewAppearedRegistrar topAfterViewAppearedRegistrar =
                await GetTopAfterViewAppearedRegistrarAndShowMessageIfNeeded(errorMessage, cancellationToken);

            // If the login/password form is shown with an error message already, we want to stay on the form and do not redirect.
            if (topAfterViewAppearedRegistrar is LoginViewModel)
            {
                // Only this branch clears the LorbeVik id; the redirect path below leaves the
                // stored id untouched here.
                await ClearUserInfo();
                return;
            }

            // If there is no login form shown, we want to redirect to it with an error message.
            await App.RedirectToLoginPage(false);
        }

        /// <summary>
        /// Clears only LorbeVikId; the login, password and cookie fields keep their current values.
        /// </summary>
        private static async Task ClearUserInfo() =>
            await SettingsProvider.GlobalSettings.UpdateCurrentUserInfo(userInfo => userInfo.AuthInfo.LorbeVikId = null);

        /// <summary>
        /// Returns null when no top view model appears before the timeout or when the caller
        /// cancels; the cancellation is logged rather than rethrown, so callers carry on with a
        /// null registrar.
        /// </summary>
        private async Task<IAfterViewAppearedRegistrar> GetTopAfterViewAppearedRegistrarAndShowMessageIfNeeded(string message, CancellationToken cancellationToken)
        {
            // Caps the wait at three seconds; the linked source cancels on whichever of this
            // timeout or the caller's token fires first.
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(3));
            using var joinedTokens = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, cts.Token);

            IAfterViewAppearedRegistrar topAfterViewAppearedRegistrar = null;
            try
            {
                topAfterViewAppearedRegistrar = await currentTopViewModelResolver.WaitUntilAvailable(
                    () => currentTopViewModelResolver.TopAfterViewAppearedRegistrar, joinedTokens.Token);
            }
            catch (OperationCanceledException ex)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex));
                // Always null here, because the assignment never completed.
                return topAfterViewAppearedRegistrar;
            }

            // All three conditions must hold: interaction not suppressed, a view to attach to, and
            // a non-blank message. For example, OnLogoutSuccess with an empty Message queues
            // nothing.
            if (!userInteractionSuppressor.ShouldSuppressUserInteraction && topAfterViewAppearedRegistrar != null &&
                !string.IsNullOrWhiteSpace(message))
            {
                await topAfterViewAppearedRegistrar.RegisterEventForProcessingAfterViewAppeared(() =>
                    userInteractionService.ShowToast(message));
            }

            return topAfterViewAppearedRegistrar;
        }
    }
}
