/*
 * Drives a payment terminal over the Mplus intent protocol. Each public operation builds a
 * request, sends it through TerminalNetworkClient.ProcessSendIntent, which fills a response
 * object, and wraps the work in DoTerminalNetworkClientJob so that exceptions become failed
 * results. Replies are not compared against request identifiers here. The variable symbol is
 * generated from the document number before the payment is sent, and the result's symbol is read
 * back from the reply's InvoiceNumber. The connection test is a handshake.
 */
using System;
using System.Threading.Tasks;
using Velsara.Terminals.Clients.Network;
using Velsara.Terminals.Models.Requests.Mplus;
using Velsara.Terminals.Models.Responses.Mplus;
using Velsara.Terminals.Models.Results;
using Velsara.Terminals.Resources;
using Velsara.Terminals.VariableSymbol;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
    /// <summary>
    /// Stays abstract because PaymentTerminalType is not supplied here; derived classes such as the
    /// ComGate Nexgo client provide it.
    /// </summary>
    internal abstract class MplusIntentPaymentTerminalClientBase : PaymentTerminalClientBase<MplusIntentTerminalClient, IMplusTerminalRequest, MplusTerminalResponseBase, MplusResponseContainer>
    {
        public override async Task<PaymentTerminalResult> ProcessPayment(Interfaces.IPurchaseTerminalData purchaseTerminalData)
        {
            var result = new PaymentTerminalResult();

            return await DoTerminalNetworkClientJob(result, async () =>
            {

                var mplusPaymentTerminalResponse = await PerformActionSendPayment(purchaseTerminalData.TotalAmount, purchaseTerminalData.DocumentNumber);
                // A null response and Success false both end as a failure. The terminal's user
                // message is preferred over the generic text, and its log lines are copied into
                // the result.
                if (mplusPaymentTerminalResponse == null || !mplusPaymentTerminalResponse.Success)
                {
                    result.Success = false;
                    result.FullResponseMessageForUser = mplusPaymentTerminalResponse?.ResponseMessageForUser ??
                                                        Strings.FailedToProcessPaymentResponseFromTerminal;

                    if (mplusPaymentTerminalResponse != null)
                    {
                        result.LogMessage.AddRange(mplusPaymentTerminalResponse.LogMessage);
                    }
                    return result;
                }

                result.Success = true;

                // The reply's TransactionId becomes PaymentAuthorizationData, which
                // ProcessReversal later sends as the id of the transaction to reverse.
                result.PaymentAuthorizationData = mplusPaymentTerminalResponse.MplusPaymentTerminalResponseData.TransactionId;
                result.SequenceId = mplusPaymentTerminalResponse.MplusPaymentTerminalResponseData.SequenceNumber;
                result.PrimaryAccountNumber = mplusPaymentTerminalResponse.MplusPaymentTerminalResponseData.Pan;
                result.ApprovalCode = mplusPaymentTerminalResponse.MplusPaymentTerminalResponseData.AuthCode;
                // VariableSymbol is taken from the reply's InvoiceNumber rather than from the
                // symbol computed before sending.
                result.VariableSymbol = mplusPaymentTerminalResponse.MplusPaymentTerminalResponseData.InvoiceNumber;

                return result;
            });
        }

        public override async Task<ReversalTerminalResult> ProcessReversal(Interfaces.IReversalTerminalData reversalTerminalData)
        {
            var result = new ReversalTerminalResult();

            return await DoTerminalNetworkClientJob(result, async () =>
            {
                // Reverses by transaction id instead of cancelling the last transaction, but the
                // failure fallback text is still FailedToProcessCancelLastTransaction.
                var mplusReversalByIdTerminalResponse = await PerformActionReversalById(reversalTerminalData.PaymentAuthorizationData);

                if (mplusReversalByIdTerminalResponse == null || !mplusReversalByIdTerminalResponse.Success)
                {
                    result.Success = false;
                    result.FullResponseMessageForUser = mplusReversalByIdTerminalResponse?.ResponseMessageForUser ??
                                                        Strings.FailedToProcessCancelLastTransaction;

                    if (mplusReversalByIdTerminalResponse != null)
                    {
                        result.LogMessage.AddRange(mplusReversalByIdTerminalResponse.LogMessage);
                    }

                    return result;
                }

                result.Success = true;
                return result;
            });
        }

        public override async Task<TestTerminalResult> TestConnection()
        {
            var result = new TestTerminalResult();
            
            return await DoTerminalNetworkClientJob(result, async () =>
            {
                result.Success = await PerformActionTestConnection();
                return result;
            });
        }

        protected override string GetTerminalResponseMessage(MplusTerminalResponseBase terminalResponse)
        {
            return terminalResponse.ResponseMessageForUser;
        }
        
        /// <summary>
        /// Success is reset to false first. A TimeoutException marks the result Timeouted with a
        /// timeout message. Any other exception, including an OverflowException from the amount
        /// conversion in PerformActionSendPayment, gives a generic connection message plus a log
        /// line with the exception text and stack trace.
        /// </summary>
        private async Task<TTerminalResult> DoTerminalNetworkClientJob<TTerminalResult>(TTerminalResult result, Func<Task<TTerminalResult>> jobToBePerformedOnTerminal)
            where TTerminalResult : TerminalResult
        {
            result.Success = false;
            
            try
            {
                result = await jobToBePerformedOnTerminal();
            }
            catch (TimeoutException)
            {
                result.ResponseMessage = Strings.FailedToConnectToPaymentTerminalInTimeInterval;
                result.Timeouted = true;
            }
            catch (Exception exception)
            {
                result.ResponseMessage = Strings.FailedToConnectToTerminal;
                result.LogMessage.Add($"Exception during job on terminal network client: {exception.Message} {exception.StackTrace}");
            }

            return result;
        }

        private async Task<bool> PerformActionTestConnection()
        {
            var handshakeResponse = await PerformActionCheckTerminalManagement();
            // Only the handshake's Success flag is used; its message and log lines are not passed
            // on.
            return handshakeResponse.Success;
        }

        private async Task<MplusHandshakeTerminalResponse> PerformActionCheckTerminalManagement()
        {
            // The handshake request is sent without a transaction id.
            var mplusHandshakeTerminalRequest = new MplusHandshakeTerminalRequest();
            var mplusHandshakeTerminalResponse = new MplusHandshakeTerminalResponse();

            await TerminalNetworkClient.ProcessSendIntent(mplusHandshakeTerminalRequest, mplusHandshakeTerminalResponse);

            return mplusHandshakeTerminalResponse;
        }

        private async Task<MplusPaymentTerminalResponse> PerformActionSendPayment(decimal totalAmount, string documentNumber)
        {
            // The request's DocumentNumber carries the symbol that
            // NexgoComGateVariableSymbolService derives from the document number, not the raw
            // document number.
            var variableSymbolGenerationService = new NexgoComGateVariableSymbolService();
            var variableSymbol = variableSymbolGenerationService.CreateVariableSymbol(new VariableSymbolFromDocumentNumberData()
            {
                DocumentNumber = documentNumber
            });

            // Convert.ToInt32 rounds a decimal to the nearest integer, with halves going to even.
            // For example, 123.45 gives 12345 and 10.125 gives 1012. A value above Int32.MaxValue
            // hundredths throws OverflowException.
            var mplusPaymentTerminalRequest = new MplusPaymentTerminalRequest()
            {
                TotalAmount = Convert.ToInt32(totalAmount * 100), // amount in Kč x100 -> Haléřích
                DocumentNumber = variableSymbol
            };

            var mplusPaymentTerminalResponse = new MplusPaymentTerminalResponse();

            await TerminalNetworkClient.ProcessSendIntent(mplusPaymentTerminalRequest, mplusPaymentTerminalResponse);

            return mplusPaymentTerminalResponse;
        }

        private async Task<MplusReversalByIdTerminalResponse> PerformActionReversalById(string transactionIdToCancel)
        {
            // A fresh GUID identifies this request, and TransactionIdToCancel carries the
            // PaymentAuthorizationData stored by ProcessPayment.
            var mplusReversalByIdTerminalRequest = new MplusReversalByIdTerminalRequest()
            {
                TransactionId = Guid.NewGuid().ToString(),
                TransactionIdToCancel = transactionIdToCancel
            };

            var mplusReversalByIdTerminalResponse = new MplusReversalByIdTerminalResponse();

            // The reply is returned as filled, with no id comparison.
            await TerminalNetworkClient.ProcessSendIntent(mplusReversalByIdTerminalRequest, mplusReversalByIdTerminalResponse);

            return mplusReversalByIdTerminalResponse;
        }
    }
}
