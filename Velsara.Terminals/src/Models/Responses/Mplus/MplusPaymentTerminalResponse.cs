/*
 * Turns a JSON payment reply from the terminal into Success, TransactionId and a user message, and
 * keeps the parsed data for callers. A deserialization exception, a null result or a reported
 * failure each logs and returns early. The finally block still calls SetProcessesResponseResult
 * with the raw text on every path. It passes the terminal's transaction time when that was read,
 * and the current time otherwise.
 */
using System;
using Velsara.Terminals.Models.Datas.MplusProtocol.Response;
using Velsara.Terminals.Resources;
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.Responses.Mplus
{
    internal class MplusPaymentTerminalResponse : MplusTerminalResponseBase
    {
        public MplusPaymentTerminalResponseData MplusPaymentTerminalResponseData { get; private set; }

        public override void ProcessesResponse(string responseAsText, string operationName)
        {
            DateTime? dateTimeFromResponse = default;
            try
            {
                MplusPaymentTerminalResponseData = JsonConvert.DeserializeObject<MplusPaymentTerminalResponseData>(responseAsText);

                if (MplusPaymentTerminalResponseData == null)
                {
                    Success = false;
                    LogMessage.Add($"{nameof(MplusPaymentTerminalResponse)}.{nameof(ProcessesResponse)}() responseAsText={responseAsText}.");
                    ResponseMessageForUser = Strings.FailedToProcessPaymentResponseFromTerminal;
                    return;
                }

                if (!MplusPaymentTerminalResponseData.IsResultSuccess)
                {
                    Success = false;
                    LogMessage.Add($"{nameof(MplusPaymentTerminalResponse)}.{nameof(ProcessesResponse)}() responseAsText={responseAsText}.");
                    // On a reported failure, the terminal's own code and message go to the base
                    // check instead of a fixed failure text.
                    CheckStandardResponseCodeAndMessage(MplusPaymentTerminalResponseData.ResponseCode, MplusPaymentTerminalResponseData.ResponseMessage);
                    return;
                }
                // A successful result flagged as a reversal still counts as a failure.
                // IsResultSuccess true with Reversal true gives Success false, yet TransactionId
                // and the time are still stored.
                Success = MplusPaymentTerminalResponseData.IsResultSuccess && !MplusPaymentTerminalResponseData.Reversal;
                TransactionId = MplusPaymentTerminalResponseData.TransactionId;
                dateTimeFromResponse = MplusPaymentTerminalResponseData.TransactionTimeAsDateTime;
            }
            catch (Exception ex)
            {
                LogMessage.Add($"{nameof(MplusPaymentTerminalResponse)}.{nameof(ProcessesResponse)}() exception : {ex.Message}");
                ResponseMessageForUser = Strings.FailedToProcessPaymentResponseFromTerminal + ex.Message;
                return;
            }
            finally
            {
                SetProcessesResponseResult(responseAsText, dateTimeFromResponse ?? DateTimeOffset.Now, operationName);
            }
        }
    }
}
