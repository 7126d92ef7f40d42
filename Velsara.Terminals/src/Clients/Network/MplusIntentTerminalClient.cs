/*
 * Sends an Mplus request as XML through the direct payment terminal service. It reports the
 * outcome by filling a response object supplied by the caller. The flow matches the Mpas client
 * except for the protocol. InitializeClient must run first so the service is stored from the
 * settings. A null or not-OK result and any exception thrown inside the send set Success to false
 * and record a user message and a log line instead of propagating.
 */
using System;
using System.Threading.Tasks;
using Velsara.Common.Constants.Enums;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models.Log;
using Velsara.Terminals.Models.Requests.Mplus;
using Velsara.Terminals.Models.Responses.Mplus;
using Velsara.Terminals.Resources;

namespace Velsara.Terminals.Clients.Network
{
    internal class MplusIntentTerminalClient : TerminalClientBase<IMplusTerminalRequest, MplusTerminalResponseBase, MplusResponseContainer>
    {
        /// <summary>
        /// Assigned only in InitializeClient; if it is still null, the await throws and the catch
        /// reports SendRequestFailed.
        /// </summary>
        private IDirectPaymentTerminalService directPaymentTerminalService;

        protected override CommunicationTypeEnum CommunicationType => CommunicationTypeEnum.AndroidIntentClient;

        public override void InitializeClient(ITerminalSettings terminalSettings)
        {
            base.InitializeClient(terminalSettings);
            directPaymentTerminalService = terminalSettings.DirectPaymentTerminalService;
        }

        public async Task ProcessSendIntent(IMplusTerminalRequest mplusTerminalRequest, IMplusTerminalResponse mplusTerminalResponse)
        {
            try
            {
                var dataForSend = mplusTerminalRequest.GetDataForSend();
                LogRequest(mplusTerminalRequest);

                var result = await
                directPaymentTerminalService.SendDataDirectlyToPaymentTerminal(dataForSend, DirectPaymentTerminalDataProtocolEnum.Xml);
                
                // When the service gives no message, the user sees a resource string and the log
                // line reads "result is null".
                if (result is null || !result.IsOk)
                {
                    mplusTerminalResponse.Success = false;

                    mplusTerminalResponse.ResponseMessageForUser = result?.Message ?? Strings.FailedToSendRequestToPaymentApplication;
                    mplusTerminalResponse.LogMessage.Add("MplusIntentTerminalClient.ProcessSendIntent() message : " + (result?.Message ?? "result is null"));
                    return;
                }

                // Reached only on an OK result; parsing of result.Value is left to the response,
                // which is logged after it is filled.
                mplusTerminalResponse.ProcessesResponse(result.Value, mplusTerminalRequest.OperationName);
                LogResponse(mplusTerminalResponse);
            }
            catch (Exception e)
            {
                mplusTerminalResponse.Success = false;
                mplusTerminalResponse.ResponseMessageForUser = Strings.SendRequestFailed;
                mplusTerminalResponse.LogMessage.Add("MplusIntentTerminalClient.ProcessSendIntent() exception : " + e.Message);
            }
        }
    }
}
