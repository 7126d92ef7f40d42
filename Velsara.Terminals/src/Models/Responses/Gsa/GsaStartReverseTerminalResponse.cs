/*
 * Interprets a G-sa reply to a request that cancels the last transaction, using the same body
 * shape and decision rules as the start-payment reply. Success and the returned TransactionId need
 * status OK with IsStarted true. Other outcomes set Success false and give either a busy message
 * for Accepted, an error-body message for a BadRequest with a null body, or the fixed
 * cancellation-failed text, with a log line on all of them except Accepted.
 */
using Velsara.Terminals.Models.Datas.GsaProtocol.Response;
using Velsara.Terminals.Resources;
using Velsara.Common.Extensions;
using System;
using System.Net;
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.Responses.Gsa
{
    /// <summary>
    /// Ответ терминала на запрос отмены последней транзакции.
    /// </summary>
    internal class GsaStartReverseTerminalResponse : GsaTerminalResponseBase
    {
        /// <summary>
        /// Set only when the cancellation started, otherwise left null.
        /// </summary>
        public string TransactionId { get; private set; }

        public override void ProcessesResponse(HttpStatusCode httpStatusCode, string responseAsText, string requestApiFunctionName)
        {
            try
            {
                // Необходимо установить до основной обработки.
                SetProcessesResponseResult(responseAsText, DateTimeOffset.Now, requestApiFunctionName);

                // The reversal reply is read into the start-payment data type, so its IsStarted
                // flag decides whether the cancellation began.
                GsaStartPaymentTerminalResponseData gsaStartPaymentTerminalResponseData = JsonConvert.DeserializeObject<GsaStartPaymentTerminalResponseData>(responseAsText);

                // Only OK together with IsStarted true succeeds; Accepted or a null body fall
                // through.
                if (httpStatusCode.In(HttpStatusCode.OK) && gsaStartPaymentTerminalResponseData?.IsStarted == true)
                {
                    TransactionId = gsaStartPaymentTerminalResponseData.TransactionId;
                    Success = true;
                    return;
                }

                Success = false;
                // A busy terminal returns early with a retry-later cancellation message and no log
                // line.
                if (httpStatusCode.In(HttpStatusCode.Accepted))
                {
                    ResponseMessageForUser = Strings.ThePaymentTerminalIsBusyPleaseCancelThePaymentLater;
                    return;
                }
                // BadRequest with a null body uses the error-body text, which may be empty;
                // IsStarted false uses the fixed cancellation-failed text.
                if (httpStatusCode.In(HttpStatusCode.BadRequest))
                {
                    if (gsaStartPaymentTerminalResponseData == null)
                    {
                        ResponseMessageForUser = TryGetGsaErrorMessageTerminalResponseData(responseAsText);
                    }
                    else if (!gsaStartPaymentTerminalResponseData.IsStarted)
                    {
                        ResponseMessageForUser = Strings.FailedToStartCancelPaymentTheCancellationOfThePaymentHasNotBeenMade;
                    }
                }

                // Anything still without a message, such as another status or an empty error-body
                // text, gets the fixed cancellation-failed text before logging.
                if (ResponseMessageForUser.IsNullOrWhiteSpace())
                    ResponseMessageForUser = Strings.FailedToStartCancelPaymentTheCancellationOfThePaymentHasNotBeenMade;

                LogMessage.Add($"{ResponseMessageForUser} HttpStatusCode = {httpStatusCode}. ResponseText = {responseAsText}");
            }
            catch (Exception e)
            {
                LogMessage.Add($"{nameof(GsaStartPaymentTerminalResponse)}.{nameof(ProcessesResponse)}() exception : {e.Message}");
                ResponseMessageForUser = Strings.FailedToStartCancelPaymentTheCancellationOfThePaymentHasNotBeenMade;
            }
        }
    }
}
