/*
 * Reads a G-sa terminal-state reply and exposes the terminal's online state through IsOnline. The
 * raw text is recorded first, a status outside OK and Accepted sets a user message and a log line,
 * and exceptions go to the catch. Here Success means the reply was handled with an accepted
 * status, while IsOnline carries the state itself.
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
    /// Ответ терминала на запрос о текущем состоянии терминала.
    /// </summary>
    internal class GsaTerminalTerminalResponse : GsaTerminalResponseBase
    {
        /// <summary>
        /// Keeps its default value on every failure path, because it is only assigned after the
        /// status check passes.
        /// </summary>
        public GsaIsOnlineEnum IsOnline { get; private set; }

        public override void ProcessesResponse(HttpStatusCode httpStatusCode, string responseAsText, string requestApiFunctionName)
        {
            try
            {
                // Необходимо установить до основной обработки.
                SetProcessesResponseResult(responseAsText, DateTimeOffset.Now, requestApiFunctionName);

                // Non-JSON text throws here, so an unparseable reply is reported by the catch.
                GsaTerminalTerminalResponseData gsaTerminalTerminalResponseData = JsonConvert.DeserializeObject<GsaTerminalTerminalResponseData>(responseAsText);

                // В файле документации терминала указаны только два успешных кода. !!!Нельзя изменять условия!!!
                if (httpStatusCode.NotIn(HttpStatusCode.OK, HttpStatusCode.Accepted))
                {
                    ResponseMessageForUser = gsaTerminalTerminalResponseData == null
                        ? TryGetGsaErrorMessageTerminalResponseData(responseAsText)
                        : Strings.FailedToGetTerminalStateInformation;
                    LogMessage.Add($"{nameof(GsaTerminalTerminalResponse)}.{nameof(ProcessesResponse)}() : {nameof(httpStatusCode)}={httpStatusCode}, {nameof(responseAsText)}={responseAsText}");
                    return;
                }

                // A null body on OK or Accepted maps to GsaIsOnlineEnum.Error yet still sets
                // Success true.
                IsOnline = gsaTerminalTerminalResponseData?.GsaIsOnline ?? GsaIsOnlineEnum.Error;
                Success = true;
            }
            catch (Exception e)
            {
                LogMessage.Add($"{nameof(GsaTerminalTerminalResponse)}.{nameof(ProcessesResponse)}() exception : {e.Message}");
                ResponseMessageForUser = Strings.FailedToProcessTerminalConnectionCheckResponse;
            }
        }
    }
}
