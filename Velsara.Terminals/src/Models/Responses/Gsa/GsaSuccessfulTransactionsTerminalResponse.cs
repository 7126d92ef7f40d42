/*
 * Parses a G-sa reply that lists successful transactions into a public list and marks success from
 * the HTTP status. The raw text is recorded first for logging, a status outside OK and Accepted
 * produces a user message and a log line, and exceptions from parsing or elsewhere go to the catch
 * with a generic message.
 */
using Velsara.Terminals.Models.Datas.GsaProtocol.Response;
using Velsara.Terminals.Resources;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.Responses.Gsa
{
    /// <summary>
    /// Ответ терминала на запрос списка транзакций.
    /// </summary>
    internal class GsaSuccessfulTransactionsTerminalResponse : GsaTerminalResponseBase
    {
        /// <summary>
        /// Set before the status check, so it may hold data even when Success is false.
        /// </summary>
        public List<GsaSuccessfulTransactionsTerminalResponseData> GsaTransactionsTerminalResponseDataList { get; private set; }

        public override void ProcessesResponse(HttpStatusCode httpStatusCode, string responseAsText, string requestApiFunctionName)
        {
            try
            {
                // Необходимо установить до основной обработки.
                SetProcessesResponseResult(responseAsText, DateTimeOffset.Now, requestApiFunctionName);

                // The body must be a JSON array: an object or non-JSON text throws into the catch,
                // empty text gives null, and "[]" gives an empty list.
                GsaTransactionsTerminalResponseDataList = JsonConvert.DeserializeObject<List<GsaSuccessfulTransactionsTerminalResponseData>>(responseAsText);

                // В файле документации терминала указаны только два успешных кода. !!!Нельзя изменять условия!!!
                if (httpStatusCode.NotIn(HttpStatusCode.OK, HttpStatusCode.Accepted))
                {
                    ResponseMessageForUser = GsaTransactionsTerminalResponseDataList == null
                        ? TryGetGsaErrorMessageTerminalResponseData(responseAsText)
                        : Strings.FailedToGetListOfSuccessfulTransactions;
                    LogMessage.Add($"{nameof(GsaSuccessfulTransactionsTerminalResponse)}.{nameof(ProcessesResponse)}() : {nameof(httpStatusCode)}={httpStatusCode}, {nameof(responseAsText)}={responseAsText}");
                    return;
                }

                // OK or Accepted succeed even with a null list, for example from an empty body, so
                // readers must handle null.
                Success = true;
            }
            catch (Exception e)
            {
                LogMessage.Add($"{nameof(GsaSuccessfulTransactionsTerminalResponse)}.{nameof(ProcessesResponse)}() exception : {e.Message}");
                ResponseMessageForUser = Strings.FailedToProcessResponseFromTerminal;
            }
        }
    }
}
