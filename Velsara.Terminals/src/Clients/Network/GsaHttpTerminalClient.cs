/*
 * Sends requests to a payment terminal's HTTP API through one HttpClient shared by every instance,
 * and fills a response object supplied by the caller. The URL combines the client's IpAddress and
 * Port with the request's ApiPath. HasCommunicationError screens the status code before the body
 * is read and passed to the response's ProcessesResponse. Failures are recorded on the response
 * rather than thrown, except that a GET taking longer than five seconds raises a TimeoutException
 * to the caller.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Velsara.Common.Extensions;
using Velsara.Terminals.Models.Log;
using Velsara.Terminals.Models.Requests.Gsa;
using Velsara.Terminals.Models.Responses.Gsa;
using Velsara.Terminals.Resources;

namespace Velsara.Terminals.Clients.Network
{
    internal class GsaHttpTerminalClient : TerminalClientBase<IGsaTerminalRequest, GsaTerminalResponseBase, GsaResponseContainer>
    {
        private const int DefaultGetRequestTimeout = 5000;

        /// <summary>
        /// Static, so connections are pooled across all instances and calls; no base address or
        /// timeout is set on it here.
        /// </summary>
        private static readonly HttpClient HttpClient = new HttpClient();

        protected override CommunicationTypeEnum CommunicationType => CommunicationTypeEnum.HttpClient;

        /// <summary>
        /// The POST is not raced against a delay, so only HttpClient's own timeout limits it. Any
        /// exception, including a malformed URL from GetRequestUrl, marks the response failed and
        /// adds a log entry.
        /// </summary>
        public async Task ProcessPostRequest(IGsaTerminalRequest gsaTerminalRequest, IGsaTerminalResponse gsaTerminalResponse)
        {
            try
            {
                var requestUrl = GetRequestUrl(gsaTerminalRequest);
                var content = gsaTerminalRequest.GetStringContent();

                LogRequest(gsaTerminalRequest);

                using (var httpResponseMessage = await HttpClient.PostAsync(requestUrl, content).ConfigureAwait(false))
                {
                    // When a status is screened out, the method returns early, so the body is
                    // never read and the response is not logged.
                    if (HasCommunicationError(httpResponseMessage, gsaTerminalResponse))
                    {
                        return;
                    }

                    var responseBody = await httpResponseMessage.Content.ReadAsStringAsync();

                    gsaTerminalResponse.ProcessesResponse(httpResponseMessage.StatusCode, responseBody, gsaTerminalRequest.ApiFunctionName);

                    LogResponse(gsaTerminalResponse);
                }
            }
            catch (Exception exception)
            {
                gsaTerminalResponse.Success = false;
                gsaTerminalResponse.ResponseMessageForUser = Strings.SendRequestFailed;
                gsaTerminalResponse.LogMessage.Add($"{nameof(GsaHttpTerminalClient)}.{nameof(ProcessPostRequest)}() exception : {exception.Message}");
            }
        }

        /// <summary>
        /// The request is logged before its URL is built, so a request whose URL fails the format
        /// check still appears in the log.
        /// </summary>
        public async Task ProcessGetRequest(IGsaTerminalRequest gsaTerminalRequest, IGsaTerminalResponse gsaTerminalResponse)
        {
            try
            {
                LogRequest(gsaTerminalRequest);

                var requestUrl = GetRequestUrl(gsaTerminalRequest);

                var mainTask = HttpClient.GetAsync(new Uri(requestUrl));
                var timeoutTask = Task.Delay(DefaultGetRequestTimeout);

                // On timeout the GET keeps running in the background; only its later errors are
                // observed.
                if ((await Task.WhenAny(mainTask, timeoutTask).ConfigureAwait(false)) == timeoutTask)
                {
                    mainTask.IgnoreErrorsUntilCompleted();
                    throw new TimeoutException(Strings.SendRequestFailedWithinTimeout);
                }

                // mainTask has already completed, so Result does not block. A faulted GET throws
                // an AggregateException here, which the general catch handles.
                using (var httpResponseMessage = mainTask.Result)
                {
                    if (HasCommunicationError(httpResponseMessage, gsaTerminalResponse))
                    {
                        return;
                    }

                    var responseBody = await httpResponseMessage.Content.ReadAsStringAsync();

                    gsaTerminalResponse.ProcessesResponse(httpResponseMessage.StatusCode, responseBody, gsaTerminalRequest.ApiFunctionName);

                    LogResponse(gsaTerminalResponse);
                }
            }
            catch (TimeoutException)
            {
                // Rethrown so that the caller handles GET timeouts; otherwise the general catch
                // below would record them on the response instead.
                throw;
            }
            catch (Exception exception)
            {
                gsaTerminalResponse.Success = false;
                gsaTerminalResponse.ResponseMessageForUser = Strings.SendRequestFailed;
                gsaTerminalResponse.LogMessage.Add($"{nameof(GsaHttpTerminalClient)}.{nameof(ProcessGetRequest)}() exception : {exception.Message}");
            }
        }

        /// <summary>
        /// Check status code,for error statuses sets probable error Reason from invalid status code message.
        /// </summary>
        private bool HasCommunicationError(HttpResponseMessage httpResponseMessage, IGsaTerminalResponse gsaTerminalResponse)
        {
            // Only 200 passes straight through. A 401 or 500 sets a failure message and stops
            // processing. Any other code, such as 404, returns false, so the body is still read
            // and processed together with that status code.
            if (httpResponseMessage.StatusCode.In(HttpStatusCode.OK))
            {
                return false;
            }

            if (httpResponseMessage.StatusCode.In(HttpStatusCode.Unauthorized))
            {
                gsaTerminalResponse.Success = false;

                gsaTerminalResponse.ResponseMessageForUser = Strings.ThePaymentTerminalReportsThatTheUserIsNotAuthorized;

                return true;
            }

            if (httpResponseMessage.StatusCode.NotIn(HttpStatusCode.InternalServerError))
            {
                return false;
            }

            gsaTerminalResponse.Success = false;

            gsaTerminalResponse.ResponseMessageForUser = Strings.ThereWasServerErrorOnThePaymentTerminal;

            return true;
        }

        /// <summary>
        /// Creates request url with apiPath, ipAddress and port.
        /// </summary>
        private string GetRequestUrl(IGsaTerminalRequest gsaTerminalRequest)
        {
            // Always plain HTTP; the ApiPath is appended after a single slash.
            var requestUrl = $"http://{IpAddress}:{Port}/{gsaTerminalRequest.ApiPath}";

            // Bad host or path text, such as an ApiPath containing a space, fails this check and
            // throws an HttpRequestException. The callers' catch blocks turn that into a failed
            // response.
            if (!Uri.IsWellFormedUriString(requestUrl, UriKind.Absolute))
            {
                throw new HttpRequestException(Strings.IncorrectUrlFormatPleaseCheckYourTerminalSettings);
            }

            return requestUrl;
        }
    }
}
