/*
 * Runs payment and reversal transactions on B-protocol terminals over the UDP network client. Each
 * public operation first probes the terminal with up to eight app-info test requests. Only when a
 * probe succeeds does it connect and send the main request inside
 * TerminalNetworkClient.ProcessClientJob. Responses are then read in a loop until a matching
 * transaction result arrives or the wait times out. A timed-out purchase triggers a passivate
 * request and then a get-last-transaction query to recover the outcome. The helpers report results
 * by writing into the result object passed through them, not only through return values.
 */
using System;
using System.Threading.Tasks;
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

namespace Velsara.Terminals.Clients.PaymentTerminals
{
    /// <summary>
    /// Subclasses such as the Ingenico and Pax clients only supply PaymentTerminalType, so the
    /// protocol flow for both lives here.
    /// </summary>
    abstract class BProtocolUdpCsobPaymentTerminalClientBase : BProtocolUdpPaymentTerminalClientBase
    {
        /// <summary>
        /// Receive wait limit for each app-info probe; with 8 repetitions, the probing phase waits
        /// at most 8 × 2000 = 16000 timeout units in total on receives.
        /// </summary>
        private const int TestRequestResponseTimeout = 2000;
        private const int TestRequestMaximumNumberOfRepetitions = 8;
        /// <summary>
        /// Receive wait limit used while waiting for the main transaction result; the recovery
        /// query after a purchase timeout uses ReceiveResponse's default instead.
        /// </summary>
        private const int MaxResponseTimeout = 60000;

        /// <summary>
        /// Expression-bodied, so every read builds a new settings object; each request is
        /// initialized with its own instance carrying message number '1', the ERC identification
        /// from TerminalSettings and the default CRC.
        /// </summary>
        private TransactionHeaderSettings TransactionHeaderSettings => new TransactionHeaderSettings
        {
            MessageNumber = '1',
            ErcIdentification = TerminalSettings.ErcIdentification,
            UseDefaultCrc = true
        };

        /// <summary>
        /// When the probe fails, returns the result the probe prefilled, without sending the
        /// purchase.
        /// </summary>
        public override async Task<PaymentTerminalResult> ProcessPayment(IPurchaseTerminalData purchaseTerminalData)
        {
            var terminalResult = new PaymentTerminalResult();

            if (!await IsTestConnectionBeforeMainRequestSuccess(terminalResult).ConfigureAwait(false))
            {
                return terminalResult;
            }

            await TerminalNetworkClient.ProcessClientJob(async () =>
            {
                await TerminalNetworkClient.Connect().ConfigureAwait(false);

                var purchaseRequest = new NormalPurchaseBProtocolRequest<NormalPurchaseData>();
                purchaseRequest.Initialize(TransactionHeaderSettings, purchaseTerminalData);
                var wasSend = await TerminalNetworkClient.SendRequest(purchaseRequest).ConfigureAwait(false);

                var response = await ProcessReceiveResponse(wasSend, false, purchaseRequest.RequestData.TransactionType,
                    terminalResult, purchaseRequest);

                // A null response means no matching result, a timeout or a declined transaction;
                // the result then keeps whatever code, message or timeout flag
                // ProcessReceiveResponse wrote.
                if (response != null)
                {
                    SetSuccessTerminalResult(terminalResult, response, purchaseRequest);
                }
            }).ConfigureAwait(false);

            return terminalResult;
        }

        /// <summary>
        /// Same flow as ProcessPayment, but isReversal is true, so a timeout is reported directly
        /// instead of running the last-transaction recovery; the outcome reaches the caller through
        /// terminalResult.
        /// </summary>
        public override async Task<ReversalTerminalResult> ProcessReversal(IReversalTerminalData reversalTerminalData)
        {
            var terminalResult = new ReversalTerminalResult();

            if (!await IsTestConnectionBeforeMainRequestSuccess(terminalResult).ConfigureAwait(false))
            {
                return terminalResult;
            }

            await TerminalNetworkClient.ProcessClientJob(async () =>
            {
                await TerminalNetworkClient.Connect().ConfigureAwait(false);

                var reversalRequest = new ReversalBProtocolRequest<ReversalData>();

                reversalRequest.Initialize(TransactionHeaderSettings, reversalTerminalData);
                var wasSend = await TerminalNetworkClient.SendRequest(reversalRequest).ConfigureAwait(false);

                var response = await ProcessReceiveResponse(wasSend, true, reversalRequest.RequestData.TransactionType,
                    terminalResult, reversalRequest);
            }).ConfigureAwait(false);

            return terminalResult;
        }

        /// <summary>
        /// Returns the response container only when a transaction result matched the request and
        /// reports success, otherwise null. Throws TerminalException if the send failed or the
        /// terminal answers with a type other than a transaction result or the enum default.
        /// </summary>
        private async Task<BProtocolResponseContainer> ProcessReceiveResponse(bool wasSend, bool isReversal, TransactionTypeEnum transactionType, 
            TerminalResult terminalResult, IRequestComparableWithResponse request)
        {
            if (!wasSend)
            {
                throw new TerminalException(Strings.SendRequestFailed);
            }

            var timeout = MaxResponseTimeout;
            var timeouted = false;
            var responseMatchWithRequest = false;
            BProtocolResponseContainer responseContainer;
            // Non-matching transaction results and default-typed responses are skipped, and each
            // receive gets the full MaxResponseTimeout again, so the loop runs until a match, a
            // timeout or an unexpected type.
            while (true)
            {
                responseContainer = await TerminalNetworkClient.ReceiveResponse(timeout).ConfigureAwait(false);
                if (responseContainer.Timeouted)
                {
                    timeouted = true;
                    // For a reversal the timeout is final and is reported; for a purchase the flag
                    // stays false here, because the recovery below decides it.
                    terminalResult.Timeouted = isReversal;
                    break;
                }

                if (responseContainer.Response.Type == ResponseTypeEnum.TransactionResult && request.MatchWithResponse(responseContainer.Response, transactionType))
                {
                    responseMatchWithRequest = true;
                    break;
                }
                if (responseContainer.Response.Type != ResponseTypeEnum.TransactionResult && responseContainer.Response.Type != default(ResponseTypeEnum))
                {
                    throw new TerminalException(Strings.UnknownResponseTypeFromPaymentTerminal);
                }
            }

            // A purchase that timed out may still have completed on the terminal, so the client
            // passivates it and asks the terminal for its last transaction.
            if (timeouted && !isReversal)
            {
                var passivateRequest = new PassivateBProtocolRequest();
                passivateRequest.Initialize(TransactionHeaderSettings);
                await TerminalNetworkClient.SendRequest(passivateRequest).ConfigureAwait(false);

                // Matching is redone with GetLastTransaction as the type, so the original request
                // is compared with the terminal's report of its last transaction.
                transactionType = TransactionTypeEnum.GetLastTransaction;
                var getLastTransactionRequest = new GetLastTransactionBProtocolRequest();
                getLastTransactionRequest.Initialize(TransactionHeaderSettings);
                if (!await TerminalNetworkClient.SendRequest(getLastTransactionRequest).ConfigureAwait(false))
                {
                    throw new TerminalException(Strings.SendRequestFailed);
                }

                while (true)
                {
                    // Uses ReceiveResponse's default wait limit; only the first transaction result
                    // is examined, and if it does not match, the method ends with null.
                    responseContainer = await TerminalNetworkClient.ReceiveResponse().ConfigureAwait(false);
                    if (responseContainer.Timeouted)
                    {
                        terminalResult.Timeouted = true;
                        break;
                    }

                    if (responseContainer.Response.Type == ResponseTypeEnum.TransactionResult)
                    {
                        responseMatchWithRequest = request.MatchWithResponse(responseContainer.Response, transactionType);
                        break;
                    }
                    if (responseContainer.Response.Type != default(ResponseTypeEnum))
                    {
                        throw new TerminalException(Strings.UnknownResponseTypeFromPaymentTerminal);
                    }
                }
            }

            if (!responseMatchWithRequest)
            {
                return null;
            }

            // Code and message are recorded before the success check, so a declined result still
            // carries them even though null is returned.
            SetTerminalResultResponseCodeAndMessage(terminalResult, responseContainer.Response);

            if (responseContainer.Response.Success)
            {
                SetSuccessTerminalResult(terminalResult);
            }
            else
            {
                return null;
            }

            return responseContainer;
        }

        /// <summary>
        /// Calls TestConnection up to 8 times, retrying only on timeouts; the first answer that is
        /// not a timeout ends the loop, whether it succeeded or failed. On failure it copies either
        /// the timeout flag or the code and message into mainRequestTerminalResult and returns
        /// false.
        /// </summary>
        private async Task<bool> IsTestConnectionBeforeMainRequestSuccess(TerminalResult mainRequestTerminalResult)
        {
            try
            {
                TestTerminalResult testTerminalResult = new TestTerminalResult();

                for (int i = 0; i < TestRequestMaximumNumberOfRepetitions; i++)
                {
                    var testTerminalResultLoop = await TestConnection().ConfigureAwait(false);
                    if (testTerminalResultLoop.Timeouted)
                    {
                        testTerminalResult = testTerminalResultLoop;
                        continue;
                    }

                    testTerminalResult = testTerminalResultLoop;
                    break;
                }
                
                // If every attempt timed out, testTerminalResult is the last timed-out attempt and
                // its Timeouted flag is set.
                if (testTerminalResult.Success)
                {
                    return true;
                }

                if (testTerminalResult.Timeouted)
                {
                    mainRequestTerminalResult.Timeouted = testTerminalResult.Timeouted;
                }
                else
                {
                    mainRequestTerminalResult.ResponseCode = testTerminalResult.ResponseCode;
                    mainRequestTerminalResult.ResponseMessage = testTerminalResult.ResponseMessage;
                    testTerminalResult.SetResponseMessageForUserIfMessageFromTerminalExists();
                }
            }
            catch (Exception)
            {
                mainRequestTerminalResult.Timeouted = false;
                mainRequestTerminalResult.ResponseCode = string.Empty;
                mainRequestTerminalResult.ResponseMessage = Strings.FailedToConnectToTerminal;
            }

            return false;
        }

        /// <summary>
        /// Each probe opens its own connection inside a client job and closes it once
        /// PerformTestConnection has returned.
        /// </summary>
        public override async Task<TestTerminalResult> TestConnection()
        {
            TestTerminalResult result = new TestTerminalResult();

            await TerminalNetworkClient.ProcessClientJob(async () =>
            {
                await TerminalNetworkClient.Connect().ConfigureAwait(false);

                var testConnectionResult = await PerformTestConnection().ConfigureAwait(false);
                result = testConnectionResult;

                TerminalNetworkClient.CloseConnection();
            }).ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Reports the response's ResponseMessageForUser as the terminal message for results built
        /// by the base class.
        /// </summary>
        protected override string GetTerminalResponseMessage(BProtocolTerminalResponse terminalResponse)
        {
            return terminalResponse.ResponseMessageForUser;
        }

        /// <summary>
        /// Sends a get-app-info request as the probe. A failed send throws, and a timeout sets only
        /// Timeouted. Any answer has its code and message copied, with success set first when the
        /// terminal reports it.
        /// </summary>
        private async Task<TestTerminalResult> PerformTestConnection()
        {
            var getAppInfoRequest = new GetAppInfoBProtocolRequest();
            getAppInfoRequest.Initialize(TransactionHeaderSettings);
            if (!await TerminalNetworkClient.SendRequest(getAppInfoRequest).ConfigureAwait(false))
            {
                throw new TerminalException(Strings.SendRequestFailed);
            }

            var responseContainer = await TerminalNetworkClient.ReceiveResponse(TestRequestResponseTimeout).ConfigureAwait(false);

            var terminalResult = new TestTerminalResult();

            if (responseContainer.Timeouted)
            {
                terminalResult.Timeouted = true;
            }
            else
            {
                if (responseContainer.Response.Success)
                {
                    SetSuccessTerminalResult(terminalResult);
                }
                
                SetTerminalResultResponseCodeAndMessage(terminalResult, responseContainer.Response);
            }

            return terminalResult;
        }
    }
}
