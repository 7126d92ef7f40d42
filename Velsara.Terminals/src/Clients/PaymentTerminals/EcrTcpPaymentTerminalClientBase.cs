/*
 * Drives ECR-protocol payment terminals over TCP for sales, reversals, connection tests and status
 * queries. Every public operation goes through DoTerminalNetworkClientJob, which runs inside the
 * network client's ProcessClientJob. It connects, checks the TCP connection, opens the network
 * stream and requires connect confirmation before running an operation-specific lambda. Each
 * lambda builds a request, prepares its message, sends it, then receives and verifies the matching
 * response, filling a result object that starts with Success false. A sale records a random system
 * number as SequenceId so a later reversal can name the same transaction, and derived classes
 * supply PaymentTerminalType and may override the variable-symbol hooks.
 */
using System;
using System.Threading.Tasks;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Velsara.Terminals.Clients.Network;
using Velsara.Terminals.Enums.Ecr;
using Velsara.Terminals.Models.Datas.EcrProtocol.Request;
using Velsara.Terminals.Models.Requests.Ecr;
using Velsara.Terminals.Models.Responses.Ecr;
using Velsara.Terminals.Models.Results;
using Velsara.Terminals.Resources;
using Velsara.Terminals.Interfaces;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
    /// <summary>
    /// Provide simple possibility to communicate with terminals built on EcrTcpTerminalClient by control it.
    /// </summary>
    internal abstract class EcrTcpPaymentTerminalClientBase : PaymentTerminalClientBase<EcrTcpTerminalClient, IEcrTerminalRequest, EcrTerminalResponseBase, EcrResponseContainer>
    {
        /// <summary>
        /// Random.Next excludes its upper bound, so system numbers fall between 10000000 and
        /// 99999998 and always have eight digits.
        /// </summary>
        private const int MinSystemNumber = 10000000;
        private const int MaxSystemNumber = 99999999;

        /// <summary>
        /// Sends a Sale card-service request built from the purchase data and maps the terminal's
        /// answer onto a PaymentTerminalResult.
        /// </summary>
        public override async Task<PaymentTerminalResult> ProcessPayment(IPurchaseTerminalData purchaseTerminalData)
        {
            var paymentTerminalResult = new PaymentTerminalResult { Success = false };

            return await DoTerminalNetworkClientJob(paymentTerminalResult,
                async () =>
            {
                // Both counters are fixed at 1 on every call, and the reversal and status paths
                // use the same values.
                const byte sequenceNumber = 1;
                const int messageCounterForHeader = 1;

                var terminalResponse = new EcrCardServiceTerminalResponse();
                // The system number generated here goes out with the sale and is later copied into
                // SequenceId, which ProcessReversal sends back as
                // SystemNumberForReversalOperation.
                var terminalRequest = new EcrCardServiceTerminalRequest
                {
                    SequenceNumber = sequenceNumber,
                    MessageCounterForHeader = messageCounterForHeader,
                    RequestData = new CardServiceRequestData
                    {
                        EcrCardServiceReferenceNumber = EcrCardServiceReferenceNumberEnum.Sale,
                        TotalAmount = purchaseTerminalData.TotalAmount,
                        DocumentNumber = purchaseTerminalData.DocumentNumber,
                        SystemNumberForReversalOperation = GetSystemNumber(),
                        VariableSymbol = GetVariableSymbolIfNeeded(purchaseTerminalData.DocumentNumber)
                    },
                    PaymentTerminalType = PaymentTerminalType
                };

                // If the message cannot be prepared, nothing is sent and the request's own log is
                // returned with the result.
                var prepareRequestResult = terminalRequest.PrepareRequestMessage();
                if (!prepareRequestResult)
                {
                    paymentTerminalResult.ResponseMessage = Strings.FailedToPrepareRequestForTerminal;
                    paymentTerminalResult.LogMessage = terminalRequest.LogMessage;
                    return paymentTerminalResult;
                }

                var sendRequestResult = await TerminalNetworkClient.SendRequest(terminalRequest);
                if (!sendRequestResult)
                {
                    paymentTerminalResult.ResponseMessage = Strings.FailedToSendTerminalRequest;
                    paymentTerminalResult.LogMessage = terminalRequest.LogMessage;
                    return paymentTerminalResult;
                }

                // These are set after sending but before receiving. If receiving throws, the
                // exception is caught in DoTerminalNetworkClientJob, and this same object is
                // returned still flagged for reversal and carrying the SequenceId.
                paymentTerminalResult.IsNeedReversalTransaction = true;
                paymentTerminalResult.SequenceId = terminalRequest.RequestData.SystemNumberForReversalOperation;
                // Not awaited: receiving and verification complete synchronously inside the
                // awaited network-stream callback.
                var responseContainer = TerminalNetworkClient.ReceiveAndVerifyResponse(terminalResponse, terminalRequest);
                // A timeout leaves Success false and ResponseCode unset, so the caller only learns
                // that the terminal's outcome is unknown.
                if (responseContainer.Timeouted)
                {
                    paymentTerminalResult.ResponseMessage = Strings.FailedToReadResponseFromTerminalInGivenTimeInterval;
                    paymentTerminalResult.Timeouted = true;
                }
                else
                {
                    // On success the response data is copied into the result first, so the
                    // variable-symbol hook sees the filled result together with the symbol that
                    // was sent.
                    if (responseContainer.Response.Success)
                    {
                        paymentTerminalResult.Success = true;
                        responseContainer.Response.SetResponseToResult(paymentTerminalResult);

                        ResetVariableSymbolIfNeeded(paymentTerminalResult, terminalRequest.RequestData.VariableSymbol);
                    }
                    else
                    {
                        // A failed response without a user message falls back to a generic text.
                        // Otherwise the terminal's own code and message are passed on.
                        if (responseContainer.Response.ResponseMessageForUser.IsNullOrWhiteSpace())
                        {
                            paymentTerminalResult.ResponseMessage = Strings.FailedToReceiveResponseFromTerminal;
                        }
                        else
                        {
                            paymentTerminalResult.ResponseCode = responseContainer.Response.ResponseCode;
                            paymentTerminalResult.ResponseMessage = responseContainer.Response.ResponseMessageForUser;
                            paymentTerminalResult.SetResponseMessageForUserIfMessageFromTerminalExists();
                        }
                        paymentTerminalResult.LogMessage = responseContainer.Response.LogMessage;
                    }
                }

                // Whatever path led here, including a timeout, the container's verdict replaces
                // the true set before receiving.
                paymentTerminalResult.IsNeedReversalTransaction = responseContainer.IsNeedReversalTransaction;
                return paymentTerminalResult;
            });
        }

        /// <summary>
        /// Extension point for the sale request. The default sends an empty variable symbol, and
        /// subclasses may derive one from the document number.
        /// </summary>
        protected virtual string GetVariableSymbolIfNeeded(string documentNumber)
        {
            return string.Empty;
        }

        /// <summary>
        /// Called only after a successful sale. The default does nothing.
        /// </summary>
        protected virtual void ResetVariableSymbolIfNeeded(PaymentTerminalResult paymentTerminalResult, string variableSymbolFromRequest)
        {
        }

        /// <summary>
        /// Sends a Reversal request that carries only the SequenceId from an earlier sale, without
        /// amount or document number. Unlike the sale, it never touches IsNeedReversalTransaction.
        /// </summary>
        public override async Task<ReversalTerminalResult> ProcessReversal(IReversalTerminalData reversalTerminalData)
        {
            var reversalTerminalResult = new ReversalTerminalResult { Success = false };

            return await DoTerminalNetworkClientJob(reversalTerminalResult,
                async () =>
            {
                const byte sequenceNumber = 1;
                const int messageCounterForHeader = 1;

                var terminalResponse = new EcrCardServiceTerminalResponse();
                var terminalRequest = new EcrCardServiceTerminalRequest
                {
                    SequenceNumber = sequenceNumber,
                    MessageCounterForHeader = messageCounterForHeader,
                    RequestData = new CardServiceRequestData
                    {
                        EcrCardServiceReferenceNumber = EcrCardServiceReferenceNumberEnum.Reversal,
                        SystemNumberForReversalOperation = reversalTerminalData.SequenceId
                    },
                    PaymentTerminalType = PaymentTerminalType
                };

                var prepareRequestResult = terminalRequest.PrepareRequestMessage();
                if (!prepareRequestResult)
                {
                    reversalTerminalResult.ResponseMessage = Strings.FailedToPrepareRequestForTerminal;
                    reversalTerminalResult.LogMessage = terminalRequest.LogMessage;
                    return reversalTerminalResult;
                }

                var sendRequestResult = await TerminalNetworkClient.SendRequest(terminalRequest);
                if (!sendRequestResult)
                {
                    reversalTerminalResult.ResponseMessage = Strings.FailedToSendTerminalRequest;
                    reversalTerminalResult.LogMessage = terminalRequest.LogMessage;
                    return reversalTerminalResult;
                }
                var responseContainer = TerminalNetworkClient.ReceiveAndVerifyResponse(terminalResponse, terminalRequest);
                if (responseContainer.Timeouted)
                {
                    reversalTerminalResult.ResponseMessage = Strings.FailedToReadResponseFromTerminalInGivenTimeInterval;
                    reversalTerminalResult.Timeouted = true;
                }
                else
                {
                    if (responseContainer.Response.Success)
                    {
                        reversalTerminalResult.Success = true;
                        responseContainer.Response.SetResponseToResult(reversalTerminalResult);
                    }
                    else
                    {
                        if (responseContainer.Response.ResponseMessageForUser.IsNullOrWhiteSpace())
                        {
                            reversalTerminalResult.ResponseMessage = Strings.FailedToReceiveResponseFromTerminal;
                        }
                        else
                        {
                            reversalTerminalResult.ResponseCode = responseContainer.Response.ResponseCode;
                            reversalTerminalResult.ResponseMessage = responseContainer.Response.ResponseMessageForUser;
                            reversalTerminalResult.SetResponseMessageForUserIfMessageFromTerminalExists();
                        }
                        reversalTerminalResult.LogMessage = responseContainer.Response.LogMessage;
                    }
                }

                return reversalTerminalResult;
            });
        }

        /// <summary>
        /// The job itself only marks success, so Success is true exactly when connecting, opening
        /// the stream and connect confirmation all succeed.
        /// </summary>
        public override async Task<TestTerminalResult> TestConnection()
        {
            var testTerminalResult = new TestTerminalResult { Success = false };
            return await DoTerminalNetworkClientJob(testTerminalResult,
                () =>
                {
                    testTerminalResult.Success = true;
                    return Task.FromResult(testTerminalResult);
                });
        }

        /// <summary>
        /// Shared connection wrapper for all operations. It returns the passed-in result, or the
        /// object the job returns when the job completes. Exceptions from connecting or from the
        /// job are caught: TimeoutException sets Timeouted and a timeout message, and any other
        /// exception gives a generic connection-failure message.
        /// </summary>
        private async Task<TTerminalResult> DoTerminalNetworkClientJob<TTerminalResult>(TTerminalResult result, Func<Task<TTerminalResult>> jobToBePerformedOnTerminal) where TTerminalResult : TerminalResult
        {
            // This resets Success regardless of how the caller initialised the result, so only a
            // completed job can set it to true.
            result.Success = false;
            await TerminalNetworkClient.ProcessClientJob(
                async () =>
                    {
                        try
                        {
                            await TerminalNetworkClient.Connect().ConfigureAwait(false);
                            // Connect can finish without an open socket, so the state is checked
                            // before the stream is used.
                            if (TerminalNetworkClient.IsTcpClientConnected())
                            {
                                await TerminalNetworkClient.ProcessNetworkStream(
                                    async () =>
                                    {
                                        // The job runs only after the terminal confirms the
                                        // connection. Otherwise the confirmation message is logged
                                        // and the job is skipped.
                                        CommonOperationResult<bool> connectConfirmedResult = TerminalNetworkClient.IsConnectConfirmed();
                                        if (connectConfirmedResult.IsOk)
                                        {
                                            // The shown jobs return the same instance they were
                                            // given, so this assignment keeps the object that
                                            // already holds their changes.
                                            result = await jobToBePerformedOnTerminal();
                                        }
                                        else
                                        {
                                            result.LogMessage.Add(connectConfirmedResult.Message);
                                            result.ResponseMessage = Strings.FailedToConnectToTerminalTerminalDidNotConfirmConnection;
                                        }
                                    }).ConfigureAwait(false);
                            }
                            else
                            {
                                result.ResponseMessage = Strings.FailedToOpenConnectionToTerminal;
                            }
                        }
                        catch (TimeoutException)
                        {
                            result.ResponseMessage = Strings.FailedToConnectToPaymentTerminalInTimeInterval;
                            result.Timeouted = true;
                        }
                        catch (Exception)
                        {
                            result.ResponseMessage = Strings.FailedToConnectToTerminal;
                        }
                    }).ConfigureAwait(false);

            return result;
        }

        private string GetSystemNumber()
        {
            // A new Random is created on each call and the value is returned as its decimal
            // string, for example "45678123".
            return new Random().Next(MinSystemNumber, MaxSystemNumber).ToString();
        }

        /// <summary>
        /// ECR responses expose their user-facing text through ResponseMessageForUser, which this
        /// returns to the base class.
        /// </summary>
        protected override string GetTerminalResponseMessage(EcrTerminalResponseBase terminalResponse)
        {
            return terminalResponse.ResponseMessageForUser;
        }

        /// <summary>
        /// Queries terminal status and copies it into a TerminalStateResult, using the same
        /// connection wrapper as the other operations.
        /// </summary>
        public async Task<TerminalStateResult> GetTerminalState()
        {
            var terminalStateResult = new TerminalStateResult { Success = false };

            return await DoTerminalNetworkClientJob(terminalStateResult,
                async () =>
                    {
                        const byte sequenceNumber = 1;
                        const int messageCounterForHeader = 1;

                        var terminalResponse = new EcrStatusInformationTerminalResponse();
                        var terminalRequest = new EcrStatusInformationTerminalRequest
                        {
                            SequenceNumber = sequenceNumber,
                            MessageCounterForHeader = messageCounterForHeader,
                            RequestData = new StatusInformationRequestData(),
                            PaymentTerminalType = PaymentTerminalType
                        };

                        // Only the preparation failure attaches a message and the request log. The
                        // later failure paths report less.
                        var prepareRequestResult = terminalRequest.PrepareRequestMessage();
                        if (!prepareRequestResult)
                        {
                            terminalStateResult.ResponseMessage = Strings.FailedToPrepareRequestForTerminal;
                            terminalStateResult.LogMessage = terminalRequest.LogMessage;
                            return terminalStateResult;
                        }

                        var sendRequestResult = await TerminalNetworkClient.SendRequest(terminalRequest);
                        if (!sendRequestResult)
                        {
                            // A send failure returns with Success false and no ResponseMessage
                            // set.
                            return terminalStateResult;
                        }

                        var responseContainer = TerminalNetworkClient.ReceiveAndVerifyResponse(terminalResponse, terminalRequest);
                        if (responseContainer.Timeouted)
                        {
                            // A timeout only sets Timeouted and leaves ResponseMessage unset.
                            terminalStateResult.Timeouted = true;
                        }
                        else
                        {
                            if (!responseContainer.Response.Success)
                            {
                                // The terminal's user message is copied even when it is empty,
                                // with no generic fallback as in the sale and reversal paths.
                                terminalStateResult.ResponseMessage = responseContainer.Response.ResponseMessageForUser;
                                return terminalStateResult;
                            }
                            terminalStateResult.Success = true;
                            responseContainer.Response.SetResponseToResult(terminalStateResult);
                        }

                        return terminalStateResult;
                    });
        }
    }
}
