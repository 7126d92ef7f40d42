/*
 * Turns a JSON reply to a reversal-by-id request into Success, TransactionId and a user message,
 * keeping the parsed data in a settable property. A null or unsuccessful result logs the raw text,
 * sets the cancel-failure text and forwards the terminal's code and message. An exception appends
 * its message to that text instead. The finally block runs SetProcessesResponseResult on every
 * path, with the terminal's time or, failing that, the current time.
 */
using System;
using Velsara.Terminals.Models.Datas.MplusProtocol.Response;
using Velsara.Terminals.Resources;
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.Responses.Mplus
{
    internal class MplusReversalByIdTerminalResponse : MplusTerminalResponseBase
    {
        public MplusReversalByIdTerminalResponseData MplusReversalByIdTerminalResponseData { get; set; }

        public override void ProcessesResponse(string responseAsText, string operationName)
        {
            DateTime? dateTimeFromResponse = default;
            try
            {
                MplusReversalByIdTerminalResponseData = JsonConvert.DeserializeObject<MplusReversalByIdTerminalResponseData>(responseAsText);

                if (MplusReversalByIdTerminalResponseData == null || !MplusReversalByIdTerminalResponseData.IsResultSuccess)
                {
                    Success = false;
                    LogMessage.Add($"{nameof(MplusReversalByIdTerminalResponse)}.{nameof(ProcessesResponse)}() responseAsText={responseAsText}.");
                    ResponseMessageForUser = Strings.FailedToProcessCancelLastTransaction;
                    // The null-conditional reads pass empty strings when deserialization yielded
                    // null, so the base check never receives a null code or message.
                    CheckStandardResponseCodeAndMessage(MplusReversalByIdTerminalResponseData?.ResponseCode ?? string.Empty,
                        MplusReversalByIdTerminalResponseData?.ResponseMessage ?? string.Empty);
                    return;
                }
                // Here Reversal must be true, the opposite of payment handling. IsResultSuccess
                // true with Reversal false gives Success false.
                Success = MplusReversalByIdTerminalResponseData.IsResultSuccess && MplusReversalByIdTerminalResponseData.Reversal;
                TransactionId = MplusReversalByIdTerminalResponseData.TransactionId;
                dateTimeFromResponse = MplusReversalByIdTerminalResponseData.TransactionTimeAsDateTime;
            }
            catch (Exception ex)
            {
                LogMessage.Add($"{nameof(MplusReversalByIdTerminalResponse)}.{nameof(ProcessesResponse)}() exception : {ex.Message}");
                ResponseMessageForUser = Strings.FailedToProcessCancelLastTransaction + ex.Message;
                return;
            }
            finally
            {
                SetProcessesResponseResult(responseAsText, dateTimeFromResponse ?? DateTimeOffset.Now, operationName);
            }
        }
    }
}
