/*
 * Parses a G-sa last-transaction reply into a public data object and marks success from the HTTP
 * status alone. The raw text is recorded first for logging, a status outside OK and Accepted fills
 * a user message and a log line, and exceptions fall to the catch.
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
    /// Ответ терминала на запрос сведений о последней транзакции.
    /// </summary>
    internal class GsaLastTransactionTerminalResponse : GsaTerminalResponseBase
    {
        /// <summary>
        /// Set before the status check, so it can be non-null while Success is false.
        /// </summary>
        public GsaLastTransactionTerminalResponseData GsaLastTransactionTerminalResponseData { get; private set; }

        public override void ProcessesResponse(HttpStatusCode httpStatusCode, string responseAsText, string requestApiFunctionName)
        {
            try
            {
                // Необходимо установить до основной обработки.
                SetProcessesResponseResult(responseAsText, DateTimeOffset.Now, requestApiFunctionName);

                // Non-JSON text throws here and goes to the catch, whatever the status was.
                GsaLastTransactionTerminalResponseData = JsonConvert.DeserializeObject<GsaLastTransactionTerminalResponseData>(responseAsText);

                // В файле документации терминала указаны только два успешных кода. !!!Нельзя изменять условия!!!
                if (httpStatusCode.NotIn(HttpStatusCode.OK, HttpStatusCode.Accepted))
                {
                    ResponseMessageForUser = GsaLastTransactionTerminalResponseData == null
                        ? TryGetGsaErrorMessageTerminalResponseData(responseAsText)
                        : Strings.FailedToGetLastTransactionInformation;
                    LogMessage.Add($"{nameof(GsaLastTransactionTerminalResponse)}.{nameof(ProcessesResponse)}() : {nameof(httpStatusCode)}={httpStatusCode}, {nameof(responseAsText)}={responseAsText}");
                    return;
                }

                // Any OK or Accepted status counts as success here, even when the body parsed to
                // null.
                Success = true;
            }
            catch (Exception e)
            {
                LogMessage.Add($"{nameof(GsaLastTransactionTerminalResponse)}.{nameof(ProcessesResponse)}() exception : {e.Message}");
                ResponseMessageForUser = Strings.FailedToProcessResponseFromTerminal;
            }
        }
    }
}
