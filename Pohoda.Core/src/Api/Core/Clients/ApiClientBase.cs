/*
 * Base for API clients that send ServiceStack request DTOs through the shared client from
 * CommonApiClientProvider and wrap each outcome in an ApiResponse. Each call runs inside
 * SendApiRequestWithReauthenticating, which reauthenticates once on a 401 or 500 and repeats the
 * request. A success picks up the server time and rights-modified date that the shared client
 * recorded from its latest response. Any exception that escapes becomes an error response through
 * FillErrorResponseFromException, which sorts it by type, fills the error type, code and user
 * message, and logs it. Callers therefore receive failures as values rather than exceptions.
 */
using MvvmCross;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.UserAccount;
using Pohoda.Core.Constants;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Util;
using ServiceStack;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.Api.Core.Clients
{
    public class ApiClientBase
    {
        /// <summary>
        /// Exceptions that are not retried, and any exception thrown by the retry itself, land in
        /// the catch below and come back as an error ApiResponse&lt;TData&gt;.
        /// </summary>
        protected async Task<ApiResponse<TData>> SendAuthenticatedApiRequest<TData>(IReturn<TData> requestDto, CancellationToken token = default)
        {
            try
            {
                var apiResponse = await SendApiRequestWithReauthenticating(async () =>
                {
                    var data = await SendRequestAsync(requestDto, token);

                    var response = ApiResponseFactory.CreateSuccess(data);
                    // Reads the values the shared client kept from its most recent response, so
                    // this runs straight after the call completes.
                    SaveResponseHeaderValues(response);

                    return response;
                }, token);

                return apiResponse;
            }
            catch(Exception ex)
            {
                return CreateErrorResponseFromException<TData>(ex);
            }
        }

        /// <summary>
        /// Same flow for requests without a response body; the success response carries no data.
        /// </summary>
        protected async Task<ApiResponse> SendAuthenticatedApiRequest(IReturnVoid requestDto, CancellationToken token = default)
        {
            try
            {
                var apiResponse = await SendApiRequestWithReauthenticating(async () =>
                {
                    await SendRequestAsync(requestDto, token);

                    var response = ApiResponseFactory.CreateSuccess();
                    SaveResponseHeaderValues(response);

                    return response;
                }, token);

                return apiResponse;
            }
            catch(Exception ex)
            {
                return CreateErrorResponseFromException(ex);
            }
        }

        /// <summary>
        /// Runs requestFunc at most twice. Only a WebServiceException with status 401 or 500
        /// triggers Reauthenticate, and if that succeeds the request is repeated once and whatever
        /// the repeat throws propagates. Other exceptions, other status codes and a failed
        /// reauthentication rethrow the original exception.
        /// </summary>
        private async Task<TResponse> SendApiRequestWithReauthenticating<TResponse>(Func<Task<TResponse>> requestFunc, CancellationToken token = default)
        {
            try
            {
                var result = await requestFunc.Invoke();
                return result;
            }
            catch(WebServiceException e)
            {
                if(e.StatusCode == 401 || e.StatusCode == 500)
                {
                    var reauthenticateResponse = await Mvx.IoCProvider.Resolve<UserAccountApiClient>().Reauthenticate(token);
                    if(reauthenticateResponse.IsSuccess)
                    {
                        var result = await requestFunc.Invoke();
                        return result;
                    }
                }

                // A bare throw keeps the original exception and stack trace for the caller's error
                // mapping.
                throw;
            }
        }

        /// <summary>
        /// Copies the last-response header values onto the response. A missing rights date becomes
        /// default(DateTimeOffset) through GetValueOrDefault, while ServerTime may stay null.
        /// Company settings receive the server time only once they are initialized; otherwise that
        /// step is skipped.
        /// </summary>
        private void SaveResponseHeaderValues(ApiResponse apiResponse)
        {
            apiResponse.ServerTime = GetCommonApiClient().ServerTimeFromLastResponse;
            apiResponse.UserCompanyRightsModifiedDate = GetCommonApiClient().UserCompanyRightsModifiedDateFromLastResponse.GetValueOrDefault();

            if(SettingsProvider.IsCompanySettingsInitialized)
            {
                SettingsProvider.CompanySettings.SetServerTimeFromLastResponse(apiResponse.ServerTime);
            }
        }

        private ApiResponse CreateErrorResponseFromException(Exception exception)
        {
            var apiResponse = ApiResponseFactory.CreateError();
            FillErrorResponseFromException(apiResponse, exception);
            return apiResponse;
        }

        protected ApiResponse<TData> CreateErrorResponseFromException<TData>(Exception exception)
        {
            var apiResponse = ApiResponseFactory.CreateError<TData>();
            FillErrorResponseFromException(apiResponse, exception);
            return apiResponse;
        }


        /// <summary>
        /// Creates the log entry first, lets the matching branch fill the response (and, for web
        /// service errors, the log entry too), then logs once. An OperationCanceledException that
        /// is not a TaskCanceledException takes the default branch.
        /// </summary>
        protected void FillErrorResponseFromException(ApiResponse apiResponse, Exception exception)
        {
            LoggedError loggedError = CreateLoggedErrorFromException(exception);

            switch (exception)
            {
                case WebServiceException webServiceException:
                    FillErrorResponseFromWebServiceException(apiResponse, webServiceException);
                    FillLoggedErrorByWebServiceException(loggedError, webServiceException);
                    break;

                case AggregateException aggregateException:
                    FillErrorResponseFromAggregateException(apiResponse, aggregateException);
                    break;

                case TaskCanceledException taskCanceledException:
                    FillErrorResponseFromTaskCanceledException(apiResponse, taskCanceledException);
                    break;

                default:
                    FillErrorResponseFromOtherException(apiResponse, exception);
                    break;
            }
            LogProvider.ErrorLog.LogError(loggedError);
        }

        private LoggedError CreateLoggedErrorFromException(Exception exception)
        {
            return LoggedError.Create(exception, $"{GetType().Name}.FillErrorResponseFromException");
        }

        /// <summary>
        /// Adds the server's status description, codes, messages and raw body to the log entry, so
        /// the log keeps the full server reply.
        /// </summary>
        private void FillLoggedErrorByWebServiceException(LoggedError loggedError, WebServiceException webServiceException)
        {
            loggedError.WithErrorProperty(LoggedError.ErrorPropertyKeys.ApiResponse.StatusDescription, webServiceException.StatusDescription);
            loggedError.WithErrorProperty(LoggedError.ErrorPropertyKeys.ApiResponse.ErrorCode, webServiceException.ErrorCode);
            loggedError.WithErrorProperty(LoggedError.ErrorPropertyKeys.ApiResponse.ErrorMessage, webServiceException.ErrorMessage);
            loggedError.WithErrorProperty(LoggedError.ErrorPropertyKeys.ApiResponse.Message, webServiceException.Message);
            loggedError.WithErrorProperty(LoggedError.ErrorPropertyKeys.ApiResponse.ResponseBody, webServiceException.ResponseBody);
        }

        /// <summary>
        /// Maps a server error. A body that is not a readable error DTO gives a generic service
        /// error. Otherwise the server's code and message are used, with &lt;br/&gt; turned into
        /// line breaks, and a few known codes or messages are replaced by localized texts.
        /// </summary>
        private void FillErrorResponseFromWebServiceException(ApiResponse apiResponse, WebServiceException ex)
        {
            var apiErrorInfoDto = ParseApiErrorInfoDto(ex.ResponseBody);

            apiResponse.Exception = ex;

            if(apiErrorInfoDto == null)
            {
                apiResponse.ErrorType = SyncErrorTypeEnum.OtherException;
                apiResponse.ApiErrorCode = ErrorCode.Unknow;
                apiResponse.ErrorMessage = SharedStrings.ErrorService;
                return;
            }

            apiResponse.ErrorType = SyncErrorTypeEnum.ApiError;
            apiResponse.ApiErrorCode = apiErrorInfoDto.ExceptionType.GetValueOrDefault();
            apiResponse.ErrorMessage = apiErrorInfoDto.Message?.Replace("<br/>", Environment.NewLine);

            // Example: status 401 with exactly this denial text gives ErrorCode.Unauthorized and
            // the expired-login message. The checks below still run, so an exception type of
            // NumericalSerieDefinitionNotExist would then replace that message while keeping the
            // code.
            if(ex.StatusCode == 401 && apiErrorInfoDto.Message == "Authorization has been denied for this request.")
            {
                apiResponse.ApiErrorCode = ErrorCode.Unauthorized;
                apiResponse.ErrorMessage = SharedStrings.LoginHasExpiredOnTheServerSignInAgain;
            }

            if(apiErrorInfoDto.ExceptionType == ErrorCode.NumericalSerieDefinitionNotExist)
            {
                apiResponse.ErrorMessage = SharedStrings.CompanyNoNumericalSerie;
            }
            else if(apiErrorInfoDto.Message == "Not supported version")
            {
                // Reached only when the exception type is not the numerical-series one and the
                // message matches this literal exactly. The event is logged before the code and
                // message are replaced.
                LogProvider.EventLog.LogEventNotSupportedAppVersion();

                apiResponse.ApiErrorCode = ErrorCode.NotSupportedAppVersion;
                apiResponse.ErrorMessage = SharedStrings.NotSupportedVersionInfoMessage;
            }
            else if(apiErrorInfoDto.Message == "COMPANY_NOT_FOUND")
            {
                apiResponse.ApiErrorCode = ErrorCode.CompanyNotFound;
                apiResponse.ErrorMessage = SharedStrings.CompanyNotFoundYouWillBeAutomaticallyLoggedOut;
            }
        }

        /// <summary>
        /// Classifies the error by the wrapper and keeps the whole AggregateException. Only the
        /// first inner exception, which is null when there are none, is offered for a
        /// platform-specific message.
        /// </summary>
        private void FillErrorResponseFromAggregateException(ApiResponse apiResponse, AggregateException e)
        {
            Exception firstInnerException = e.InnerExceptions.FirstOrDefault();

            apiResponse.ErrorType = SyncErrorTypeEnum.OtherException;
            apiResponse.ApiErrorCode = ErrorCode.Unknow;
            apiResponse.Exception = e;

            ResolvePlatformSpecificException(apiResponse, firstInnerException);
        }

        /// <summary>
        /// Cancellation gets a dedicated error type, and this method sets no user message.
        /// </summary>
        private void FillErrorResponseFromTaskCanceledException(ApiResponse apiResponse, TaskCanceledException e)
        {
            apiResponse.ErrorType = SyncErrorTypeEnum.TaskCanceledException;
            apiResponse.ApiErrorCode = ErrorCode.Unknow;
            apiResponse.Exception = e;
        }

        /// <summary>
        /// Starts from a generic communication-failure message that the platform service may
        /// replace; ApiErrorCode is not set here.
        /// </summary>
        private void FillErrorResponseFromOtherException(ApiResponse apiResponse, Exception e)
        {
            apiResponse.ErrorType = SyncErrorTypeEnum.OtherException;
            apiResponse.ErrorMessage = SharedStrings.CommunicationWithServerFailed;
            apiResponse.Exception = e;

            ResolvePlatformSpecificException(apiResponse, e);
        }

        /// <summary>
        /// When the platform service returns null, the message already on the response stays.
        /// </summary>
        private void ResolvePlatformSpecificException(ApiResponse apiResponse, Exception exception)
        {
            var platformSpecificExceptionService = Mvx.IoCProvider.Resolve<IPlatformSpecificExceptionService>();
            PlatformSpecificExceptionInfo exceptionInfo = platformSpecificExceptionService.GetPlatformSpecificExceptionInfo(exception);

            if(exceptionInfo == null)
            {
                return;
            }

            apiResponse.ErrorMessage = exceptionInfo.UserReadableMessage;
        }

        /// <summary>
        /// Returns whatever the deserializer yields when it does not throw. When it throws, a body
        /// containing the maintenance text gives a stub DTO with only Message set, which the caller
        /// then treats as an API error; any other body gives null.
        /// </summary>
        protected ApiErrorInfoDto ParseApiErrorInfoDto(string responseBody)
        {
            try
            {
                return Mvx.IoCProvider.Resolve<IJsonSerializationService>().DeserializeFromString<ApiErrorInfoDto>(responseBody);
            }
            catch(Exception)
            {
                if(responseBody.Contains(SharedStrings.ServerMaintenanceMessage))
                {
                    return new ApiErrorInfoDto
                    {
                        Message = SharedStrings.ServeIsUnavailableMessage
                    };
                }

                return null;
            }
        }

        /// <summary>
        /// All requests go through the single shared client held by CommonApiClientProvider, which
        /// creates it on first use.
        /// </summary>
        protected ICommonApiClient GetCommonApiClient()
        {
            return CommonApiClientProvider.CommonApiClient;
        }

        /// <summary>
        /// Virtual, so a subclass can change how typed requests are sent; the void overload below
        /// is not virtual.
        /// </summary>
        protected virtual Task<TResponse> SendRequestAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken token = default)
        {
            return GetCommonApiClient().SendRequestAsync(requestDto, token);
        }

        protected Task SendRequestAsync(IReturnVoid requestDto, CancellationToken token = default)
        {
            return GetCommonApiClient().SendRequestAsync(requestDto, token);
        }
    }
}
