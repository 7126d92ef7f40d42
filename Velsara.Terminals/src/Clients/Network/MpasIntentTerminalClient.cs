/*
 * Sends an Mpas request as JSON through the direct payment terminal service. It does not return
 * the outcome; it fills a response object supplied by the caller. InitializeClient must run first,
 * because ProcessSendIntent uses the service it stores from the settings. A missing result, a
 * not-OK result and any exception inside the send all set Success to false and add a user message
 * and a log line, so callers read the outcome from the response.
 */
using System;
using System.Threading.Tasks;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models.Log;
using Velsara.Terminals.Models.Requests.Mpas;
using Velsara.Terminals.Models.Responses.Mpas;
using Velsara.Terminals.Resources;

namespace Velsara.Terminals.Clients.Network
{
    internal class MpasIntentTerminalClient : TerminalClientBase<IMpasTerminalRequest, MpasTerminalResponseBase, MpasResponseContainer>
    {
        /// <summary>
        /// Null until InitializeClient runs; a send before then throws inside the try and is
        /// reported as SendRequestFailed.
        /// </summary>
        private IDirectPaymentTerminalService directPaymentTerminalService;

        protected override CommunicationTypeEnum CommunicationType => CommunicationTypeEnum.AndroidIntentClient;

        public override void InitializeClient(ITerminalSettings terminalSettings)
        {
            // The base call parses the address first, so an invalid address throws before the
            // service is stored.
            base.InitializeClient(terminalSettings);
            directPaymentTerminalService = terminalSettings.DirectPaymentTerminalService;
        }

        public async Task ProcessSendIntent(IMpasTerminalRequest mpasTerminalRequest, IMpasTerminalResponse mpasTerminalResponse)
        {
            try
            {
                var dataForSend = mpasTerminalRequest.GetDataForSend();
                LogRequest(mpasTerminalRequest);

                var result = await
                directPaymentTerminalService.SendDataDirectlyToPaymentTerminal(dataForSend, Velsara.Common.Constants.Enums.DirectPaymentTerminalDataProtocolEnum.Json);
                
                // Null and not-OK results are handled alike; the service's own message is shown
                // when it has one, otherwise a resource string is used.
                if (result is null || !result.IsOk)
                {
                    mpasTerminalResponse.Success = false;

                    mpasTerminalResponse.ResponseMessageForUser = result?.Message ?? Strings.FailedToSendRequestToPaymentApplication;
                    mpasTerminalResponse.LogMessage.Add("MpasIntentTerminalClient.ProcessSendIntent() message : " + (result?.Message ?? "result is null"));
                    return;
                }

                // The response parses result.Value itself, using the operation name, and is logged
                // only after that parsing.
                mpasTerminalResponse.ProcessesResponse(result.Value, mpasTerminalRequest.OperationName);
                LogResponse(mpasTerminalResponse);
            }
            catch (Exception e)
            {
                mpasTerminalResponse.Success = false;
                mpasTerminalResponse.ResponseMessageForUser = Strings.SendRequestFailed;
                mpasTerminalResponse.LogMessage.Add("MpasIntentTerminalClient.ProcessSendIntent() exception : " + e.Message);
            }
        }
    }
}
