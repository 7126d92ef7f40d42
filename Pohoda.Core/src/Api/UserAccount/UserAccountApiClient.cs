/*
 * Talks to the account endpoints for login, two-factor steps, logout, current user and company
 * list. Login and logout first read auth info from the live session, or else from global settings.
 * Whether that info has a LorbeVikId decides between a direct server request and the injected
 * LorbeVik connector. Login errors raised as WebServiceException are turned into a UserLoginResult
 * with an ErrorType and message instead of being rethrown. Two-factor login is split over separate
 * calls: Login can report TwoFactorAuthenticationRequired, and GetTwoFactorType,
 * DeliverSecondAuthStepCodeToDevice and LoginByCode each send one request of their own.
 */
using ServiceStack;
using Velsara.Mobile.LorbeVik.Integration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.Core.Clients;
using Pohoda.Core.Api.UserAccount.Constants;
using Pohoda.Core.Api.UserAccount.Dto;
using Pohoda.Core.Api.UserAccount.Models;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Services.Settings.Models;
using Pohoda.Core.Util;

namespace Pohoda.Core.Api.UserAccount
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class UserAccountApiClient : ApiClientBase
    {
        private readonly ILorbeVikConnector lorbeVikConnector;

        public UserAccountApiClient(ILorbeVikConnector lorbeVikConnector)
        {
            this.lorbeVikConnector = lorbeVikConnector;
        }


        public async Task<ApiResponse<UserLoginResult>> Login(string username, string password, CancellationToken token = default)
        {
            try
            {
                // The session's auth info is used first; global settings are read only when there
                // is no session or its auth info is null.
                var userAuthInfo = App.TryGetSession()?.UserAuthInfo ?? await SettingsProvider.GlobalSettings.GetCurrentUserAuthInfo();
                // With no stored auth info there is nothing to fall back on, so the given
                // credentials are sent as they are, even if blank.
                if (userAuthInfo == null)
                {
                    //First login
                    return await SendMphLoginRequest(username, password, token);
                }

                // A non-blank user name and password together take precedence over any stored
                // LorbeVik identity.
                var areMphCredentialsProvided = string.IsNullOrWhiteSpace(username) == false && string.IsNullOrWhiteSpace(password) == false;
                if (areMphCredentialsProvided)
                {
                    //login by credentials
                    return await SendMphLoginRequest(username, password, token);
                }

                var areLorbeVikMetadataProvided = string.IsNullOrWhiteSpace(userAuthInfo.LorbeVikId) == false;
                // Without a LorbeVikId the credentials request is still sent, here with at least
                // one blank value.
                if (!areLorbeVikMetadataProvided)
                {
                    return await SendMphLoginRequest(username, password, token);
                }

                //Login by Alredor account
                var loginResult = await lorbeVikConnector.Connect(token, userAuthInfo.LorbeVikId);
                // The connector's outcome is reduced to plain success or error; neither its
                // message nor an ErrorType is carried over.
                return loginResult.IsOk == false
                    ? ApiResponseFactory.CreateError<UserLoginResult>()
                    : ApiResponseFactory.CreateSuccess(new UserLoginResult());
            }
            catch (WebServiceException webEx)
            {
                // Server errors are mapped to login-specific error types and messages rather than
                // propagated.
                return ParseLoginResponseFromWebServiceException(webEx);
            }
            catch (Exception ex)
            {
                // Any other failure becomes a plain error response filled by
                // FillErrorResponseFromException.
                var response = ApiResponseFactory.CreateError<UserLoginResult>();
                FillErrorResponseFromException(response, ex);
                return response;
            }
        }

        /// <summary>
        /// Any exception raised while sending reaches the catch blocks of Login, which awaits this
        /// call inside its try.
        /// </summary>
        private async Task<ApiResponse<UserLoginResult>> SendMphLoginRequest(string username, string password, CancellationToken token)
        {
            var request = new UserLoginRequestDto
            {
                UserName = username,
                Password = password,
                RememberMe = false //RememberMe was removed from login form
            };
            var loginResponse = await SendRequestAsync<string>(request, token);
            // The reply may come back wrapped in double quotes; for example a reply of "ok" with
            // its quotes becomes ok.
            return ApiResponseFactory.CreateSuccess(new UserLoginResult
            {
                Message = UnquoteString(loginResponse),
            });
        }

        /// <summary>
        /// Replays the stored login and password through Login. If both are non-blank this always
        /// takes the credentials path; otherwise Login may go through the LorbeVik connector.
        /// </summary>
        public async Task<ApiResponse<UserLoginResult>> Reauthenticate(CancellationToken token = default)
        {
            var userAuthInfo = App.TryGetSession()?.UserAuthInfo ?? await SettingsProvider.GlobalSettings.GetCurrentUserAuthInfo();

            if (userAuthInfo == null)
            {
                // With no stored auth info, an error response is returned without contacting the
                // server.
                return ApiResponseFactory.CreateError<UserLoginResult>();
            }

            var email = userAuthInfo.Login;
            var password = userAuthInfo.Password;

            return await Login(email, password, token);
        }

        public async Task<ApiResponse<TwoFactorTypeResult>> GetTwoFactorType(CancellationToken token = default)
        {
            try
            {
                var response = await SendRequestAsync(new GetTwoFactorTypeRequestDto(), token);
                var twoFactorTypeResponse = ApiResponseFactory.CreateSuccess(new TwoFactorTypeResult());

                // A numeric Type that is not defined in TwoFactorType falls back to EmailCode
                // instead of failing.
                if (Enum.IsDefined(typeof(TwoFactorType), response.Type))
                {
                    twoFactorTypeResponse.Data.TwoFactorType = (TwoFactorType)response.Type;
                }
                else
                {
                    twoFactorTypeResponse.Data.TwoFactorType = TwoFactorType.EmailCode;
                }
                twoFactorTypeResponse.Data.Message = response.Message;

                return twoFactorTypeResponse;
            }
            catch (Exception ex)
            {
                // When the error response reports no API error, the generic login error message is
                // set so the caller still has text to show.
                var response = CreateErrorResponseFromException<TwoFactorTypeResult>(ex);
                if (!response.HasAnyApiError())
                {
                    response.ErrorMessage = SharedStrings.UnexpectedErrorOccurredDuringLogin;
                }

                return response;
            }
        }

        public async Task<ApiResponse<SecondAuthStepCodeDeliveryToDeviceResult>> DeliverSecondAuthStepCodeToDevice(TwoFactorType twoFactoryType,
            CancellationToken token = default)
        {
            try
            {
                // Provider is sent as the enum member name (the "G" format), so renaming a member
                // changes the value that is sent.
                var request = new SecondAuthStepCodeDeliveryToDeviceRequestDto
                {
                    Provider = twoFactoryType.ToString("G")
                };
                var response = await SendRequestAsync<string>(request, token);
                // The message is unquoted the same way as in SendMphLoginRequest.
                return ApiResponseFactory.CreateSuccess(new SecondAuthStepCodeDeliveryToDeviceResult()
                {
                    Message = UnquoteString(response),
                });
            }
            catch (Exception ex)
            {
                var response = CreateErrorResponseFromException<SecondAuthStepCodeDeliveryToDeviceResult>(ex);
                if (!response.HasAnyApiError())
                {
                    response.ErrorMessage = SharedStrings.UnexpectedErrorOccurredDuringLogin;
                }

                return response;
            }
        }


        public async Task<ApiResponse<UserLoginResult>> LoginByCode(string code, TwoFactorType twoFactorProviderType, CancellationToken token = default)
        {
            try
            {
                var request = new VerifyLoginTwoFactorCodeRequestDto()
                {
                    Code = code,
                    Provider = twoFactorProviderType.ToString("G"),
                    RememberMe = false //RememberMe was removed from login form
                };
                var response = await SendRequestAsync<string>(request, token);
                // Unlike SendMphLoginRequest and DeliverSecondAuthStepCodeToDevice, this reply is
                // stored without unquoting.
                return ApiResponseFactory.CreateSuccess(new UserLoginResult()
                {
                    Message = response
                });
            }
            catch (WebServiceException webEx)
            {
                // Uses the same mapping as Login, so a Conflict here can also report an unverified
                // email or an already logged-in user.
                return ParseLoginResponseFromWebServiceException(webEx);
            }
            catch (Exception ex)
            {
                // Unexpected failures are logged under the method name before a generic message is
                // returned; Login does not log in this case.
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, GetType().Name + ".LoginByCode"));
                var response = ApiResponseFactory.CreateError<UserLoginResult>();
                response.ErrorMessage = SharedStrings.UnexpectedErrorOccurredDuringLogin;
                return response;
            }
        }


        private ApiResponse<UserLoginResult> ParseLoginResponseFromWebServiceException(WebServiceException webEx)
        {
            // Starts as a failure with an empty UserLoginResult, so callers can always read
            // Data.ErrorType; the later branches refine it.
            var response = new ApiResponse<UserLoginResult>()
            {
                IsSuccess = false,
                Data = new UserLoginResult(),

                Exception = webEx,
            };

            // Conflict (409) has its own branch, which always returns before the general parsing
            // below.
            if (webEx.StatusCode == (int)System.Net.HttpStatusCode.Conflict)
            {
                //heuristic - conflict is used to report specific business state
                if (UnquoteString(webEx.ResponseBody) == "RequiresVerification")
                {
                    //2-factor authentication is required
                    response.Data.ErrorType = LoginResponseErrorTypeEnum.TwoFactorAuthenticationRequired;
                }
                else
                {
                    //Some kind of validation error

                    var errorInfoDto = ParseApiErrorInfoDto(webEx.ResponseBody);
                    // When the body cannot be parsed as error info, the generic login error
                    // message is used.
                    if (errorInfoDto != null)
                    {
                        if (errorInfoDto.Message == SharedStrings.UnableToLoginAccountDoesNotHaveVerifiedEmail)
                        {
                            response.Data.ErrorType = LoginResponseErrorTypeEnum.UserEmailNotVerified;
                            response.ErrorMessage = errorInfoDto.Message;
                        }
                        else if (errorInfoDto.Message == SharedStrings.UserAlreadyLoggedInApiMessage)
                        {
                            // An already-logged-in user counts as success, and the server text is
                            // still kept in ErrorMessage.
                            response.IsSuccess = true;
                            response.ErrorMessage = errorInfoDto.Message;
                        }
                        else
                        {
                            response.ErrorMessage = errorInfoDto.Message;
                        }
                    }
                    else
                    {
                        response.ErrorMessage = SharedStrings.UnexpectedErrorOccurredDuringLogin;
                    }
                }

                return response;
            }

            // For any other status, the parsed error info in the body decides the outcome.
            var errorDto = ParseApiErrorInfoDto(webEx.ResponseBody);
            if (errorDto == null)
            {
                response.ErrorMessage = SharedStrings.UnexpectedErrorOccurredDuringLogin;
                return response;
            }

            response.ErrorMessage = errorDto.Message;
            // Matched by exact text; any other wording falls through to the later branches.
            if (errorDto.Message == "Not supported version")
            {
                response.Data.ErrorType = LoginResponseErrorTypeEnum.NotSupportedAppVersion;
                // The server's text is replaced by SharedStrings.NotSupportedVersionInfoMessage.
                response.ErrorMessage = SharedStrings.NotSupportedVersionInfoMessage;
            }
            else if (errorDto.Message == "The request is invalid.")
            {
                // Validation messages under the "model" key are joined, so a list of a and b gives
                // a;b. Without such messages the server's own message is kept.
                var validationError = errorDto.ModelState?.GetValueOrDefault("model");
                if (validationError != null && validationError.Any())
                {
                    response.ErrorMessage = validationError.Join(";");
                }
            }
            else
            {
                // UserNotFound also sets ApiErrorCode, so callers can check the code and not only
                // the message.
                if (errorDto.ExceptionType == ErrorCode.UserNotFound)
                {
                    response.ApiErrorCode = ErrorCode.UserNotFound;
                    response.ErrorMessage = SharedStrings.UserNotFound;
                }
                else
                {
                    response.ErrorMessage = errorDto.Message;
                }
            }

            return response;
        }

        public async Task<ApiResponse<UserInfo>> GetLoggedUserUserInfo(CancellationToken token = default)
        {
            // Unlike the login calls, this goes through the authenticated request helper.
            return await SendAuthenticatedApiRequest(new GetLoggedUserRequestDto(), token);
        }

        /// <summary>
        /// Get current logged user with information about roles for current company (CompanyFirmRoleId).
        /// </summary>
        public async Task<ApiResponse<UserInfo>> GetCurrentUserWithRights(CancellationToken token = default)
        {
            // IncludeCompanyRoles is set to true so the role data for the current company comes
            // back with the user.
            return await SendAuthenticatedApiRequest(new GetCurrentUserRequestDto { IncludeCompanyRoles = true }, token);
        }

        /// <summary>
        /// Company list for currently logged user
        /// </summary>
        public async Task<ApiResponse<List<CompanyGridRowDto>>> GetUserCompanyList(CancellationToken token = default)
        {
            var companyList = await SendAuthenticatedApiRequest(new GetCompanyListRequestDto(), token);
            // A failed response is returned unchanged, with no filtering.
            if (companyList.IsSuccess == false)
            {
                return companyList;
            }

            // Companies that have any DeletedDate are dropped; a null list stays null.
            companyList.Data = companyList.Data?.Where(c => c.DeletedDate == null).ToList();
            return companyList;
        }

        /// <summary>
        /// Logout from MPH and current app unauthorized for alredor account provider and as one for MPH and an combination
        /// </summary>
        public async Task<ApiResponse<string>> LogoutAsync()
        {
            // When neither session nor settings hold an auth info, an error response is returned
            // before logout.
            var userAuthInfo = App.TryGetSession()?.UserAuthInfo ?? await SettingsProvider.GlobalSettings.GetCurrentUserAuthInfo();
            if (userAuthInfo == null)
            {
                // Logout fails early with an error response when no auth info can be found.
                return ApiResponseFactory.CreateError<string>();
            }
            var isLorbeVik = string.IsNullOrWhiteSpace(userAuthInfo.LorbeVikId) == false;
            if (isLorbeVik == false)
            {
                // Accounts without a LorbeVikId log out through the server route; no cancellation
                // token is passed.
                return await SendAuthenticatedApiRequest(new UserLogoutRequestDto());
            }

            // Uses CancellationToken.None because LogoutAsync takes no token.
            var logOutResult = await lorbeVikConnector.Disconnect(CancellationToken.None, userAuthInfo.LorbeVikId);
            // On success, the connector's message becomes the response data.
            return logOutResult.IsOk == false
                ? ApiResponseFactory.CreateError<string>()
                : ApiResponseFactory.CreateSuccess(logOutResult.Message);
        }

        public void ClearCookies()
        {
            // Clears the cookies held by the shared client that GetCommonApiClient returns.
            GetCommonApiClient().ClearCookies();
        }

        private string? UnquoteString(string? str)
        {
            // Removes every leading and trailing double quote, so a value with two quotes at each
            // end comes back bare; null stays null.
            return str?.TrimStart('"').TrimEnd('"');
        }
    }
}
