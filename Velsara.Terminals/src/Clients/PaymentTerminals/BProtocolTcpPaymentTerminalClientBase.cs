/*
 * Runs payment, reversal and connection-test exchanges with a B-protocol terminal over TCP. Each
 * exchange sits inside the network client's job and stream scopes: connect, send one request, read
 * the reply, close. Payment and reversal share a send-and-receive helper. When the first reply has
 * a header but no data, the helper waits, reads a later final reply with a longer timeout, and
 * sends a confirm request. All requests take their header from the lazily built
 * TransactionHeaderSettings object, which the helper also updates with the request's transaction
 * time.
 */
using Velsara.Terminals.Models.Datas.BProtocol;
using System;
using System.Threading.Tasks;
using Velsara.Terminals.Clients.Network;
using Velsara.Terminals.Exceptions;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models;
using Velsara.Terminals.Models.Requests.BProtocol;
using Velsara.Terminals.Models.Requests.BProtocol.Gpe;
using Velsara.Terminals.Models.Responses.BProtocol;
using Velsara.Terminals.Models.Results;
using Velsara.Terminals.Resources;
using Velsara.Terminals.Models.Headers;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
  /// <summary>
  /// Subclasses pick the purchase data type, which must have a parameterless constructor, and build
  /// the purchase request.
  /// </summary>
  internal abstract class BProtocolTcpPaymentTerminalClientBase<TNormalPurchaseDataBase> : BProtocolPaymentTerminalClientBase<BProtocolTcpTerminalClient>
        where TNormalPurchaseDataBase : NormalPurchaseDataBase, new()
    {
        /// <summary>
        /// Milliseconds to wait after an interim reply before reading the final result.
        /// </summary>
        private const int DelayBeforeReadResultOfPayment = 1000;
        /// <summary>
        /// 60 * 1000 = 60000 ms, the read timeout GetFinalResponse passes when waiting for the
        /// final payment result.
        /// </summary>
        protected const int TimeoutForReadResultOfPayment = 60 * 1000;

        /// <summary>
        /// Called once per payment inside the stream scope; the returned request is then
        /// initialized with the header settings and the purchase data.
        /// </summary>
        protected abstract NormalPurchaseBProtocolRequest<TNormalPurchaseDataBase> GetNormalPurchaseRequest();
        private TransactionHeaderSettings transactionHeaderSettings;
        protected virtual TransactionHeaderSettings TransactionHeaderSettings
        {
            get
            {
                // Built on first access and cached, so changes made later, such as the transaction
                // timestamp set in ProcessSendRequestAndGetResponse, stay for later calls on the
                // same instance.
                if (transactionHeaderSettings != null) return transactionHeaderSettings;
                // The message number is fixed at '0'. ErcIdentification is copied from
                // TerminalSettings only at first access, so later changes to TerminalSettings are
                // not picked up.
                transactionHeaderSettings = new TransactionHeaderSettings()
                {
                    MessageNumber = '0',
                    ErcIdentification = TerminalSettings.ErcIdentification
                };
                return transactionHeaderSettings;
            }
        }

        public override async Task<PaymentTerminalResult> ProcessPayment(IPurchaseTerminalData purchaseTerminalData)
        {
            var terminalResult = new PaymentTerminalResult();

            // The connection is opened inside the client job and before the stream scope, because
            // the request is sent and read through that stream.
            await TerminalNetworkClient.ProcessClientJob(async () =>
            {
                await TerminalNetworkClient.Connect().ConfigureAwait(false);
                await TerminalNetworkClient.ProcessNetworkStream(async () =>
                {
                    var normalPurchaseRequest = GetNormalPurchaseRequest();
                    normalPurchaseRequest.Initialize(TransactionHeaderSettings, purchaseTerminalData);
                    var dataResponseTask = ProcessSendRequestAndGetResponse(normalPurchaseRequest);
                    var dataResponse = await dataResponseTask.ConfigureAwait(false);

                    // Transaction details are filled in only on success, but the response code and
                    // message are always copied.
                    if (dataResponse.Response.Success)
                        SetSuccessTerminalResult(terminalResult, dataResponse, normalPurchaseRequest);
                    SetTerminalResultResponseCodeAndMessage(terminalResult, dataResponse.Response);

                }).ConfigureAwait(false);

                // Reached only after the stream scope has returned.
                TerminalNetworkClient.CloseConnection();
            }).ConfigureAwait(false);

            return terminalResult;
        }

        public override async Task<ReversalTerminalResult> ProcessReversal(IReversalTerminalData reversalTerminalData)
        {
            var terminalResult = new ReversalTerminalResult();

            await TerminalNetworkClient.ProcessClientJob(async () =>
            {
                await TerminalNetworkClient.Connect().ConfigureAwait(false);

                await TerminalNetworkClient.ProcessNetworkStream(async () =>
                {
                    // Reversal always uses the GPE request type, whatever purchase data type the
                    // subclass chose.
                    var request = new GpeReversalBProtocolRequest();
                    request.Initialize(this.TransactionHeaderSettings, reversalTerminalData);
                    var dataResponseTask = ProcessSendRequestAndGetResponse(request);
                    var dataResponse = await dataResponseTask.ConfigureAwait(false);
                    if (dataResponse.Response.Success)
                        SetSuccessTerminalResult(terminalResult);
                    SetTerminalResultResponseCodeAndMessage(terminalResult, dataResponse.Response);
                }).ConfigureAwait(false);

                TerminalNetworkClient.CloseConnection();

            }).ConfigureAwait(false);

            return terminalResult;
        }

        /// <summary>
        /// Maps a three-character response code to a resource message. Unlisted codes, for example
        /// "052", give an empty string.
        /// </summary>
        protected override string GetTerminalResponseMessage(BProtocolTerminalResponse terminalResponse)
        {
            switch (terminalResponse.ResponseCode)
            {
                case "050":
                    return BProtocolErrors.Err050;
                case "051":
                    return BProtocolErrors.Err051;
                case "053":
                    return BProtocolErrors.Err053;
                case "055":
                    return BProtocolErrors.Err055;
                case "056":
                    return BProtocolErrors.Err056;
                case "060":
                    return BProtocolErrors.Err060;
                case "061":
                    return BProtocolErrors.Err061;
                case "062":
                    return BProtocolErrors.Err062;
                case "063":
                    return BProtocolErrors.Err063;
                case "070":
                    return BProtocolErrors.Err070;
                case "071":
                    return BProtocolErrors.Err071;
                case "100":
                    return BProtocolErrors.Err100;
                case "101":
                    return BProtocolErrors.Err101;
                case "103":
                    return BProtocolErrors.Err103;
                case "106":
                    return BProtocolErrors.Err106;
                case "107":
                    return BProtocolErrors.Err107;
                case "108":
                    return BProtocolErrors.Err108;
                default:
                    return string.Empty;
            }
        }

        public override async Task<TestTerminalResult> TestConnection()
        {
            // Starts as failed and becomes successful only when a reply with a header arrives.
            var terminalResult = new TestTerminalResult()
            {
                Success = false
            };
            await TerminalNetworkClient.ProcessClientJob(async () =>
            {
                await TerminalNetworkClient.Connect().ConfigureAwait(false);

                await TerminalNetworkClient.ProcessNetworkStream(async () =>
                {
                    var appInfoRequest = new GetAppInfoBProtocolRequest();
                    appInfoRequest.Initialize(TransactionHeaderSettings);

                    // The test sends and receives directly instead of through the shared helper. A
                    // reply without data is therefore not followed by a final read or a confirm.
                    var sendRequestTask = TerminalNetworkClient.SendRequest(appInfoRequest).ConfigureAwait(false);
                    var result = await sendRequestTask;
                    if (!result)
                        throw new TerminalException(Strings.SendRequestFailed);

                    var responseTask = TerminalNetworkClient.ReceiveResponse().ConfigureAwait(false);
                    var responseContainer = await responseTask;
                    // The null-conditional check means a missing response leaves the result failed
                    // without throwing. Timeouted is copied in either case.
                    if (responseContainer.Response?.Header != null)
                        SetSuccessTerminalResult(terminalResult);
                    terminalResult.Timeouted = responseContainer.Timeouted;
                }).ConfigureAwait(false);

                TerminalNetworkClient.CloseConnection();
            }).ConfigureAwait(false);

            return terminalResult;
        }

        /// <summary>
        /// Sends a request and returns its reply. A header-only reply is treated as interim: the
        /// helper reads the final reply and then sends a confirm.
        /// </summary>
        private async Task<BProtocolResponseContainer> ProcessSendRequestAndGetResponse(IBProtocolRequest bProtocolRequest)
        {
            var isSendingSuccessful = await TerminalNetworkClient.SendRequest(bProtocolRequest).ConfigureAwait(false);
            if (!isSendingSuccessful)
            {
                throw new TerminalException(Strings.SendRequestFailed);
            }

            var responseContainer = await TerminalNetworkClient.ReceiveResponse().ConfigureAwait(false);
            // A reply without a header is reported with the same message as a failed send.
            if (responseContainer.Response.Header == null)
            {
                throw new TerminalException(Strings.SendRequestFailed);
            }
            else if (responseContainer.Response.Header != null && responseContainer.Response.Data == null) // but header is ValidResponse
            {
                await Task.Delay(DelayBeforeReadResultOfPayment);
                // The confirm request takes its header from these settings, so copying the
                // original request's transaction time here gives the confirm that same timestamp.
                TransactionHeaderSettings.TransactionTimestamp = bProtocolRequest.Header.TransactionTime;
                // Replaces the interim container, so callers only ever see the final reply.
                responseContainer = await GetFinalResponse(); // getting final response from terminal
                var confirmRequest = new ConfirmBProtocolRequest();
                confirmRequest.Initialize(TransactionHeaderSettings);
                // The confirm is sent after the final reply has been read; the method returns that
                // final reply.
                await TerminalNetworkClient.SendRequest(confirmRequest).ConfigureAwait(false); // sending confirming request
            }
            return responseContainer;
        }

        /// <summary>
        /// Virtual so subclasses can change how the final reply is awaited; by default it reads
        /// with TimeoutForReadResultOfPayment.
        /// </summary>
        protected virtual async Task<BProtocolResponseContainer> GetFinalResponse()
        {
            return await TerminalNetworkClient.ReceiveResponse(TimeoutForReadResultOfPayment).ConfigureAwait(false);
        }
    }
}
