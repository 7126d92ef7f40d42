/*
 * Drives an Ingenico CSOB terminal over UDP with the B protocol. Before each purchase or reversal,
 * it sends up to eight app-info test requests, stopping at the first that does not time out; the
 * main request is sent only if that attempt succeeded. The main request's replies are read in a
 * loop that skips last-transaction information and results for other transactions until a match
 * arrives or a read times out. If a purchase times out, the code passivates the terminal and asks
 * for the last transaction to find out what happened.
 */
using Velsara.Terminals.Clients.Network;
using Velsara.Terminals.Constants;
using Velsara.Terminals.Enums;
using Velsara.Terminals.Exceptions;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models.Datas.BProtocol;
using Velsara.Terminals.Models.Headers;
using Velsara.Terminals.Models.Requests;
using Velsara.Terminals.Models.Requests.BProtocol;
using Velsara.Terminals.Models.Responses.BProtocol;
using Velsara.Terminals.Models.Results;
using Velsara.Terminals.Resources;
using System;
using System.Threading.Tasks;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
    internal class UdpCsobPaymentTerminalClient
        : BProtocolPaymentTerminalClientBase<BProtocolUdpTerminalClient>
    {
        /// <summary>
        /// The wait for a single test reply, passed to ReceiveResponse in PerformTestConnection.
        /// </summary>
        private const int TestRequestResponseTimeout = 2000;
        /// <summary>
        /// Only a timed-out test attempt causes another one, so a declined or failed test ends the
        /// loop early.
        /// </summary>
        private const int TestRequestMaximumNumberOfRepetitions = 8;
        /// <summary>
        /// The wait for each read in the main reply loop, and it restarts with every read.
        /// </summary>
        private const int MaxResponseTimeout = 60000;

        /// <summary>
        /// Built anew on each get. It uses message number '1' and the default CRC, unlike the KB
        /// clients.
        /// </summary>
        private TransactionHeaderSettings TransactionHeaderSettings
        {
            get
            {
                return new TransactionHeaderSettings
                {
                    MessageNumber = '1',
                    ErcIdentification = TerminalSettings.ErcIdentification,
                    UseDefaultCrc = true
                };
            }
        }

        public override async Task<PaymentTerminalResult> ProcessPayment(IPurchaseTerminalData purchaseTerminalData)
        {
            var terminalResult = new PaymentTerminalResult();

            // On a failed test, terminalResult already holds either the timeout flag or the test's
            // code and message, and it is returned without sending the purchase.
            if(!await IsTestConnectionBeforeMainRequestSuccess(terminalResult)
                .ConfigureAwait(false))
                return terminalResult;

            await TerminalNetworkClient.ProcessClientJob(async () =>
            {
                await TerminalNetworkClient.Connect()
                    .ConfigureAwait(false);

                var purchaseRequest = new NormalPurchaseBProtocolRequest<NormalPurchaseData>();
                purchaseRequest.Initialize(TransactionHeaderSettings, purchaseTerminalData);

                var wasSend = await TerminalNetworkClient.SendRequest(purchaseRequest)
                    .ConfigureAwait(false);

                // isReversal is false, so a timeout here starts the passivate and last-transaction
                // recovery.
                var responseContainer = await ProcessReceiveResponse(wasSend, false,
                        purchaseRequest.RequestData.TransactionType, terminalResult,
                        purchaseRequest);

                // A non-null container means a matching, successful reply, so the
                // purchase-specific details are added.
                if(responseContainer != null)
                    SetSuccessTerminalResult(terminalResult, responseContainer, purchaseRequest);
            }).ConfigureAwait(false);

            return terminalResult;
        }

        public override async Task<ReversalTerminalResult> ProcessReversal(IReversalTerminalData reversalTerminalData)
        {
            var terminalResult = new ReversalTerminalResult();

            if(!await IsTestConnectionBeforeMainRequestSuccess(terminalResult)
                .ConfigureAwait(false))
                return terminalResult;

            await TerminalNetworkClient.ProcessClientJob(async () =>
            {
                await TerminalNetworkClient.Connect()
                    .ConfigureAwait(false);

                var request = new ReversalBProtocolRequest();
                request.Initialize(TransactionHeaderSettings, reversalTerminalData);

                var wasSend = await TerminalNetworkClient.SendRequest(request)
                    .ConfigureAwait(false);

                // The returned container is not needed because the result fields are filled inside
                // the call. With isReversal true, a timeout only sets Timeouted and no recovery is
                // tried.
                await ProcessReceiveResponse(wasSend, true, request.RequestData.TransactionType,
                        terminalResult, request);
            }).ConfigureAwait(false);

            return terminalResult;
        }

        /// <summary>
        /// Returns the reply only when it matches the request and reports success. It returns null
        /// when nothing matched or the terminal declined, and a decline still writes its code and
        /// message into terminalResult.
        /// </summary>
        private async Task<BProtocolResponseContainer> ProcessReceiveResponse(bool wasSend, bool isReversal,
            TransactionTypeEnum transactionType, TerminalResult terminalResult, IRequestComparableWithResponse request)
        {
            if(!wasSend)
                throw new TerminalException(Strings.SendRequestFailed);

            var timeout = MaxResponseTimeout;
            var timeouted = false;
            var responseMatchWithRequest = false;
            BProtocolResponseContainer responseContainer;

            while(true)
            {
                responseContainer = await TerminalNetworkClient.ReceiveResponse(timeout)
                    .ConfigureAwait(false);

                if(responseContainer.Timeouted)
                {
                    timeouted = true;
                    if(isReversal)
                        terminalResult.Timeouted = true;
                    break;
                }

                // A transaction result for a different transaction is ignored and the loop reads
                // again with a fresh wait.
                if(responseContainer.Response.Type == ResponseTypeEnum.TransactionResult)
                {
                    if(!request.MatchWithResponse(responseContainer.Response, transactionType))
                        continue;

                    responseMatchWithRequest = true;
                    break;
                }

                // Last-transaction information can arrive at any time and never ends the loop.
                if(responseContainer.Response.Type == ResponseTypeEnum.LastTransactionInformation)
                    continue;

                throw new TerminalException(Strings.UnknownResponseTypeFromPaymentTerminal);
            }

            // Recovery is only for purchases: the state of an unanswered purchase is unknown, so
            // it is asked for explicitly.
            if(timeouted && !isReversal)
            {
                var passivateRequest = new PassivateBProtocolRequest();
                passivateRequest.Initialize(TransactionHeaderSettings);

                // The send result of the passivate request is not checked; only the follow-up
                // query must be sent.
                await TerminalNetworkClient.SendRequest(passivateRequest)
                    .ConfigureAwait(false);

                // Matching now compares against the get-last-transaction type, while still using
                // the original request's own fields.
                transactionType = TransactionTypeEnum.GetLastTransaction;

                var getLastTransactionRequest = new GetLastTransactionBProtocolRequest();
                getLastTransactionRequest.Initialize(TransactionHeaderSettings);

                wasSend = await TerminalNetworkClient.SendRequest(getLastTransactionRequest)
                    .ConfigureAwait(false);

                if(!wasSend)
                    throw new TerminalException(Strings.SendRequestFailed);

                // These reads use the network client's default wait. Unlike the first loop, a
                // non-matching result ends this loop and leaves the match flag false, so the
                // method returns null.
                while(true)
                {
                    responseContainer = await TerminalNetworkClient.ReceiveResponse()
                        .ConfigureAwait(false);

                    if(responseContainer.Timeouted)
                    {
                        // A timeout here marks even a purchase as timed out, because its outcome
                        // stays unknown.
                        terminalResult.Timeouted = true;
                        break;
                    }

                    if(responseContainer.Response.Type == ResponseTypeEnum.TransactionResult)
                    {
                        if(!request.MatchWithResponse(responseContainer.Response, transactionType))
                            break;

                        responseMatchWithRequest = true;
                        break;
                    }

                    if(responseContainer.Response.Type == ResponseTypeEnum.LastTransactionInformation)
                        continue;

                    throw new TerminalException(Strings.UnknownResponseTypeFromPaymentTerminal);
                }
            }

            if(!responseMatchWithRequest)
                return null;

            // The code and message are written before the success check, so a declined but
            // matching reply still reports the terminal's code.
            SetTerminalResultResponseCodeAndMessage(terminalResult, responseContainer.Response);

            if(responseContainer.Response.Success)
                SetSuccessTerminalResult(terminalResult);
            else
                return null;

            return responseContainer;
        }

        /// <summary>
        /// Returns true only when the last test attempt succeeded. Example: attempts one and two
        /// time out and attempt three gets a decline. The loop stops at three, Success and
        /// Timeouted are both false, so the code and message are copied and false is returned.
        /// </summary>
        private async Task<bool> IsTestConnectionBeforeMainRequestSuccess(TerminalResult mainRequestTerminalResult)
        {
            try
            {
                var lastTestTerminalResult = new TestTerminalResult();

                for(var i = 0; i < TestRequestMaximumNumberOfRepetitions; i++)
                {
                    var testTerminalResult = await TestConnection().ConfigureAwait(false);
                    lastTestTerminalResult = testTerminalResult;

                    if(!testTerminalResult.Timeouted)
                    {
                        break;
                    }
                }

                // If all 8 tries time out, lastTestTerminalResult holds the last timed-out
                // result.
                if(lastTestTerminalResult.Success)
                    return true;

                // When all attempts timed out, only the timeout flag is passed on and no code or
                // message is set.
                if(lastTestTerminalResult.Timeouted)
                    mainRequestTerminalResult.Timeouted = lastTestTerminalResult.Timeouted;
                else
                {
                    mainRequestTerminalResult.ResponseCode = lastTestTerminalResult.ResponseCode;
                    mainRequestTerminalResult.ResponseMessage = lastTestTerminalResult.ResponseMessage;
                    lastTestTerminalResult.SetResponseMessageForUserIfMessageFromTerminalExists();
                }
            }
            catch(Exception)
            {
                // Any exception from the test attempts, such as a failed connect or send, is
                // reported as a connection failure with an empty code.
                mainRequestTerminalResult.Timeouted = false;
                mainRequestTerminalResult.ResponseCode = string.Empty;
                mainRequestTerminalResult.ResponseMessage = Strings.FailedToConnectToTerminal;
            }

            return false;
        }

        /// <summary>
        /// Each test opens its own client job and connection and closes it afterwards, so the
        /// retries in IsTestConnectionBeforeMainRequestSuccess reconnect on every attempt.
        /// </summary>
        public override async Task<TestTerminalResult> TestConnection()
        {
            var result = new TestTerminalResult();

            await TerminalNetworkClient.ProcessClientJob(async () =>
            {
                await TerminalNetworkClient.Connect()
                    .ConfigureAwait(false);

                result = await PerformTestConnection()
                    .ConfigureAwait(false);

                TerminalNetworkClient.CloseConnection();
            }).ConfigureAwait(false);

            return result;
        }

        protected override PaymentTerminalTypeEnum PaymentTerminalType => PaymentTerminalTypeEnum.IngenicoCsob;

        /// <summary>
        /// Unlike the KB clients, the message shown to the user is the text carried in the
        /// response, not a code lookup.
        /// </summary>
        protected override string GetTerminalResponseMessage(BProtocolTerminalResponse terminalResponse)
        {
            return terminalResponse.ResponseMessageForUser;
        }

        private async Task<TestTerminalResult> PerformTestConnection()
        {
            var testRequest = new GetAppInfoBProtocolRequest();
            testRequest.Initialize(TransactionHeaderSettings);

            var wasSend = await TerminalNetworkClient.SendRequest(testRequest)
                .ConfigureAwait(false);

            if(!wasSend)
                throw new TerminalException(Strings.SendRequestFailed);

            // The short test wait keeps each of the repeated test attempts brief.
            var responseContainer = await TerminalNetworkClient.ReceiveResponse(TestRequestResponseTimeout)
                .ConfigureAwait(false);

            var result = new TestTerminalResult();

            // A timed-out result carries no response code or message.
            if(responseContainer.Timeouted)
                result.Timeouted = true;
            else
            {
                if(responseContainer.Response.Success)
                    SetSuccessTerminalResult(result);

                // The code and message are set on success as well, so a caller copying them sees
                // the terminal's values either way.
                SetTerminalResultResponseCodeAndMessage(result, responseContainer.Response);
            }

            return result;
        }
    }
}
