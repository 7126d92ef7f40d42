/*
 * Interprets a G-sa start-payment reply and keeps the terminal's TransactionId only when the
 * payment really started. Success needs status OK together with a parsed IsStarted of true. Every
 * other outcome sets Success false and picks a user message from the status and body: busy for
 * Accepted, an error-body or fixed text for BadRequest, and a retry text otherwise. All outcomes
 * except Accepted end with a log line.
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
    /// Ответ терминала на запрос начала оплаты.
    /// </summary>
    internal class GsaStartPaymentTerminalResponse : GsaTerminalResponseBase
    {
        /// <summary>
        /// Filled only on the success path, so it stays null on every failure.
        /// </summary>
        public string TransactionId { get; private set; }

        public override void ProcessesResponse(HttpStatusCode httpStatusCode, string responseAsText, string requestApiFunctionName)
        {
            try
            {
                // Необходимо установить до основной обработки.
                SetProcessesResponseResult(responseAsText, DateTimeOffset.Now, requestApiFunctionName);

                GsaStartPaymentTerminalResponseData gsaStartPaymentTerminalResponseData = JsonConvert.DeserializeObject<GsaStartPaymentTerminalResponseData>(responseAsText);

                // Accepted with IsStarted true, or OK with a null body, does not succeed and falls
                // through to the failure handling below.
                if (httpStatusCode.In(HttpStatusCode.OK) && gsaStartPaymentTerminalResponseData?.IsStarted == true)
                {
                    TransactionId = gsaStartPaymentTerminalResponseData.TransactionId;
                    Success = true;
                    return;
                }

                Success = false;
                // Accepted means the terminal is busy, and this path returns early without writing
                // a log line.
                if (httpStatusCode.In(HttpStatusCode.Accepted))
                {
                    ResponseMessageForUser = Strings.ThePaymentTerminalIsBusyPleaseResendThePaymentLater;
                    return;
                }
                // On BadRequest a null body tries the error-body reader, which may return empty,
                // while IsStarted false gets the fixed retry text.
                if (httpStatusCode.In(HttpStatusCode.BadRequest))
                {
                    if (gsaStartPaymentTerminalResponseData == null)
                    {
                        ResponseMessageForUser = TryGetGsaErrorMessageTerminalResponseData(responseAsText);
                    }
                    else if (!gsaStartPaymentTerminalResponseData.IsStarted)
                    {
                        ResponseMessageForUser = Strings.FailedToInitiatePaymentTransactionPleaseResendThePaymentLater;
                    }
                }

                // Catches the remaining cases, such as other statuses, OK without IsStarted, or an
                // empty error-body message, so every failure reaching here carries text.
                if (ResponseMessageForUser.IsNullOrWhiteSpace())
                    ResponseMessageForUser = Strings.FailedToInitiatePaymentTransactionPleaseResendThePaymentLater;

                // The log entry starts with the chosen user message and adds the status and raw
                // text.
                LogMessage.Add($"{ResponseMessageForUser} HttpStatusCode = {httpStatusCode}. ResponseText = {responseAsText}");
            }
            catch (Exception e)
            {
                LogMessage.Add($"{nameof(GsaStartPaymentTerminalResponse)}.{nameof(ProcessesResponse)}() exception : {e.Message}");
                ResponseMessageForUser = Strings.FailedToInitiatePaymentTransactionPleaseResendThePaymentLater;
            }
        }
    }
}
