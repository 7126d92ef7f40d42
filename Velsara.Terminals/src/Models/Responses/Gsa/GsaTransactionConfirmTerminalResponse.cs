/*
 * Interprets a G-sa confirmation reply by checking status codes in a fixed order. NotFound is
 * handled first as "no pending transaction". Then any status outside OK and Accepted is treated as
 * a failure with a user message and a log line. Finally, on OK or Accepted, Success comes from the
 * body's IsConfirmed flag.
 */
using Velsara.Terminals.Models.Datas.GsaProtocol.Response;
using Velsara.Terminals.Resources;
using Velsara.Common.Extensions;
using System;
using System.Net;
using Newtonsoft.Json;
using Velsara.Terminals.Enums.Gsa;

namespace Velsara.Terminals.Models.Responses.Gsa
{
    /// <summary>
    /// Ответ терминала на запрос о подтверждении дейтсвий.
    /// </summary>
    internal class GsaTransactionConfirmTerminalResponse : GsaTerminalResponseBase
    {
        public override void ProcessesResponse(HttpStatusCode httpStatusCode, string responseAsText, string requestApiFunctionName)
        {
            try
            {
                // Необходимо установить до основной обработки.
                SetProcessesResponseResult(responseAsText, DateTimeOffset.Now, requestApiFunctionName);

                GsaTransactionConfirmTerminalResponseData gsaTransactionConfirmTerminalResponseData = JsonConvert.DeserializeObject<GsaTransactionConfirmTerminalResponseData>(responseAsText);

                // Нет ожидающих подтверждения транзакций.
                if (httpStatusCode.In(HttpStatusCode.NotFound))
                {
                    // Success is set false explicitly here and on the next failure path, rather
                    // than relying on its initial value.
                    Success = false;
                    ResponseMessageForUser = Strings.NoTransactionFoundToConfirmPaymentHasNotBeenMade;
                    LogMessage.Add($"{nameof(GsaTransactionConfirmTerminalResponse)}.{nameof(ProcessesResponse)}() : {nameof(httpStatusCode)}={httpStatusCode}, {nameof(responseAsText)}={responseAsText}");
                    return;
                }

                // В файле документации терминала указаны только два успешных кода. !!!Нельзя изменять условия!!!
                if (httpStatusCode.NotIn(HttpStatusCode.OK, HttpStatusCode.Accepted))
                {
                    Success = false;
                    ResponseMessageForUser = gsaTransactionConfirmTerminalResponseData == null
                        ? TryGetGsaErrorMessageTerminalResponseData(responseAsText)
                        : Strings.FailedToGetPaymentConfirmationInformationOnTheTerminal;
                    LogMessage.Add($"{nameof(GsaTransactionConfirmTerminalResponse)}.{nameof(ProcessesResponse)}() : {nameof(httpStatusCode)}={httpStatusCode}, {nameof(responseAsText)}={responseAsText}");
                    return;
                }

                // A null body or an IsConfirmed of false leaves Success false and sets no user
                // message.
                Success = gsaTransactionConfirmTerminalResponseData?.IsConfirmed ?? false;
            }
            catch (Exception e)
            {
                LogMessage.Add($"{nameof(GsaTransactionConfirmTerminalResponse)}.{nameof(ProcessesResponse)}() exception : {e.Message}");
                ResponseMessageForUser = Strings.FailedToGetPaymentConfirmationInformationOnTheTerminal;
            }
        }
    }
}
