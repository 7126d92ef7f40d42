/*
 * Parses a JSON connection-check reply from the terminal into a Success flag and a user message.
 * The raw text is recorded first through the base SetProcessesResponseResult and then deserialized
 * with Json.NET. A null result or any exception leaves the connection-check failure text for the
 * user and adds a log entry.
 */
using System;
using Velsara.Terminals.Models.Datas.MplusProtocol.Response;
using Velsara.Terminals.Resources;
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.Responses.Mplus
{
    internal class MplusHandshakeTerminalResponse : MplusTerminalResponseBase
    {
        public override void ProcessesResponse(string responseAsText, string operationName)
        {
            try
            {
                SetProcessesResponseResult(responseAsText, DateTimeOffset.Now, operationName);
                var mplusHandshakeTerminalResponseData = JsonConvert.DeserializeObject<MplusHandshakeTerminalResponseData>(responseAsText);

                if (mplusHandshakeTerminalResponseData == null)
                {
                    Success = false;
                    LogMessage.Add($"{nameof(MplusHandshakeTerminalResponse)}.{nameof(ProcessesResponse)}() responseAsText={responseAsText}.");
                    ResponseMessageForUser = Strings.FailedToProcessTerminalConnectionCheckResponse;
                    return;
                }

                // Appends the terminal's united code to whatever message the earlier base call
                // left, giving for example "... ResponseCode=12". The pass or fail decision comes
                // only from IsResultSuccess.
                ResponseMessageForUser = $"{ResponseMessageForUser} ResponseCode={mplusHandshakeTerminalResponseData.UnitedResponseCode}";
                Success = mplusHandshakeTerminalResponseData.IsResultSuccess;
            }
            catch (Exception ex)
            {
                LogMessage.Add($"{nameof(MplusHandshakeTerminalResponse)}.{nameof(ProcessesResponse)}() exception : {ex.Message}");
                ResponseMessageForUser = Strings.FailedToProcessTerminalConnectionCheckResponse;
                return;
            }
        }
    }
}
