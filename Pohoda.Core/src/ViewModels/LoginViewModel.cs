/*
 * Runs the login screen through three steps held in LoginStep: 0 for credentials or LorbeVik
 * sign-in, 1 for a two-factor code, and 2 for choosing a company. Each login command passes
 * through ActionLogin or ActionLoginByCode, which check busy state and connectivity and then hand
 * the API response to ProcessLoginResponse. That method either starts the two-factor step or calls
 * ProcessUserAfterLogin, which stores the user in settings and fetches the company list. One
 * company opens at once through OpenCompanyAsync, while zero or several move the screen to step 2.
 * After a company opens, isPrepared is cleared, so the next ViewAppearedAsync runs Prepare and
 * InitializeAsync again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Nito.AsyncEx;
using Plugin.Connectivity;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.Core.Clients;
using Pohoda.Core.Api.NumericalSeries.Transfer.Dto;
using Pohoda.Core.Api.UserAccount;
using Pohoda.Core.Api.UserAccount.Constants;
using Pohoda.Core.Api.UserAccount.Models;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Providers;
using Pohoda.Core.Providers.Enums;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Services.Settings.Models;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.About;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.NumericalSeries;
using Velsara.Common.Exceptions;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Velsara.Mobile.LorbeVik.Integration;

namespace Pohoda.Core.ViewModels
{
    /// <summary>
    /// Typed to LoginViewModelInitParameters, which says whether the screen was reached by logging
    /// out and whether saved user info must survive that logout.
    /// </summary>
    public class LoginViewModel : ViewModelBase<LoginViewModelInitParameters>
    {
        /// <summary>
        /// Shared singleton. OnSyncManagerPropertyChanged is attached to it only while
        /// SynchronizeAndOpenCompanyAsync is synchronizing.
        /// </summary>
        private readonly SyncManager _syncManager = SyncManager.Instance;
        /// <summary>
        /// Resolved once when the view model is built. ActivateCompany and
        /// SynchronizeAndOpenCompanyAsync resolve the service from the container again at each
        /// call.
        /// </summary>
        private readonly ActiveCompanyManagementService activeCompanyManagementService = Mvx.IoCProvider.Resolve<ActiveCompanyManagementService>();

        /// <summary>
        /// Holds the user info returned by GetLoggedUserUserInfo and is copied into global settings
        /// in ProcessUserAfterLogin.
        /// </summary>
        private UserInfo _currentUserInfo;
        /// <summary>
        /// Set by Prepare and cleared once a company has been opened or activated. While it is
        /// false, ViewAppearedAsync runs Prepare and InitializeAsync again, which resets the screen
        /// when the user comes back to it.
        /// </summary>
        private bool isPrepared;
        private string _loginHeader = SharedStrings.LoginHeader;
        private string _login;
        private string _password;
        /// <summary>
        /// Keyed by property name (Login, Password, Code, CustomApiUrl), with the message to show
        /// for that field as the value. The validators clear and refill it, and the setters remove
        /// single entries.
        /// </summary>
        private Dictionary<string, string> _errors = new Dictionary<string, string>();
        private bool isCustomApiUrlUsed;
        private string customApiUrl;

        /// <summary>
        /// Counts down with each CustomApiUrlFeatureEnableClickCommand and stops at zero. For
        /// example, ten clicks take it from 10 to 0, and only then does
        /// IsCustomApiUrlFeatureEnabled become true.
        /// </summary>
        private int remainingClickCountToEnableCustomApiUrlFeature = 10;

        private TwoFactorType _twoFactorType;
        private List<CompanyListItemInfo> companies = new List<CompanyListItemInfo>();
        private string _code;
        private CompanyListItemInfo selectedCompany;
        /// <summary>
        /// 0 is the credentials form, 1 is two-factor code entry, and 2 is company selection or the
        /// no-company state.
        /// </summary>
        private int _loginStep = 0;
        /// <summary>
        /// Filled from the logged-in user info and reset to Guid.Empty whenever LoginStep returns
        /// to 0. OpenCompanyAsync uses it as the user id.
        /// </summary>
        private Guid _userGuid;
        /// <summary>
        /// Created lazily by the UserAccountApiClient property. InitializeAsync sets it to null so
        /// that the next access resolves a new client.
        /// </summary>
        private UserAccountApiClient userAccountApiClient;

        public string LoginHeader
        {
            get => _loginHeader;
            set
            {
                _loginHeader = value;
                RaisePropertyChanged(() => LoginHeader);
            }
        }

        /// <summary>
        /// Built on every read by putting the registration address from AppUrlProvider into the
        /// shared format string.
        /// </summary>
        public string RegistrationText => string.Format(SharedStrings.LoginRegister, Mvx.IoCProvider.Resolve<AppUrlProvider>().GetAppUrl(AppUrlTypeEnum.Registration));

        public string ErrorNoCompaniesText => string.Format(SharedStrings.ErrorLoginNoCompanies, Mvx.IoCProvider.Resolve<AppUrlProvider>().GetAppUrl(AppUrlTypeEnum.Login));

        public Dictionary<string, string> Errors
        {
            get
            {
                // Replaces a null assigned through the setter, so that Clear, Add and ContainsKey
                // in the validators always have a dictionary to work on.
                _errors = _errors ?? new Dictionary<string, string>();
                return _errors;
            }
            set
            {
                _errors = value;
                RaisePropertyChanged(() => Errors);
            }
        }

        public string LoginInfoText
        {
            // The login status text and the base LoadingText are the same value. Setting either
            // one changes the busy overlay message.
            get => LoadingText;
            set
            {
                LoadingText = value;
                RaisePropertyChanged(() => LoginInfoText);
            }
        }

        /// <summary>
        /// The first step shows only while the screen is idle. During busy work every step's
        /// controls are hidden.
        /// </summary>
        public bool IsFirstLoginStepVisible => IsVisible && _loginStep == 0;

        /// <summary>
        /// IsBusy is stored in IsBusyActionRunning. Every visibility property below is derived from
        /// it, so each one is raised here as well, or bound views would keep stale visibility.
        /// </summary>
        public override bool IsBusy
        {
            get => IsBusyActionRunning;
            set
            {
                IsBusyActionRunning = value;
                RaisePropertyChanged(() => IsBusy);
                RaisePropertyChanged(() => IsVisible);

                RaisePropertyChanged(() => IsFirstLoginStepVisible);
                RaisePropertyChanged(() => IsLorbeVikVisible);
                RaisePropertyChanged(() => IsLogoutButtonVisible);
                RaisePropertyChanged(() => IsAboutButtonVisible);
            }
        }

        public bool IsVisible => !IsBusy;

        public string Login
        {
            get => _login;
            set
            {
                _login = value;
                // Removes the field's validation message as soon as the user types a non-blank
                // value. Clearing the field does not bring the message back until validation runs
                // again.
                RemoveError(_login, nameof(Login));
                RaisePropertyChanged(() => Login);
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                RemoveError(_password, nameof(Password));
                RaisePropertyChanged(() => Password);
            }
        }

        /// <summary>
        /// A new command is built on every read. The click count lives in the view model, so every
        /// instance changes the same counter.
        /// </summary>
        public ICommand CustomApiUrlFeatureEnableClickCommand => new MvxCommand(DecrementRemainingClickCountToEnableCustomApiUrlFeature);

        public bool IsCustomApiUrlFeatureEnabled => remainingClickCountToEnableCustomApiUrlFeature == 0;

        /// <summary>
        /// The URL field shows only when the hidden feature is unlocked and the custom URL switch
        /// is on.
        /// </summary>
        public bool IsCustomApiUrlVisible => IsCustomApiUrlFeatureEnabled && IsCustomApiUrlUsed;

        public bool IsCustomApiUrlUsed
        {
            get => isCustomApiUrlUsed;

            set
            {
                if (isCustomApiUrlUsed == value)
                {
                    return;
                }

                isCustomApiUrlUsed = value;

                // Turning the switch on, for example from a URL saved in settings in
                // InitializeAsync, skips the click countdown by forcing it to zero.
                if (isCustomApiUrlUsed)
                {
                    remainingClickCountToEnableCustomApiUrlFeature = 0;
                    RaisePropertyChanged(() => IsCustomApiUrlFeatureEnabled);
                }

                RaisePropertyChanged(() => IsCustomApiUrlUsed);
                RaisePropertyChanged(() => IsCustomApiUrlVisible);
            }
        }

        public string CustomApiUrl
        {
            get => customApiUrl;
            set
            {
                // Equal values return early, so no change notification is raised for them.
                if (customApiUrl == value)
                {
                    return;
                }

                customApiUrl = value;
                RaisePropertyChanged(() => CustomApiUrl);
            }
        }

        public TwoFactorType TwoFactorType
        {
            get => _twoFactorType;
            set
            {
                _twoFactorType = value;
                RaisePropertyChanged(() => TwoFactorType);
            }
        }

        public string Code
        {
            get => _code;
            set
            {
                _code = value;
                // Only a non-blank code removes the Code error. Setting Code to null, as LoginStep
                // does for step 1, leaves any error in place.
                if (!string.IsNullOrWhiteSpace(_code) && Errors.ContainsKey(nameof(Code)))
                {
                    Errors.Remove(nameof(Code));
                    RaisePropertyChanged(() => Errors);
                }
                RaisePropertyChanged(() => Code);
            }
        }

        public CompanyListItemInfo SelectedCompany
        {
            get => selectedCompany;
            set
            {
                selectedCompany = value;
                RaisePropertyChanged(()=> SelectedCompany);
            }
        }

        /// <summary>
        /// Replacing the list also raises IsCompanyListEmpty and IsLogoutButtonVisible, because
        /// both are computed from Count.
        /// </summary>
        public List<CompanyListItemInfo> Companies
        {
            get => companies;
            set
            {
                companies = value;
                RaisePropertyChanged(() => Companies);
                RaisePropertyChanged(() => IsCompanyListEmpty);
                RaisePropertyChanged(() => IsLogoutButtonVisible);

            }
        }

        public bool IsCompanyListEmpty => Companies.Count == 0;
        /// <summary>
        /// The logout button appears only on step 2 with no companies, where the signed-in user has
        /// nothing to open.
        /// </summary>
        public bool IsLogoutButtonVisible => IsCompanyListEmpty && IsVisible && LoginStep == 2;

        /// <summary>
        /// Disconnects through the LorbeVik connector and returns to step 0, which also clears
        /// _userGuid through the LoginStep setter.
        /// </summary>
        public IMvxAsyncCommand LogoutCommand => new MvxAsyncCommand(async token =>
        {
            await Mvx.IoCProvider.Resolve<ILorbeVikConnector>().Disconnect(token);
            LoginStep = 0;
        });

        public int LoginStep
        {
            get => _loginStep;
            set
            {
                // Setting the current step does nothing, so the header reload and notifications
                // run only on a real change.
                if (_loginStep == value)
                {
                    return;
                }

                _loginStep = value;

                if (_loginStep == 0)
                {
                    _userGuid = Guid.Empty;
                }

                if (_loginStep == 1)
                {
                    // Entering the code step empties the code field, so a previous code is not
                    // sent again.
                    Code = null;
                }

                RaisePropertyChanged(() => LoginStep);
                RaisePropertyChanged(() => ButtonText);
                // The header depends on the step, so it is reloaded after every step change.
                LoadLoginHeader();

                RaisePropertyChanged(() => IsFirstLoginStepVisible);
                RaisePropertyChanged(() => IsLorbeVikVisible);
                RaisePropertyChanged(() => IsLogoutButtonVisible);
                RaisePropertyChanged(() => IsAboutButtonVisible);
            }
        }

        private void LoadLoginHeader()
        {
            switch (_loginStep)
            {
                case 1:
                    LoginHeader = SharedStrings.LoginCodeHeader;
                    break;

                case 2:
                    // The setter is synchronous, so AsyncContext.Run blocks here until the stored
                    // full name has been read. Step 2 then shows the user's name as the header.
                    AsyncContext.Run(async () =>
                    {
                        var fullName = await SettingsProvider.GlobalSettings.GetCurrentUserFullName();
                        return LoginHeader = fullName;
                    });
                    break;
                default:
                    LoginHeader = SharedStrings.LoginHeader;
                    break;
            }
        }

        /// <summary>
        /// The LorbeVik button needs the feature flag and the idle first step.
        /// </summary>
        public bool IsLorbeVikVisible => AppFeatureDetection.IsLorbeVikEnabled && IsFirstLoginStepVisible;

        /// <summary>
        /// Account login skips form validation because it uses no login or password. See
        /// ActionLogin.
        /// </summary>
        public IMvxAsyncCommand LorbeVikLogin => new MvxAsyncCommand(async token =>
        {
            await ActionLogin(false, async (cancellationToken) =>
            {
                await LoginWithLorbeVik(cancellationToken);
            }, token);
        });

        public IMvxAsyncCommand LoginCommand => new MvxAsyncCommand(async token =>
        {
            // Button actions by step: 0 logs in with credentials, 1 submits the code, 2 opens the
            // selected company or reloads an empty list.
            switch (_loginStep)
            {
                case 0:
                    await ActionLogin(true, async (cancellationToken) =>
                    {
                        await LoginWithMphAccount(cancellationToken);
                    }, token);
                    break;

                case 1:
                    await ActionLoginByCode();
                    break;

                case 2:
                    if (IsCompanyListEmpty)
                    {
                        // With an empty list the button reads LoginReloadCompanies, so it fetches
                        // the list again instead of opening anything.
                        var reloadUserCompanyListResult = await ReloadUserCompanyList();

                        // An error result carries a message that still has to be shown. An Ok
                        // result covers both a loaded list and a failure whose message
                        // GetUserCompanyList has already shown.
                        if (!reloadUserCompanyListResult.IsOk)
                        {
                            await UserInteractionService.ShowAlertAsync(reloadUserCompanyListResult.Message);
                            break;
                        }

                        break;
                    }

                    await OpenCompanyAsync();
                    break;
            }
        });

        public IMvxAsyncCommand ShowAboutCommand => new MvxAsyncCommand(async (token) =>
        {
            // The stored auth cookie is cleared before the about screen opens, the same reset that
            // ActionLogin performs before signing in.
            await SettingsProvider.GlobalSettings.UpdateCurrentUserInfo(userInfo =>
            {
                userInfo.AuthInfo.AuthCookie = null;
            });

            await this.NavigateToAsync<AboutLoginViewModel, NavigationParentItemDetail>(
                new NavigationParentItemDetail
                {
                }
            );
        });

        public bool IsAboutButtonVisible => IsFirstLoginStepVisible;

        public string ButtonText
        {
            get
            {
                switch (_loginStep)
                {
                    // The guarded case has to come before the plain case 2, or an empty list would
                    // get the open-company label.
                    case 2 when IsCompanyListEmpty:
                        return SharedStrings.LoginReloadCompanies;
                    case 2:
                        return SharedStrings.LoginButtonCompany;
                    case 1:
                        return SharedStrings.LoginButtonCode;
                    default:
                        return SharedStrings.LoginButton;
                }
            }
        }

        /// <summary>
        /// True only while RemoveError raises the Errors change. Code reading it during that
        /// notification can tell that a field edit, not a validation run, caused the change.
        /// </summary>
        public bool IsFocusRequestingSuppressed { get; private set; }

        public UserAccountApiClient UserAccountApiClient
        {
            get
            {
                // Resolved on first use and cached until InitializeAsync clears the field.
                userAccountApiClient = userAccountApiClient ?? Mvx.IoCProvider.Resolve<UserAccountApiClient>();

                return userAccountApiClient;
            }
        }

        /// <summary>
        /// Called from navigation and again from ViewAppearedAsync. Each call resets the screen to
        /// step 0 and marks it prepared.
        /// </summary>
        public override void Prepare(LoginViewModelInitParameters parameters)
        {
            base.Prepare(parameters);

            isPrepared = true;
            LoginInfoText = SharedStrings.LoadingInProgress;
            LoginStep = 0;
        }

        /// <summary>
        /// Returns false after the two known database exception types, once OnCompanyChangeError
        /// has reset the screen and an alert has been shown. Any other exception reaches the
        /// caller.
        /// </summary>
        private async Task<bool> ActivateCompany(Guid userId, Guid companyId)
        {
            try
            {
                await Mvx.IoCProvider.Resolve<ActiveCompanyManagementService>().ActivateCompany(userId, companyId);
            }
            catch (AppException e) when (e.ExceptionType == "MphUnsupportedDbVersion")
            {
                OnCompanyChangeError(e);

                await UserInteractionService.ShowAlertAsync(SharedStrings.UnsupportedDbVersion);
                return false;
            }
            catch (AppException e) when (e.ExceptionType == "MphDbMigrationError")
            {
                OnCompanyChangeError(e);

                await UserInteractionService.ShowAlertAsync(SharedStrings.DbMigrationFailed);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resolves the starting state: log out if needed, restore the custom URL and saved
        /// credentials, and, when the last company is ready for offline use, activate it straight
        /// away without showing the form.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            IsBusy = true;

            // A missing parameter object counts as a logout, so the default path always clears the
            // session.
            var userWasLoggedOut = InitParameters?.IsLoggingOut ?? true;

            if (userWasLoggedOut)
            {
                // Normally this is not necessary but if user is not logged in and previously logged in but was offline the token maybe is still valid.
                LoginInfoText = SharedStrings.LoggingOut;
                await UserAccountApiClient.LogoutAsync();

                // After the server logout, the local company session and the stored current
                // company are cleared too.
                App.ClearCompanySessionAndServicesAfterLogout();
                SettingsProvider.UserSettings.ClearCurrentCompanyInfo();

                // Only an explicit false drops the saved user. When the parameters are null, the
                // saved user info is kept.
                if (InitParameters?.IsUserInfoPreservedInSettings == false)
                {
                    SettingsProvider.GlobalSettings.ClearCurrentUserInfo();
                }
            }

            var shouldResetBusyState = true;

            CustomApiUrl = SettingsProvider.GlobalSettings.GetCustomApiUrl();
            // A non-empty stored URL turns the switch on, which also unlocks the hidden feature
            // through the IsCustomApiUrlUsed setter.
            IsCustomApiUrlUsed = !CustomApiUrl.IsNullOrWhiteSpace();

            var currentUserInfo = await SettingsProvider.GlobalSettings.GetCurrentUserInfo();

            // A stored user with a non-empty Guid counts as a previous login. Its credentials are
            // prefilled, and its last company may be reopened.
            if (currentUserInfo != null && !currentUserInfo.Guid.IsEmpty())
            {
                // prefill field values
                Login = currentUserInfo.AuthInfo?.Login ?? string.Empty;
                Password = currentUserInfo.AuthInfo?.Password ?? string.Empty;

                var userGuid = currentUserInfo.Guid;
                var currentCompanyInfo = SettingsProvider.GetUserSettingsFor(userGuid).GetCurrentCompanyInfo();

                if (currentCompanyInfo != null && !currentCompanyInfo.Guid.IsEmpty())
                {
                    var isReadyForOfflineUsage = activeCompanyManagementService.IsCompanyReadyForOfflineUsage(userGuid, currentCompanyInfo.Guid);

                    // The legacy device id flag is set up with the offline readiness known before
                    // activation, the same order that OpenCompanyAsync uses.
                    SettingsProvider.GetCompanySettingsFor(userGuid, currentCompanyInfo.Guid).EnsureIsUsingLegacyDeviceIdInitialized(isReadyForOfflineUsage);

                    if (isReadyForOfflineUsage)
                    {
                        LoginInfoText = SharedStrings.OpeningCompany;

                        // On failure OnCompanyChangeError has already set IsBusy to false, so
                        // returning early leaves the form usable.
                        if (!await ActivateCompany(userGuid, currentCompanyInfo.Guid))
                        {
                            return;
                        }

                        // The company is now open. Leaving IsBusy true keeps the form hidden, and
                        // clearing isPrepared makes the next appearance start over.
                        isPrepared = false;
                        shouldResetBusyState = false;
                    }
                }
            }
            else
            {
                Login = string.Empty;
                Password = string.Empty;
                Code = string.Empty;
                Companies = new List<CompanyListItemInfo>();

                // Logging out (resetting auth info) causes all HttpClient instances to abort active requests, so new client needs to be created.
                userAccountApiClient = null;
            }

            if (shouldResetBusyState)
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Does nothing when the platform does not support custom URLs, and does nothing once the
        /// count is zero, so the count never goes below zero.
        /// </summary>
        private void DecrementRemainingClickCountToEnableCustomApiUrlFeature()
        {
            if (!AppFeatureDetection.IsCustomApiUrlSupported)
            {
                return;
            }

            if (remainingClickCountToEnableCustomApiUrlFeature <= 0)
            {
                return;
            }

            remainingClickCountToEnableCustomApiUrlFeature--;
            RaisePropertyChanged(() => IsCustomApiUrlFeatureEnabled);
            RaisePropertyChanged(() => IsCustomApiUrlVisible);
        }

        /// <summary>
        /// Removes one field's error when its new value is not blank. IsFocusRequestingSuppressed
        /// stays true only for the duration of that Errors notification.
        /// </summary>
        private async void RemoveError(string value, string property)
        {
            if (!string.IsNullOrWhiteSpace(value) && Errors.ContainsKey(property))
            {
                try
                {
                    Errors.Remove(property);

                    IsFocusRequestingSuppressed = true;
                    await RaisePropertyChanged(nameof(Errors));
                }
                finally
                {
                    IsFocusRequestingSuppressed = false;
                }
            }
        }

        /// <summary>
        /// Submits the two-factor code. It returns at once while busy, when the code is invalid, or
        /// when the device is offline.
        /// </summary>
        private async Task ActionLoginByCode()
        {
            if (IsBusy)
            {
                return;
            }

            if (!ValidateCodeForm())
            {
                return;
            }

            NotifyHideKeyboard();

            if (!CrossConnectivity.Current.IsConnected)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.ErrorLoginNoConnection);
                return;
            }

            LoginInfoText = SharedStrings.LoggingInProgress;
            IsBusy = true;
            try
            {
                // An Unknown type, which is the default when no second step has set it, is sent as
                // EmailCode.
                var twoFactorType = TwoFactorType == TwoFactorType.Unknown ? TwoFactorType.EmailCode : TwoFactorType;
                var response = await UserAccountApiClient.LoginByCode(Code, twoFactorType);
                // Goes through the same response handling as a credentials login, so success leads
                // to ProcessUserAfterLogin.
                await ProcessLoginResponse(response);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Shared wrapper for both login paths. It checks the busy flag and optional validation,
        /// hides the keyboard, resets the cookie, checks the connection, configures the API
        /// address, and then runs loginFunc while busy.
        /// </summary>
        private async Task ActionLogin(bool shouldValidateForm, Func<CancellationToken, Task> loginFunc, CancellationToken cancellationToken)
        {
            if (IsBusy)
            {
                return;
            }

            if (shouldValidateForm && !ValidateLoginForm())
            {
                return;
            }

            NotifyHideKeyboard();

            // The stored cookie is cleared even when the device turns out to be offline a moment
            // later.
            await SettingsProvider.GlobalSettings.UpdateCurrentUserInfo(userInfo =>
            {
                userInfo.AuthInfo.AuthCookie = null;
            });

            if (!CrossConnectivity.Current.IsConnected)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.ErrorLoginNoConnection);
                return;
            }

            LoginInfoText = SharedStrings.LoggingInProgress;
            IsBusy = true;
            try
            {
                // The switch decides whether the typed URL is used. Null stores and initializes
                // the default address.
                var customApiUrl = IsCustomApiUrlUsed ? CustomApiUrl : null;

                SettingsProvider.GlobalSettings.SetCustomApiUrl(customApiUrl);
                CommonApiClientProvider.Initialize(customApiUrl);
                // Cookies from a previous session are dropped, so the new login does not reuse
                // them.
                UserAccountApiClient.ClearCookies();

                await loginFunc(cancellationToken);
            }
            finally
            {
                // Busy ends even when loginFunc throws, so the form never stays hidden after a
                // failed attempt.
                IsBusy = false;
            }
        }

        private async Task LoginWithMphAccount(CancellationToken cancellationToken)
        {
            // Trimmed in place, so the request and the credentials saved later both use the
            // trimmed login.
            Login = Login.Trim();

            var response = await UserAccountApiClient.Login(Login, Password, cancellationToken);

            // When the server reports the user as already logged in, the session is closed and the
            // login retried once. A second failure goes on to ProcessLoginResponse like any other
            // error.
            if (response.ErrorMessage == SharedStrings.UserAlreadyLoggedInApiMessage)
            {
                await UserAccountApiClient.LogoutAsync();
                response = await UserAccountApiClient.Login(Login, Password, cancellationToken);
            }

            await ProcessLoginResponse(response);
        }

        private async Task LoginWithLorbeVik(CancellationToken cancellationToken)
        {
            // The authority is updated from CustomApiUrl before connecting. A null or default
            // address is handled inside the updater.
            var alredorAuthorityUpdater = Mvx.IoCProvider.Resolve<ILorbeVikAuthorityUpdater>();
            try
            {
                alredorAuthorityUpdater.UpdateByUrl(CustomApiUrl);
            }
            catch (ArgumentException exception)
            {
                // An address without a sign-in authority: the sign-in cannot start, and the form says why.
                await UserInteractionService.ShowAlertAsync(exception.Message);
                return;
            }

            var connectResult = await Mvx.IoCProvider.Resolve<ILorbeVikConnector>().Connect(cancellationToken);

            // A failed connect ends quietly here, with no alert from this method.
            if (!connectResult.IsOk)
            {
                return;
            }

            // False keeps the form's login, password and code out of the saved auth info, because
            // this path never used them.
            await ProcessUserAfterLogin(false);
        }

        private async Task ProcessLoginResponse(ApiResponse<UserLoginResult> apiResponse)
        {
            if (!apiResponse.IsSuccess)
            {
                // A failed response that asks for two-factor authentication is not treated as an
                // error. It starts the code step instead.
                var isTwoFactorTypeResponse = apiResponse.Data?.ErrorType == LoginResponseErrorTypeEnum.TwoFactorAuthenticationRequired;
                if (isTwoFactorTypeResponse)
                {
                    await HandleTwoFactorAuthSecondStep();
                    return;
                }

                // The failure is logged with the API address, and the Default label is used when
                // no custom URL is set.
                var loggedError = LoggedError.Create("Login failed. Message: " + apiResponse.Exception?.Message, $"{nameof(LoginViewModel)}.{nameof(ProcessLoginResponse)}")
                    .WithErrorProperty("ApiUrl", CustomApiUrl.NullIfWhiteSpace() ?? "Default");

                LogProvider.ErrorLog.LogError(loggedError);

                // The server's message is preferred, and the generic no-server text is used only
                // when it is blank.
                string message = !String.IsNullOrWhiteSpace(apiResponse.ErrorMessage)
                    ? apiResponse.ErrorMessage
                    : SharedStrings.SyncMessageNoServer;

                await UserInteractionService.ShowAlertAsync(message);
            }
            else
            {
                await SettingsProvider.GlobalSettings.UpdateCurrentUserInfo(userInfo =>
                {
                    // A successful credentials login drops any stored LorbeVik id.
                    userInfo.AuthInfo.LorbeVikId = null;
                });
                await ProcessUserAfterLogin();
            }
        }

        /// <summary>
        /// Completes any login that has succeeded: loads the user, stores it, prepares API clients
        /// for the user, and then branches on the size of the company list.
        /// </summary>
        private async Task ProcessUserAfterLogin(bool shouldSaveAuth = true)
        {
            var userResponse = await UserAccountApiClient.GetLoggedUserUserInfo();
            if (!userResponse.IsSuccess)
            {
                string message = SharedStrings.ErrorService;
                if (!String.IsNullOrWhiteSpace(userResponse.ErrorMessage))
                {
                    message = userResponse.ErrorMessage;
                }

                // The alert waits until the view has appeared. The LorbeVik disconnect then runs
                // with user interaction suppressed, so it adds no dialog of its own.
                await RegisterEventForProcessingAfterViewAppeared(async () =>
                {
                    await UserInteractionService.ShowAlertAsync(message);
                });

                using (Mvx.IoCProvider.Resolve<UserInteractionSuppressor>().SetShouldSuppressUserInteraction(true))
                {
                    await Mvx.IoCProvider.Resolve<ILorbeVikConnector>().Disconnect(CancellationToken.None);
                }

                return;
            }

            _currentUserInfo = userResponse.Data;
            _userGuid = _currentUserInfo.Guid;

            // User settings are initialized for this user before SelectUserCompany stores the
            // company list through SettingsProvider.UserSettings.
            SettingsProvider.InitializeUserSettings(_userGuid);

            await SettingsProvider.GlobalSettings.UpdateCurrentUserInfo(userInfo =>
            {
                userInfo.Guid = _currentUserInfo.Guid;
                userInfo.FullName = _currentUserInfo.FullName;

                if (shouldSaveAuth)
                {
                    userInfo.AuthInfo.Login = Login;
                    userInfo.AuthInfo.Password = Password;
                    userInfo.AuthInfo.LoginCode = Code;
                }
            });

            // The client is set up from the user info read back after the update above, so it sees
            // the new Guid and auth data.
            CommonApiClientProvider.InitializeForUser(await SettingsProvider.GlobalSettings.GetCurrentUserInfo());
            var companyGridRows = await GetUserCompanyList();

            // Null means an error was already shown, so the session is closed and the screen stays
            // where it is.
            if (companyGridRows == null)
            {
                await UserAccountApiClient.LogoutAsync();
                return;
            }

            // No companies: step 2 with an empty list, where the button reloads the list and the
            // logout button is visible.
            if (companyGridRows.Count == 0)
            {
                Companies = new List<CompanyListItemInfo>();

                LoginStep = 2;
            }
            else
            {
                await SelectUserCompany(companyGridRows);
            }
        }

        /// <summary>
        /// Reloads the list from step 2 while busy. Busy is reset in finally even if opening a
        /// single company throws.
        /// </summary>
        private async Task<CommonOperationResult> ReloadUserCompanyList()
        {
            LoginInfoText = SharedStrings.LoadingCompanyList;
            IsBusy = true;

            try
            {
                var companyGridRows = await GetUserCompanyList();

                // GetUserCompanyList has already shown the error, so it is not shown again.
                if (companyGridRows == null)
                {
                    return CommonOperationResult.Ok();
                }

                // Null was handled above, so only a real empty list gives the no-company error.
                if (companyGridRows?.Count == 0)
                {
                    return CommonOperationResult.Error(SharedStrings.UserHasNoCompany);
                }

                await SelectUserCompany(companyGridRows);
                await RaisePropertyChanged(() => ButtonText);

                return CommonOperationResult.Ok();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns null after showing an alert, either for an unsupported app version, which is
        /// also logged as an event, or for any other failure. Callers treat null as already
        /// reported.
        /// </summary>
        private async Task<List<CompanyGridRowDto>> GetUserCompanyList()
        {
            var companyListResponse = await UserAccountApiClient.GetUserCompanyList();
            if (companyListResponse.HasApiErrorWithCode(ErrorCode.NotSupportedAppVersion))
            {
                LogProvider.EventLog.LogEventNotSupportedAppVersion();
                await UserInteractionService.ShowAlertAsync(companyListResponse.ErrorMessage);
                return null;
            }

            if (!companyListResponse.IsSuccess)
            {
                var errorMessage = SharedStrings.ErrorService;

                if (!String.IsNullOrWhiteSpace(companyListResponse.ErrorMessage))
                {
                    errorMessage = companyListResponse.ErrorMessage;
                }

                await UserInteractionService.ShowAlertAsync(errorMessage);
                return null;
            }

            return companyListResponse.Data;
        }

        private async Task SelectUserCompany(IEnumerable<CompanyGridRowDto> companyGridRows)
        {
            // Only Guid and CompanyName are mapped. Companies is then read back from user
            // settings, so the view shows what was stored.
            var companyList = companyGridRows
                .Select(r => new CompanyListItemInfo
                {
                    Guid = r.Guid,
                    Name = r.CompanyName
                }).ToList();

            SettingsProvider.UserSettings.SetCompanyList(companyList);
            Companies = SettingsProvider.UserSettings.GetCompanyList();

            // One company opens at once. Several go to step 2 with the first one preselected.
            // Callers never pass an empty list.
            if (Companies.Count == 1)
            {
                SelectedCompany = Companies.First();
                await OpenCompanyAsync();
            }
            else
            {
                SelectedCompany = Companies.FirstOrDefault();
                LoginStep = 2;
            }
        }

        private async Task HandleTwoFactorAuthSecondStep()
        {
            // The credentials are stored before the code step, so they are already in settings
            // while the user enters the code.
            await SettingsProvider.GlobalSettings.UpdateCurrentUserInfo(userInfo =>
            {
                userInfo.AuthInfo.Login = Login;
                userInfo.AuthInfo.Password = Password;
            });
            
            var twoFactorTypeResponse = await UserAccountApiClient.GetTwoFactorType();

            if (!twoFactorTypeResponse.IsSuccess)
            {
                await HandleTwoFactorSecondStepAuthError(twoFactorTypeResponse.ErrorMessage);
                return;
            }

            ApiResponse<SecondAuthStepCodeDeliveryToDeviceResult> secondAuthStepResponse;
            // Email and phone codes have to be sent to the device. An authenticator app needs no
            // delivery, so a success response carrying the server message is built here. Any other
            // type becomes an error that carries that message.
            switch (twoFactorTypeResponse.Data.TwoFactorType)
            {
                case TwoFactorType.EmailCode:
                case TwoFactorType.PhoneCode:
                    secondAuthStepResponse = await UserAccountApiClient.DeliverSecondAuthStepCodeToDevice(twoFactorTypeResponse.Data.TwoFactorType, CancellationToken.None);
                    break;
                case TwoFactorType.GoogleAuthenticator:
                    secondAuthStepResponse = ApiResponseFactory.CreateSuccess(new SecondAuthStepCodeDeliveryToDeviceResult
                    {
                        Message = twoFactorTypeResponse.Data.Message
                    });
                    break;
                default:
                    secondAuthStepResponse = ApiResponseFactory.CreateError<SecondAuthStepCodeDeliveryToDeviceResult>();
                    secondAuthStepResponse.ErrorMessage = twoFactorTypeResponse.Data.Message;
                    break;
            }

            if (!secondAuthStepResponse.IsSuccess)
            {
                await HandleTwoFactorSecondStepAuthError(secondAuthStepResponse.ErrorMessage);
                return;
            }

            // The type is saved for ActionLoginByCode, the delivery message is shown, and only
            // then does the screen switch to code entry.
            TwoFactorType = twoFactorTypeResponse.Data.TwoFactorType;
            await UserInteractionService.ShowAlertAsync(secondAuthStepResponse.Data.Message);
            LoginStep = 1;
        }

        /// <summary>
        /// Closes the half-finished session and shows the message, or the generic login error when
        /// the message is blank.
        /// </summary>
        private async Task HandleTwoFactorSecondStepAuthError(string message)
        {
            await UserAccountApiClient.LogoutAsync();

            message = !message.IsNullOrWhiteSpace() ? message : SharedStrings.UnexpectedErrorOccurredDuringLogin;
            await UserInteractionService.ShowAlertAsync(message);
        }

        /// <summary>
        /// When isPrepared has been cleared, the screen is reset on reappearance using parameters
        /// left in NavigationStaticCache, or defaults if there are none.
        /// </summary>
        protected override async Task ViewAppearedAsync()
        {
            await base.ViewAppearedAsync();

            if (!isPrepared)
            {
                var loginViewModelInitParameter = NavigationStaticCache.CachedObject as LoginViewModelInitParameters;
                if (loginViewModelInitParameter != null)
                {
                    // The cached parameters are cleared once taken, so a later appearance does not
                    // reuse them.
                    NavigationStaticCache.CachedObject = null;
                }

                Prepare(loginViewModelInitParameter ?? new LoginViewModelInitParameters());
                await InitializeAsync();
            }
        }

        private async Task<bool> NavigateToNumericalSeriesAdministration()
        {
            var result = await NavigationService.Navigate<NumericalSeriesAdministrationViewModel, CommonOperationResult>();
            // A null result from the navigated screen counts as not confirmed.
            return result?.IsOk ?? false;
        }

        /// <summary>
        /// Updates the busy text only for Message changes made while synchronization is in
        /// progress.
        /// </summary>
        private void OnSyncManagerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(SyncManager.Message))
                && _syncManager.Status == SyncManager.SyncStatus.InProgress)
            {
                LoginInfoText = CreateSynchronizationInfoMessage(_syncManager.Message);
            }
        }

        private string CreateSynchronizationInfoMessage(string messagePart)
        {
            // For example, a message part "Users" becomes the Sync label, a CRLF line break, and
            // then "Users".
            return SharedStrings.Sync + "\r\n" + messagePart;
        }

        /// <summary>
        /// Opens SelectedCompany for _userGuid. An offline-ready company is only activated.
        /// Otherwise services and data are initialized, numerical series are checked, and the
        /// company is synchronized. Every failure passes through OnCompanyChangeError.
        /// </summary>
        private async Task OpenCompanyAsync()
        {
            try
            {
                var fullName = await SettingsProvider.GlobalSettings.GetCurrentUserFullName();
                LoginHeader = fullName + " - " + SelectedCompany.Name;

                var userId = _userGuid;
                var companyId = SelectedCompany.Guid;

                LoginInfoText = SharedStrings.OpeningCompany;
                IsBusy = true;

                // Readiness is read before the legacy device id flag is set up, and both use the
                // same user and company ids.
                var isReadyForOfflineUsage = activeCompanyManagementService.IsCompanyReadyForOfflineUsage(userId, companyId);

                SettingsProvider.GetCompanySettingsFor(userId, companyId).EnsureIsUsingLegacyDeviceIdInitialized(isReadyForOfflineUsage);

                if (isReadyForOfflineUsage)
                {
                    if (!await ActivateCompany(userId, companyId))
                    {
                        return;
                    }

                    // Activation opened the company, so clearing isPrepared makes the next
                    // appearance reset the screen.
                    isPrepared = false;
                    return;
                }

                // Order matters: the old session is cleared, then services, then necessary data,
                // then the memory session, before the numerical series check can run.
                activeCompanyManagementService.ClearSessionBeforeCompanyChange(userId, companyId);
                await activeCompanyManagementService.InitializeServicesForCompany(userId, companyId);

                LoginInfoText = CreateSynchronizationInfoMessage(SharedStrings.SyncUserAndCompanyInfo);
                await activeCompanyManagementService.InitializeCompanyNecessaryData(companyId);

                await activeCompanyManagementService.InitializeCompanyMemorySession(userId, companyId, false);

                LoginInfoText = SharedStrings.NumericalSeriesCheck;
                var availabilityCheckResult = await Mvx.IoCProvider.Resolve<NumericalSeriesAdministrationService>().CheckDeviceNumericalSeriesForTransfer();

                // A failed check resets the screen through OnCompanyChangeError and shows the
                // error as a dialog.
                if (!availabilityCheckResult.IsSuccess)
                {
                    OnCompanyChangeError(availabilityCheckResult.Exception);
                    await UserInteractionService.ShowAlertDialogAsync(SharedStrings.ErrorChangeCompany, availabilityCheckResult.ErrorMessage);
                    return;
                }

                if (availabilityCheckResult.Data.IsNumericalSeriesTransferPossible)
                {
                    // The series screen decides whether opening continues. Busy is set again for
                    // the synchronization, or cleared when the user does not confirm.
                    if (await NavigateToNumericalSeriesAdministration())
                    {
                        IsBusy = true;
                        await SynchronizeAndOpenCompanyAsync(SelectedCompany.Guid);
                    }
                    else
                    {
                        IsBusy = false;
                    }
                }
                else
                {
                    await SynchronizeAndOpenCompanyAsync(companyId);
                }
            }
            catch (AppException e) when (e.ExceptionType == "MphNoInternetConnection")
            {
                OnCompanyChangeError(e);
                await UserInteractionService.ShowAlertAsync(SharedStrings.SyncMessageNotConnected);
            }
            catch(AppException appException)
            {
                OnCompanyChangeError(appException);
                await UserInteractionService.ShowAlertAsync(appException.Message);
            }
            catch (Exception e)
            {
                OnCompanyChangeError(e);
                await UserInteractionService.ShowAlertAsync(SharedStrings.ErrorChangeCompany);
            }
        }

        /// <summary>
        /// Marks the company in user settings and reloads Companies, then synchronizes with the
        /// progress handler attached and PropertyChanged messages suppressed.
        /// </summary>
        private async Task SynchronizeAndOpenCompanyAsync(Guid companyId)
        {
            SettingsProvider.UserSettings.SetIsCompanyReadyForOfflineUsage(companyId);
            Companies = SettingsProvider.UserSettings.GetCompanyList();

            _syncManager.PropertyChanged += OnSyncManagerPropertyChanged;

            using (_syncManager.ExecuteWithPropertyChangedMessageSuppressed())
            {
                await _syncManager.SynchronizeAsync();
            }

            // The handler is detached before the status is checked, so later sync messages no
            // longer change the login text.
            _syncManager.PropertyChanged -= OnSyncManagerPropertyChanged;
            LoginInfoText = SharedStrings.OpeningCompany;

            // Any status other than Done asks whether to show details or continue. Both choices go
            // on to finish opening the company.
            if (_syncManager.Status != SyncManager.SyncStatus.Done)
            {
                var showDetailChoice = new DialogChoice(SharedStrings.ExceptionDetail, null, Helpers.AlertMessageEventArgs.MessageLength.Long);
                var continueChoice = new DialogChoice(SharedStrings.Continue, null, Helpers.AlertMessageEventArgs.MessageLength.Long);
                var choice = await UserInteractionService.ShowDecisionDialogAsync(SharedStrings.SyncError, SharedStrings.SyncErrorOccurredRetrySyncAfterCompanyOpened, showDetailChoice, continueChoice);
                if (choice == showDetailChoice)
                {
                    // The API message is preferred, then the exception text, then a generic
                    // message. The stored exception is cleared after it has been shown.
                    var errorMessage = _syncManager.ApiMessage ?? _syncManager.Exception?.Message ?? SharedStrings.SyncUnexpectedError;
                    await UserInteractionService.ShowAlertDialogAsync(SharedStrings.ExceptionDetail, errorMessage);
                    _syncManager.Exception = null;
                }
            }
            
            await Mvx.IoCProvider.Resolve<ActiveCompanyManagementService>().FinishCompanyChanging();

            isPrepared = false;
        }

        /// <summary>
        /// Shared failure path: makes the form usable again, logs the exception when there is one,
        /// and clears the database provider and the common API client.
        /// </summary>
        private void OnCompanyChangeError(Exception exception)
        {
            IsBusy = false;

            if (exception != null)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(exception, GetType().FullName + ".OpenCompanyAsync"));
            }

            Mvx.IoCProvider.Resolve<IDatabaseProvider>().Clear();
            CommonApiClientProvider.DisposeCommonApiClient();
        }

        /// <summary>
        /// Rebuilds Errors from scratch. The password must be 6 to 100 characters, so 5 or 101
        /// characters fail. A custom URL must be filled in, absolute and well formed, and free of
        /// any default host.
        /// </summary>
        private bool ValidateLoginForm()
        {
            var result = true;

            Errors.Clear();

            if (string.IsNullOrWhiteSpace(Login))
            {
                result = false;
                Errors.Add(nameof(Login), SharedStrings.ErrorNoLogin);
            }

            if (string.IsNullOrWhiteSpace(Password))
            {
                result = false;
                Errors.Add(nameof(Password), SharedStrings.ErrorNoPassword);
            }
            else if (_password.Length < 6 || _password.Length > 100)
            {
                result = false;
                Errors.Add(nameof(Password), SharedStrings.ErrorWrongPasswordLength);
            }

            if (IsCustomApiUrlUsed)
            {
                if (CustomApiUrl.IsNullOrWhiteSpace())
                {
                    result = false;
                    Errors.Add(nameof(CustomApiUrl), SharedStrings.ErrorCustomApiUrlHasToBeFilled);
                }
                else if (!Uri.IsWellFormedUriString(CustomApiUrl, UriKind.Absolute))
                {
                    result = false;
                    Errors.Add(nameof(CustomApiUrl), SharedStrings.ErrorCustomApiUrlInvalid);
                }
                else if (!CanUseCustomUrl(CustomApiUrl))
                {
                    result = false;
                    Errors.Add(nameof(CustomApiUrl), SharedStrings.ErrorCustomApiUrlCannotBeUsed);
                }
            }

            // The Errors change is raised on the main thread so that bound views update there.
            InvokeOnMainThread(() =>
            {
                RaisePropertyChanged(() => Errors);
            });

            return result;
        }

        private bool CanUseCustomUrl(string apiUrl)
        {
            // A plain substring test: a URL that contains any default API host name anywhere is
            // refused.
            return ApiServerUrlConstants.GetAllDefaultApiHostNames().All(defaultApiUrl => !apiUrl.Contains(defaultApiUrl));
        }

        /// <summary>
        /// The code must be exactly six characters, so "12345" fails with the length message and a
        /// blank value fails with the missing-code message.
        /// </summary>
        private bool ValidateCodeForm()
        {
            var result = true;

            Errors.Clear();

            if (string.IsNullOrWhiteSpace(Code))
            {
                result = false;
                Errors.Add(nameof(Code), SharedStrings.ErrorNoCode);
            }
            else if (Code.Length != 6)
            {
                result = false;
                Errors.Add(nameof(Code), SharedStrings.ErrorVerificationCodeIncorrectLength);
            }
            InvokeOnMainThread(() =>
            {
                RaisePropertyChanged(() => Errors);
            });
            return result;
        }
    }
}
