/*
 * Drives a payment terminal over the Mpas intent protocol. Payment, cancel-last-transaction
 * reversal and the connection test each build a request with a fresh GUID transaction id, send it
 * through the shared TerminalNetworkClient, and then check the reply. Every public operation runs
 * inside DoTerminalNetworkClientJob, which turns timeouts and other exceptions into a failed
 * result with a message. Payment and cancel replies are accepted only when they echo the request's
 * identifier or already carry a user message; otherwise they are forced to fail with a message
 * naming the missing or different id. A successful payment is mapped onto PaymentTerminalResult,
 * including a variable symbol built from the card's last characters and the transaction time.
 */
using System;
using System.Threading.Tasks;
using Velsara.Common.Extensions;
using Velsara.Terminals.Clients.Network;
using Velsara.Terminals.Models.Datas.MpasProtocol.Response;
using Velsara.Terminals.Models.Requests.Mpas;
using Velsara.Terminals.Models.Responses.Mpas;
using Velsara.Terminals.Models.Results;
using Velsara.Terminals.Resources;
using Velsara.Terminals.VariableSymbol;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
    /// <summary>
    /// Stays abstract because PaymentTerminalType is not supplied here, so a derived class must
    /// provide it; the generic arguments bind this base to MpasIntentTerminalClient and the Mpas
    /// request and response types.
    /// </summary>
    internal abstract class MpasIntentPaymentTerminalClientBase : PaymentTerminalClientBase<MpasIntentTerminalClient, IMpasTerminalRequest, MpasTerminalResponseBase, MpasResponseContainer>
    {
        /// <summary>
        /// The result object is created here and captured by the job lambda, so any field set
        /// before an exception is still present on the object that DoTerminalNetworkClientJob
        /// returns.
        /// </summary>
        public override async Task<PaymentTerminalResult> ProcessPayment(Interfaces.IPurchaseTerminalData purchaseTerminalData)
        {
            var result = new PaymentTerminalResult();

            return await DoTerminalNetworkClientJob(result, async () =>
            {
                var mpasTransactionPaymentTerminalResponse = await PerformActionSendPayment(purchaseTerminalData.TotalAmount, purchaseTerminalData.DocumentNumber);

                // A null response and a response with Success false both end as a failure. The
                // terminal's own user message is preferred over the generic
                // FailedToProcessPaymentResponseFromTerminal text, and its log lines are copied so
                // the caller sees them.
                if (mpasTransactionPaymentTerminalResponse == null || !mpasTransactionPaymentTerminalResponse.Success)
                {
                    result.Success = false;
                    result.FullResponseMessageForUser = mpasTransactionPaymentTerminalResponse?.ResponseMessageForUser ??
                                                        Strings.FailedToProcessPaymentResponseFromTerminal;
                    
                    if (mpasTransactionPaymentTerminalResponse != null)
                    {
                        result.LogMessage.AddRange(mpasTransactionPaymentTerminalResponse.LogMessage);
                    }
                    
                    return result;
                }

                result.Success = true;

                // HostTransId is stored as PaymentAuthorizationData, and ProcessReversal later
                // passes that value back to identify the transaction to cancel.
                result.PaymentAuthorizationData = mpasTransactionPaymentTerminalResponse.MpasTransactionPaymentTerminalResponseData.HostTransId;
                result.SequenceId = mpasTransactionPaymentTerminalResponse.MpasTransactionPaymentTerminalResponseData.SequenceNumber;
                // Reads TerminalSettings, so Init must have run before a payment succeeds.
                result.VariableSymbol = CreateVariableSymbolFromResult(mpasTransactionPaymentTerminalResponse.MpasTransactionPaymentTerminalResponseData);
                result.PrimaryAccountNumber = mpasTransactionPaymentTerminalResponse.MpasTransactionPaymentTerminalResponseData.MaskedPan;
                result.ApprovalCode = mpasTransactionPaymentTerminalResponse.MpasTransactionPaymentTerminalResponseData.AuthCode;

                return result;
            });
        }

        public override async Task<ReversalTerminalResult> ProcessReversal(Interfaces.IReversalTerminalData reversalTerminalData)
        {
            var result = new ReversalTerminalResult();

            return await DoTerminalNetworkClientJob(result, async () =>
            {
                // Reversal cancels the last transaction, matched by the PaymentAuthorizationData
                // (the HostTransId) saved from the payment.
                var mpasCancelLastTransactionTerminalResponse = await PerformActionCancelLastTransaction(reversalTerminalData.PaymentAuthorizationData);

                if (mpasCancelLastTransactionTerminalResponse == null || !mpasCancelLastTransactionTerminalResponse.Success)
                {
                    result.Success = false;
                    result.FullResponseMessageForUser = mpasCancelLastTransactionTerminalResponse?.ResponseMessageForUser ??
                                                        Strings.FailedToProcessCancelLastTransaction;

                    if (mpasCancelLastTransactionTerminalResponse != null)
                    {
                        result.LogMessage.AddRange(mpasCancelLastTransactionTerminalResponse.LogMessage);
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
                // Success reflects only the terminal management reply, and no message is set
                // unless an exception is caught.
                result.Success = await PerformActionTestConnection();
                return result;
            });
        }

        protected override string GetTerminalResponseMessage(MpasTerminalResponseBase terminalResponse)
        {
            return terminalResponse.ResponseMessageForUser;
        }
        
        /// <summary>
        /// Resets Success to false before running the job, so a job that throws leaves a failed
        /// result. A TimeoutException sets Timeouted and a timeout message. Any other exception
        /// sets a generic connection message and logs the exception text and stack trace. The
        /// lambdas return the same object that was passed in, so assigning the awaited value loses
        /// no fields.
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

        /// <summary>
        /// The connection test uses the terminal management request, not the status request.
        /// </summary>
        private async Task<bool> PerformActionTestConnection()
        {
            var terminalVersionResponse = await PerformActionCheckTerminalManagement();
            return terminalVersionResponse.Success;
        }
        
        /// <summary>
        /// Sends a status request with a new GUID transaction id; ProcessSendIntent fills the
        /// supplied response object in place.
        /// </summary>
        private async Task<MpasTerminalStatusTerminalResponse> PerformActionCheckTerminalStatus()
        {
            var mpasTerminalStatusTerminalRequest = new MpasTerminalStatusTerminalRequest()
            {
                TransactionId = Guid.NewGuid().ToString()
            };
            
            var mpasTerminalStatusTerminalResponse = new MpasTerminalStatusTerminalResponse();

            await TerminalNetworkClient.ProcessSendIntent(mpasTerminalStatusTerminalRequest, mpasTerminalStatusTerminalResponse);
            mpasTerminalStatusTerminalResponse.Success = mpasTerminalStatusTerminalResponse.Success;

            return mpasTerminalStatusTerminalResponse;
        }

        private async Task<MpasTerminalManagementTerminalResponse> PerformActionCheckTerminalManagement()
        {
            var mpasTerminalManagementTerminalRequest = new MpasTerminalManagementTerminalRequest()
            {
                TransactionId = Guid.NewGuid().ToString()
            };
            
            var mpasTerminalManagementTerminalResponse = new MpasTerminalManagementTerminalResponse();

            await TerminalNetworkClient.ProcessSendIntent(mpasTerminalManagementTerminalRequest, mpasTerminalManagementTerminalResponse);
            mpasTerminalManagementTerminalResponse.Success = mpasTerminalManagementTerminalResponse.Success;

            return mpasTerminalManagementTerminalResponse;
        }

        private async Task<MpasTransactionPaymentTerminalResponse> PerformActionSendPayment(decimal totalAmount, string documentNumber)
        {
            var mpasTransactionPaymentTerminalRequest = new MpasTransactionPaymentTerminalRequest()
            {
                TransactionId = Guid.NewGuid().ToString(),
                TotalAmount = totalAmount
            };

            var mpasTransactionPaymentTerminalResponse = new MpasTransactionPaymentTerminalResponse();

            // ProcessSendIntent fills the given response object rather than returning a new one.
            await TerminalNetworkClient.ProcessSendIntent(mpasTransactionPaymentTerminalRequest, mpasTransactionPaymentTerminalResponse);
            
            // A reply is accepted when it echoes the request's transaction id, or when it already
            // carries a user message such as a terminal decline text; in both cases it keeps its
            // own Success value. Any other reply is forced to fail with an explanatory message.
            if (mpasTransactionPaymentTerminalRequest.TransactionId == mpasTransactionPaymentTerminalResponse.TransactionId ||
                !mpasTransactionPaymentTerminalResponse.ResponseMessageForUser.IsNullOrWhiteSpace())
            {
                return mpasTransactionPaymentTerminalResponse;
            }

            mpasTransactionPaymentTerminalResponse.Success = false;

            // The checks run in order: an empty request id first, then an empty response id, and
            // otherwise a mismatch between the two ids.
            if (mpasTransactionPaymentTerminalRequest.TransactionId.IsNullOrWhiteSpace())
            {
                mpasTransactionPaymentTerminalResponse.ResponseMessageForUser = Strings.TransactionIdInTheTerminalRequestIsEmpty;
            }
            else if (mpasTransactionPaymentTerminalResponse.TransactionId.IsNullOrWhiteSpace())
            {
                mpasTransactionPaymentTerminalResponse.ResponseMessageForUser = Strings.TransactionIdInTheResponseFromTheTerminalIsEmpty;
            }
            else
            {
                // The format receives the response id as argument 0 and the request id as argument
                // 1.
                mpasTransactionPaymentTerminalResponse.ResponseMessageForUser = string.Format(Strings.TransactionIdInTheResponseFromTerminalIsDifferentFromTheTransactionIdInTheRequestToTerminal,
                    mpasTransactionPaymentTerminalResponse.TransactionId, mpasTransactionPaymentTerminalRequest.TransactionId);
            }

            return mpasTransactionPaymentTerminalResponse;
        }

        /// <summary>
        /// Matching uses HostTransId inside the response data, not the GUID transaction id. When
        /// the data block is missing, the comparison sees null, so the reply is accepted only if it
        /// has a user message or if hostTransId is null as well.
        /// </summary>
        private async Task<MpasCancelLastTransactionTerminalResponse> PerformActionCancelLastTransaction(string hostTransId)
        {
            var mpasCancelLastTransactionTerminalRequest = new MpasCancelLastTransactionTerminalRequest()
            {
                TransactionId = Guid.NewGuid().ToString(),
                HostTransId = hostTransId
            };

            var mpasCancelLastTransactionTerminalResponse = new MpasCancelLastTransactionTerminalResponse();

            await TerminalNetworkClient.ProcessSendIntent(mpasCancelLastTransactionTerminalRequest, mpasCancelLastTransactionTerminalResponse);

            if (mpasCancelLastTransactionTerminalRequest.HostTransId == mpasCancelLastTransactionTerminalResponse.MpasCancelLastTransactionTerminalResponseData?.HostTransId ||
                !mpasCancelLastTransactionTerminalResponse.ResponseMessageForUser.IsNullOrWhiteSpace())
            {
                return mpasCancelLastTransactionTerminalResponse;
            }

            mpasCancelLastTransactionTerminalResponse.Success = false;
            // When the data block is missing, the response value formatted into this message is
            // null.
            mpasCancelLastTransactionTerminalResponse.ResponseMessageForUser = string.Format(Strings.HostTransactionIdInTheResponseFromTerminalIsDifferentFromTheHostTransactionIdInTheRequestToTerminal,
                mpasCancelLastTransactionTerminalResponse.MpasCancelLastTransactionTerminalResponseData?.HostTransId, mpasCancelLastTransactionTerminalRequest.HostTransId);
            return mpasCancelLastTransactionTerminalResponse;
        }

        /// <summary>
        /// Takes the last four characters of MaskedPan, or all of it when it is shorter. For
        /// example, "************1234" gives "1234", "12" gives "12", and null or whitespace gives
        /// an empty string.
        /// </summary>
        private string CreateVariableSymbolFromResult(MpasTransactionPaymentTerminalResponseData mpasTransactionPaymentTerminalResponseData)
        {
            var lastFourCharactersOfCardNumber = mpasTransactionPaymentTerminalResponseData.MaskedPan.IsNullOrWhiteSpace()
                ? string.Empty
                : mpasTransactionPaymentTerminalResponseData.MaskedPan.Substring(Math.Max(0, mpasTransactionPaymentTerminalResponseData.MaskedPan.Length - 4));


            var variableSymbolData = new BProtocolVariableSymbolData()
            {
                ErcIdentification = TerminalSettings.ErcIdentification,
                TransactionDate = mpasTransactionPaymentTerminalResponseData.TransactionTimeAsDateTime ?? DateTime.Now,
                LastFourCharactersOfCardNumber = lastFourCharactersOfCardNumber
            };

            // BProtocolVariableSymbolService builds the symbol from the ERC identification, the
            // date and the card characters gathered above.
            var variableSymbolService = new BProtocolVariableSymbolService();
            var variableSymbol = variableSymbolService.CreateVariableSymbol(variableSymbolData);

            return variableSymbol;
        }
    }
}
