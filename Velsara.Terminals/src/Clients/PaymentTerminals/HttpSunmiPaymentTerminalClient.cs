/*
 * Drives a Nexo-format payment terminal through the inherited TerminalNetworkClient: each public
 * operation builds a purchase or diagnosis request, sends it, and then hands off to
 * ProcessTerminalRequest. That helper first sets Success from the send outcome. Only when the send
 * succeeded does it await one response and take Success from it. Failure text comes from
 * GetTerminalResponseMessage, which swaps two known terminal messages for resource strings and
 * passes any other message through unchanged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Velsara.Terminals.Clients.Network;
using Velsara.Terminals.Enums;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models.Requests;
using Velsara.Terminals.Models.Requests.Nexo;
using Velsara.Terminals.Models.Responses.Nexo;
using Velsara.Terminals.Models.Results;
using Velsara.Terminals.Resources;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
    internal class HttpSunmiPaymentTerminalClient : NexoHttpSunmiPaymentTerminalClient
    {
        /// <summary>
        /// Exact user-facing text the terminal returns; it serves as a lookup key, so any change in
        /// the terminal's wording stops the mapping.
        /// </summary>
        private const string HttpSunmiErrCanceledByUser = "User Cancel";

        private const string HttpSunmiErrTimeouted = "Card read timeout";

        /// <summary>
        /// Uses the default string comparer, so lookups are exact and case-sensitive.
        /// </summary>
        private readonly Dictionary<string, string> terminalResponseDictionary =
            new Dictionary<string, string>
            {
                { HttpSunmiErrCanceledByUser, SunmiErrors.ErrCancledByUser },
                { HttpSunmiErrTimeouted, SunmiErrors.ErrTimeouted }
            };

        /// <inheritdoc />
        public override async Task<PaymentTerminalResult> ProcessPayment(IPurchaseTerminalData purchaseTerminalData)
        {
            var sunmiPurchaseRequest = new NexoPurchaseRequest(purchaseTerminalData);

            var isRequestSentSuccessfully = await TerminalNetworkClient.SendRequest(sunmiPurchaseRequest).ConfigureAwait(false);

            var paymentTerminalResult = await ProcessTerminalRequest<PaymentTerminalResult>(isRequestSentSuccessfully).ConfigureAwait(false);

            if (!paymentTerminalResult.Success)
            {
                // After a failed send the helper never sets ResponseMessage, so it is null and
                // SendRequestFailed fills it. A message from a failed response is kept.
                paymentTerminalResult.ResponseMessage = paymentTerminalResult.ResponseMessage ?? Strings.SendRequestFailed;

                return paymentTerminalResult;
            }

            // The variable symbol is copied from the request that was sent, not read from the
            // terminal response.
            paymentTerminalResult.VariableSymbol = sunmiPurchaseRequest.PaymentRequest.ProprietaryTags.VariableSymbol;

            return paymentTerminalResult;
        }

        /// <inheritdoc />
        public override async Task<TestTerminalResult> TestConnection()
        {
            var sunmiDiagnosisRequest = new NexoDiagnosisRequest();

            var isRequestSentSuccessfully = await TerminalNetworkClient.SendRequest(sunmiDiagnosisRequest).ConfigureAwait(false);

            return await ProcessTerminalRequest<TestTerminalResult>(isRequestSentSuccessfully).ConfigureAwait(false);
        }

        /// <inheritdoc />
        protected override PaymentTerminalTypeEnum PaymentTerminalType => PaymentTerminalTypeEnum.SunmiNexo;

        /// <summary>
        /// Without a successful send no response is read, which avoids blocking on a reply that
        /// will not come.
        /// </summary>
        private async Task<TResult> ProcessTerminalRequest<TResult>(bool isRequestSentSuccessfully)
            where TResult : Terminals.Models.Results.TerminalResult, new()
        {
            var terminalResult = new TResult
            {
                Success = isRequestSentSuccessfully
            };

            if (!isRequestSentSuccessfully)
            {
                return terminalResult;
            }

            NexoResponseContainer nexoPurchaseResponse = await TerminalNetworkClient.ReceiveResponse().ConfigureAwait(false);

            // A container with no Response counts as a failure.
            terminalResult.Success = nexoPurchaseResponse.Response?.Success ?? false;

            if (!terminalResult.Success)
            {
                terminalResult.ResponseMessage = GetTerminalResponseMessage(nexoPurchaseResponse.Response);
            }

            return terminalResult;
        }

        /// <inheritdoc />
        protected override string GetTerminalResponseMessage(NexoTerminalResponse terminalResponse)
        {
            // Both a null response and a null user message yield ReadResponseFailed.
            if (terminalResponse?.ResponseMessageForUser == null)
            {
                return Strings.ReadResponseFailed;
            }

            // For example, "User Cancel" becomes SunmiErrors.ErrCancledByUser, while "Declined" is
            // returned as it is.
            if (!terminalResponseDictionary.TryGetValue(terminalResponse.ResponseMessageForUser, out string message))
            {
                message = terminalResponse.ResponseMessageForUser;
            }

            return message;
        }
    }
}
