/*
 * Turns a G-sa terminal-info HTTP reply into the shared response state by recording the raw text
 * for logging, parsing the JSON body and deciding Success from the status and the parsed terminal
 * id. Any exception, including one from parsing non-JSON text, ends in the catch with a generic
 * user message.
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
    /// Ответ терминала на запрос сведений о терминале.
    /// </summary>
    internal class GsaInfoTerminalResponse : GsaTerminalResponseBase
    {
        public override void ProcessesResponse(HttpStatusCode httpStatusCode, string responseAsText, string requestApiFunctionName)
        {
            try
            {
                // Необходимо установить до основной обработки.
                SetProcessesResponseResult(responseAsText, DateTimeOffset.Now, requestApiFunctionName);

                // Parsing runs before the status check, so an error reply whose body is not valid
                // JSON throws here and is reported by the catch, not by the status branch.
                GsaInfoTerminalResponseData gsaInfoSetterResponse = JsonConvert.DeserializeObject<GsaInfoTerminalResponseData>(responseAsText);

                // В файле документации терминала указаны только два успешных кода. !!!Нельзя изменять условия!!!
                if (httpStatusCode.NotIn(HttpStatusCode.OK, HttpStatusCode.Accepted))
                {
                    // A null parse, for example from empty text, falls back to the error-body
                    // reader, which returns an empty string when it finds nothing.
                    ResponseMessageForUser = gsaInfoSetterResponse == null
                        ? TryGetGsaErrorMessageTerminalResponseData(responseAsText)
                        : Strings.FailedToGetTerminalInformation;
                    LogMessage.Add($"{nameof(GsaInfoTerminalResponse)}.{nameof(ProcessesResponse)}() : {nameof(httpStatusCode)}={httpStatusCode}, {nameof(responseAsText)}={responseAsText}");
                    return;
                }

                // Both a parsed body and a non-blank TerminalId are needed, so a 200 reply with a
                // blank TerminalId stays unsuccessful and sets no user message.
                Success = gsaInfoSetterResponse != null && !gsaInfoSetterResponse.TerminalId.IsNullOrWhiteSpace();
            }
            catch (Exception e)
            {
                LogMessage.Add($"{nameof(GsaInfoTerminalResponse)}.{nameof(ProcessesResponse)}() exception : {e.Message}");
                ResponseMessageForUser = Strings.FailedToProcessTerminalConnectionCheckResponse;
            }
        }
    }
}
