/*
 * Runs card purchases and connection tests against a KB-type terminal over TCP using the B
 * protocol. Each operation runs inside the network client's job wrapper: it connects, does its
 * send and receive work inside a stream scope, then closes the connection. For a purchase, the
 * subclass builds the request through GetNormalPurchaseRequest. A header-only first reply counts
 * as acceptance; the code then waits for the transaction result and sends a confirmation. Response
 * codes are turned into user texts through a fixed table of KB error strings.
 */
using Velsara.Terminals.Constants;
using Velsara.Terminals.Enums;
using Velsara.Terminals.Exceptions;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models.Datas.BProtocol;
using Velsara.Terminals.Models.Headers;
using Velsara.Terminals.Models.Requests.BProtocol;
using Velsara.Terminals.Models.Responses.BProtocol;
using Velsara.Terminals.Models.Results;
using Velsara.Terminals.Resources;
using System;
using System.Threading.Tasks;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
    internal abstract class TcpKbPaymentTerminalClientBase<TNormalPurchaseDataBase> : BProtocolTcpPaymentTerminalClientBase<TNormalPurchaseDataBase>
        where TNormalPurchaseDataBase : NormalPurchaseDataBase, new()
    {
        protected abstract override NormalPurchaseBProtocolRequest<TNormalPurchaseDataBase> GetNormalPurchaseRequest();

        /// <summary>
        /// Built anew on every get with message number '0', so the current ERC identification from
        /// TerminalSettings is used for each request.
        /// </summary>
        private TransactionHeaderSettings TransactionHeaderSettings
        {
            get
            {
                return new TransactionHeaderSettings
                {
                    MessageNumber = '0',
                    ErcIdentification = TerminalSettings.ErcIdentification
                };
            }
        }

        public override async Task<PaymentTerminalResult> ProcessPayment(IPurchaseTerminalData purchaseTerminalData)
        {
            var terminalResult = new PaymentTerminalResult();

            await TerminalNetworkClient.ProcessClientJob(async () =>
            {
                // Stays true unless the first reply already carries data; it decides whether a
                // second read and a confirmation follow.
                var paymentRequestAccepted = true;

                await TerminalNetworkClient.Connect()
                    .ConfigureAwait(false);

                await TerminalNetworkClient.ProcessNetworkStream(async () =>
                {
                    var normalPurchaseRequest = GetNormalPurchaseRequest();
                    // The header and the purchase data must be set before sending, because the
                    // request is serialized from them.
                    normalPurchaseRequest.Initialize(TransactionHeaderSettings, purchaseTerminalData);

                    var wasSend = await TerminalNetworkClient.SendRequest(normalPurchaseRequest)
                        .ConfigureAwait(false);

                    if(!wasSend)
                        throw new TerminalException(Strings.SendRequestFailed);

                    var responseContainer = await TerminalNetworkClient.ReceiveResponse()
                        .ConfigureAwait(false);

                    // A first reply without a header means the terminal did not answer the request
                    // properly, so it is reported as a send failure.
                    if(responseContainer.Response.Header == null)
                        throw new TerminalException(Strings.SendRequestFailed);

                    // A reply that has both a header and data is taken as the terminal's final
                    // answer, for example an immediate rejection. The second read and the
                    // confirmation are then skipped, and the code and message come from this first
                    // reply.
                    if(responseContainer.Response.Header != null && responseContainer.Response.Data != null)
                        paymentRequestAccepted = false;

                    // This value is used for the second read only; the first read uses the network
                    // client's default wait.
                    var requestTimeout = 60000;

                    if(paymentRequestAccepted)
                    {
                        // After a header-only acknowledgement, the actual transaction result
                        // arrives as a separate reply.
                        responseContainer = await TerminalNetworkClient.ReceiveResponse(requestTimeout)
                            .ConfigureAwait(false);

                        // Purchase details are filled in only on success. The code and message
                        // below are written in both cases.
                        if(responseContainer.Response.Success)
                            SetSuccessTerminalResult(terminalResult, responseContainer, normalPurchaseRequest);

                        // A confirmation is sent after the result has been read, whether or not
                        // the payment succeeded.
                        var confirmRequest = new ConfirmBProtocolRequest();
                        confirmRequest.Initialize(TransactionHeaderSettings);

                        await TerminalNetworkClient.SendRequest(confirmRequest)
                            .ConfigureAwait(false);
                    }
                    // responseContainer holds the latest reply here: the result reply on the
                    // accepted path, or the first reply otherwise.
                    SetTerminalResultResponseCodeAndMessage(terminalResult, responseContainer.Response);
                }).ConfigureAwait(false);

                // This call is reached only after the stream work has returned.
                TerminalNetworkClient.CloseConnection();
            }).ConfigureAwait(false);

            return terminalResult;
        }

        protected override string GetTerminalResponseMessage(BProtocolTerminalResponse terminalResponse)
        {
            // Codes are matched as exact three-character strings. For example, "051" maps to
            // Err051, but "51" or any code not listed yields an empty string.
            switch(terminalResponse.ResponseCode)
            {
                case "050":
                    return YomaniKbErrors.Err050;
                case "051":
                    return YomaniKbErrors.Err051;
                case "053":
                    return YomaniKbErrors.Err053;
                case "055":
                    return YomaniKbErrors.Err055;
                case "056":
                    return YomaniKbErrors.Err056;
                case "060":
                    return YomaniKbErrors.Err060;
                case "061":
                    return YomaniKbErrors.Err061;
                case "062":
                    return YomaniKbErrors.Err062;
                case "063":
                    return YomaniKbErrors.Err063;
                case "070":
                    return YomaniKbErrors.Err070;
                case "071":
                    return YomaniKbErrors.Err071;
                case "100":
                    return YomaniKbErrors.Err100;
                case "101":
                    return YomaniKbErrors.Err101;
                case "103":
                    return YomaniKbErrors.Err103;
                case "106":
                    return YomaniKbErrors.Err106;
                case "107":
                    return YomaniKbErrors.Err107;
                case "108":
                    return YomaniKbErrors.Err108;
                default:
                    return string.Empty;
            }
        }

        public override async Task<TestTerminalResult> TestConnection()
        {
            // The result starts as a failure. Only a reply carrying both data and a header turns
            // it into a success.
            var terminalResult = new TestTerminalResult
            {
                Success = false
            };

            await TerminalNetworkClient.ProcessClientJob(async () =>
            {
                await TerminalNetworkClient.Connect()
                    .ConfigureAwait(false);

                await TerminalNetworkClient.ProcessNetworkStream(async () =>
                {
                    // An application-info request is used only to check that the terminal answers.
                    var testRequest = new GetAppInfoBProtocolRequest();
                    testRequest.Initialize(TransactionHeaderSettings);

                    var wasSend = await TerminalNetworkClient.SendRequest(testRequest)
                        .ConfigureAwait(false);

                    if(!wasSend)
                        throw new TerminalException(Strings.SendRequestFailed);

                    var responseContainer = await TerminalNetworkClient.ReceiveResponse()
                        .ConfigureAwait(false);

                    if(responseContainer.Response?.Data != null)
                    {
                        if(responseContainer.Response?.Header != null)
                            SetSuccessTerminalResult(terminalResult);
                    }

                    // The timeout flag is copied whether or not the test succeeded, so callers can
                    // tell no answer apart from a bad answer.
                    terminalResult.Timeouted = responseContainer.Timeouted;
                }).ConfigureAwait(false);

                TerminalNetworkClient.CloseConnection();
            }).ConfigureAwait(false);

            return terminalResult;
        }
    }
}
