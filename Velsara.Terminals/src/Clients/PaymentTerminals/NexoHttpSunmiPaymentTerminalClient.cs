/*
 * Talks to a Sunmi terminal over Nexo HTTP as a send-then-receive pair. A request is sent, and a
 * response is read and turned into a result only if sending succeeded. Payment and the connection
 * test share ProcessTerminalRequest for this step. Failure texts from the terminal pass through a
 * small dictionary that swaps known Sunmi error strings for mapped messages. Reversal is not
 * offered.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Velsara.Terminals.Clients.Network;
using Velsara.Terminals.Enums;
using Velsara.Terminals.Models.Requests.Nexo;
using Velsara.Terminals.Models.Responses.Nexo;
using Velsara.Terminals.Models.Results;
using Velsara.Terminals.Resources;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
    internal class NexoHttpSunmiPaymentTerminalClient : PaymentTerminalClientBase<NexoHttpTerminalClient, NexoRequestBase, NexoTerminalResponse, NexoResponseContainer>
    {
        /// <summary>
        /// These raw terminal strings must match exactly, because the dictionary uses the default
        /// ordinal, case-sensitive comparer.
        /// </summary>
        private const string HttpSunmiErrCanceledByUser = "User Cancel";
        private const string HttpSunmiErrTimeouted = "Card read timeout";

        private readonly Dictionary<string, string> terminalResponseDictionary =
            new Dictionary<string, string>
            {
                {HttpSunmiErrCanceledByUser, SunmiErrors.ErrCancledByUser},
                {HttpSunmiErrTimeouted, SunmiErrors.ErrTimeouted},
            };

        public override async Task<PaymentTerminalResult> ProcessPayment(Interfaces.IPurchaseTerminalData purchaseTerminalData)
        {
            var nexoPurchaseRequest = new NexoPurchaseRequest(purchaseTerminalData);
            
            // ConfigureAwait(false) lets the continuation run off the caller's synchronization
            // context.
            var isRequestSentSuccessfully = await TerminalNetworkClient.SendRequest(nexoPurchaseRequest).ConfigureAwait(false);
            var result = await ProcessTerminalRequest<PaymentTerminalResult>(isRequestSentSuccessfully).ConfigureAwait(false);

            if (!result.Success)
            {
                // A failed send leaves ResponseMessage unset, so SendRequestFailed is used; a
                // failed read has already received a message from GetTerminalResponseMessage.
                result.ResponseMessage = result.ResponseMessage ?? Strings.SendRequestFailed;
                return result;
            }

            // The variable symbol is read from the request that was sent, not from the terminal's
            // reply.
            result.VariableSymbol = nexoPurchaseRequest.PaymentRequest.ProprietaryTags.VariableSymbol;
            return result;
        }

        public override Task<ReversalTerminalResult> ProcessReversal(Interfaces.IReversalTerminalData reversalTerminalData)
        {
            // Always throws NotSupportedException, so callers must not request a reversal from
            // this client.
            throw new System.NotSupportedException();
        }

        public override async Task<TestTerminalResult> TestConnection()
        {
            var nexoDiagnosisRequest = new NexoDiagnosisRequest();
            var isRequestSentSuccessfully = await TerminalNetworkClient.SendRequest(nexoDiagnosisRequest).ConfigureAwait(false);

            return await ProcessTerminalRequest<TestTerminalResult>(isRequestSentSuccessfully).ConfigureAwait(false);
        }

        protected override PaymentTerminalTypeEnum PaymentTerminalType => PaymentTerminalTypeEnum.SunmiNexo;

        /// <summary>
        /// Starts with Success equal to the send outcome and returns at once when the send failed,
        /// without reading a response. Otherwise Success comes from the received response, a null
        /// container or response counts as failure, and only failures get a message.
        /// </summary>
        private async Task<TResult> ProcessTerminalRequest<TResult>(bool isRequestSentSuccessfully)
            where TResult : TerminalResult, new()
        {
            var terminalResult = new TResult
            {
                Success = isRequestSentSuccessfully,
            };
            
            if (!isRequestSentSuccessfully) return terminalResult;

            var responseContainer = await TerminalNetworkClient.ReceiveResponse().ConfigureAwait(false);

            terminalResult.Success = responseContainer?.Response?.Success ?? false;
            if (!terminalResult.Success)
            {
                terminalResult.ResponseMessage = GetTerminalResponseMessage(responseContainer?.Response);
            }
            
            return terminalResult;
        }

        protected override string GetTerminalResponseMessage(NexoTerminalResponse terminalResponse)
        {
            // A null response or a null user message gives ReadResponseFailed. A known Sunmi
            // string is replaced, so "Card read timeout" becomes SunmiErrors.ErrTimeouted, and any
            // other text passes through unchanged.
            if (terminalResponse?.ResponseMessageForUser == null) return Strings.ReadResponseFailed;

            if (!terminalResponseDictionary.TryGetValue(terminalResponse.ResponseMessageForUser,
                out var message))
            {
                message = terminalResponse.ResponseMessageForUser;
            }

            return message;
        }
    }
}
