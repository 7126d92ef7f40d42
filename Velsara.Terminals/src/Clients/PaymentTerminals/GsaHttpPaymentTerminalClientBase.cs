/*
 * Drives a payment terminal over HTTP through a fixed sequence of requests for payments, reversals
 * and connection tests. ProcessPayment and ProcessReversal each check that the terminal is online,
 * start a transaction, and poll its status until it reports Finished or a count or time cap is
 * reached. They then fetch the result and send a confirm or reject. Each step builds a request
 * carrying the configured terminal password and lets the inherited TerminalNetworkClient fill a
 * response object in place. Every public operation runs inside DoTerminalNetworkClientJob, which
 * turns exceptions into a failed result.
 */
namespace Velsara.Terminals.Clients.PaymentTerminals
{
    using Velsara.Common.Extensions;
    using Velsara.Terminals.Clients.Network;
    using Velsara.Terminals.Enums;
    using Velsara.Terminals.Enums.Gsa;
    using Velsara.Terminals.Interfaces;
    using Velsara.Terminals.Models.Requests.Gsa;
    using Velsara.Terminals.Models.Responses.Gsa;
    using Velsara.Terminals.Models.Results;
    using Velsara.Terminals.Resources;
    using Velsara.Terminals.VariableSymbol;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Holds no instance state of its own beyond constants; the network client and the terminal
    /// settings come from the generic base class.
    /// </summary>
    internal abstract class GsaHttpPaymentTerminalClientBase : PaymentTerminalClientBase<GsaHttpTerminalClient, IGsaTerminalRequest, GsaTerminalResponseBase, GsaResponseContainer>
    {
        /// <summary>
        /// Upper bound on status polls per transaction; with the 2 s delay before each poll, it
        /// caps waiting at about 80 s even if every status request returns at once.
        /// </summary>
        private const int MaximumNumberOfTransactionStatusQueries = 40;
        /// <summary>
        /// Awaited before every status poll, including the first, so the terminal is first asked
        /// about the transaction no sooner than 2 s after it was started.
        /// </summary>
        private const int MinimumTimeBetweenTwoQueriesOnTransactionStatusInMillisecond = 2000;
        /// <summary>
        /// Wall-clock cap on polling, checked before each delay and measured from just after the
        /// start request succeeded, so it ends the loop early when requests are slow. Example: if
        /// each status request takes 1 s, a cycle takes about 3 s, elapsed time reaches 81 s before
        /// the 28th poll, and only 27 polls are sent instead of 40.
        /// </summary>
        private const int MaximumTimeWaitingForTheTransactionToBeExecutedInSecond = 80;

        /// <summary>
        /// Method sends the purchase transaction to payment terminal.
        /// </summary>
        /// <param name="purchaseTerminalData">Data to be processed as purchase.</param>
        /// <returns>The result of purchase transaction on payment terminal.</returns>
        public override async Task<PaymentTerminalResult> ProcessPayment(IPurchaseTerminalData purchaseTerminalData)
        {
            // Initialize
            var paymentTerminalResult = new PaymentTerminalResult();

            // The lambda mutates and returns the same paymentTerminalResult, so if it throws, the
            // wrapper returns this instance with whatever earlier steps already wrote, such as
            // PaymentAuthorizationData.
            return await this.DoTerminalNetworkClientJob(paymentTerminalResult, async () =>
            {
                // 1. Ask for terminal status
                var terminalResponse = await this.PerformActionCheckTerminalStatus();
                // No null check is needed because PerformActionCheckTerminalStatus always returns
                // the response it created, and its Success already includes the IsOnline check.
                if (!terminalResponse.Success)
                {
                    paymentTerminalResult.Success = false;
                    paymentTerminalResult.FullResponseMessageForUser = terminalResponse.ResponseMessageForUser;
                    paymentTerminalResult.LogMessage.AddRange(terminalResponse.LogMessage);
                    return paymentTerminalResult;
                }

                // 2. Initiate payment action on terminal
                var startPaymentTerminalResponse = await this.PerformActionStartPayment(purchaseTerminalData.TotalAmount, purchaseTerminalData.DocumentNumber);
                // A failed start returns without sending any confirm or reject, since
                // PaymentAuthorizationData has not been set yet.
                if (startPaymentTerminalResponse == null || !startPaymentTerminalResponse.Success)
                {
                    paymentTerminalResult.Success = false;
                    // The terminal's own message is preferred; the resource text is used only when
                    // there is no response object.
                    paymentTerminalResult.FullResponseMessageForUser = startPaymentTerminalResponse?.ResponseMessageForUser ?? Strings.FailedToInitiatePaymentTransactionPleaseResendThePaymentLater;
                    if (startPaymentTerminalResponse != null)
                    {
                        paymentTerminalResult.LogMessage.AddRange(startPaymentTerminalResponse.LogMessage);
                    }
                    return paymentTerminalResult;
                }

                var isTransactionStartedSuccessfully = false;
                // Taken after the start request, so that request's duration does not count toward
                // the 80 s polling limit.
                var startGettingTransactionStatus = DateTime.Now;

                // 3. Get authorization code = transaction ID
                paymentTerminalResult.PaymentAuthorizationData = startPaymentTerminalResponse.TransactionId;

                // 3.1 Try to connect payment terminal with merchant payment terminal to check the actual status of payment transaction over and over again.
                for (int queryCount = 0; queryCount < MaximumNumberOfTransactionStatusQueries; queryCount++)
                {
                    // Check if maximum time for taken for this block code has been already exceeded. Then we will stop checking and querying terminal about the status.
                    if (DateTime.Now.Subtract(startGettingTransactionStatus).TotalSeconds > MaximumTimeWaitingForTheTransactionToBeExecutedInSecond)
                    {
                        break;
                    }

                    await Task.Delay(MinimumTimeBetweenTwoQueriesOnTransactionStatusInMillisecond);
                    // Polls with the ID returned by the start request; an unsuccessful or not yet
                    // Finished answer does not abort the loop but lets it go on to the next poll.
                    var gsaTransactionStatusResponse = await this.PerformActionGetTransactionStatus(paymentTerminalResult.PaymentAuthorizationData);
                    // Passes only when the query succeeded and NotIn with Finished is false, that
                    // is when the status is Finished.
                    if (gsaTransactionStatusResponse != null && gsaTransactionStatusResponse.Success && !gsaTransactionStatusResponse.GsaTransactionStatus.NotIn(GsaTransactionStatusEnum.Finished))
                    {
                        // The card has been read and processed by payment terminal once the transaction status is GsaTransactionStatusEnum.Finished.
                        isTransactionStartedSuccessfully = true;
                        break;
                    }
                }

                // 3.2 If payment transaction has not been started in the time interval, we should quit the method.
                if (!isTransactionStartedSuccessfully)
                {
                    // Reached both on timeout and when the query count runs out. The terminal is
                    // told to reject the started transaction on this path.
                    paymentTerminalResult.Success = false;
                    paymentTerminalResult.FullResponseMessageForUser = Strings.FailedToLoadCardWithinTimeout;
                    // The reject's own response is ignored, so the user still sees the timeout
                    // text whatever the terminal answers.
                    await this.PerformActionSendTransactionConfirm(paymentTerminalResult.PaymentAuthorizationData, false);
                    return paymentTerminalResult;
                }

                // 4. If everything is fine, start processing payment transaction (get the result of payment).
                var transactionResultTerminalResponse = await this.PerformActionGetTransactionResult(paymentTerminalResult.PaymentAuthorizationData);
                // A payment counts only if the result query succeeded and neither IsReversed nor
                // Reversal is set; ProcessReversal instead requires Reversal to be true.
                if (transactionResultTerminalResponse == null || !transactionResultTerminalResponse.Success || transactionResultTerminalResponse.IsReversed || transactionResultTerminalResponse.Reversal)
                {
                    paymentTerminalResult.Success = false;
                    paymentTerminalResult.FullResponseMessageForUser = transactionResultTerminalResponse?.ResponseMessageForUser ?? Strings.FailedToGetResultOfPaymentOnTheTerminalPaymentHasNotBeenMade;
                    if (transactionResultTerminalResponse != null)
                    {
                        paymentTerminalResult.LogMessage.AddRange(transactionResultTerminalResponse.LogMessage);
                    }
                    // Sends the reject (false) after the log messages are copied; its outcome is
                    // not checked, and the user message from the failed result query stays.
                    await this.PerformActionSendTransactionConfirm(paymentTerminalResult.PaymentAuthorizationData, false);
                    return paymentTerminalResult;
                }

                // 5. After all this stuff is done, we should confirm the result of merchant transaction.
                var transactionConfirmTerminalResponse = await this.PerformActionSendTransactionConfirm(paymentTerminalResult.PaymentAuthorizationData, true);
                // Unlike the earlier failure paths after the start, a failed confirm returns
                // without also sending a reject.
                if (transactionConfirmTerminalResponse == null || !transactionConfirmTerminalResponse.Success)
                {
                    paymentTerminalResult.Success = false;
                    paymentTerminalResult.FullResponseMessageForUser = transactionConfirmTerminalResponse?.ResponseMessageForUser ?? Strings.FailedToConfirmResultOfPaymentOnTheTerminalPaymentHasNotBeenMade1;
                    if (transactionConfirmTerminalResponse != null)
                    {
                        paymentTerminalResult.LogMessage.AddRange(transactionConfirmTerminalResponse.LogMessage);
                    }
                    return paymentTerminalResult;
                }

                // 6. When all rocks well, we're so happy and wanna see more big amount of money on our acounts.
                paymentTerminalResult.Success = true;

                // Replaces the transaction ID taken from the start response with the one reported
                // in the result data.
                paymentTerminalResult.PaymentAuthorizationData = transactionResultTerminalResponse.GsaTransactionResultTerminalResponseData.TransactionId;
                // SequenceNumber and, below, AuthCode are turned into strings with ToString before
                // they are stored.
                paymentTerminalResult.SequenceId = transactionResultTerminalResponse.GsaTransactionResultTerminalResponseData.SequenceNumber.ToString();
                paymentTerminalResult.VariableSymbol = transactionResultTerminalResponse.GsaTransactionResultTerminalResponseData.InvoiceNumber;
                paymentTerminalResult.PrimaryAccountNumber = transactionResultTerminalResponse.GsaTransactionResultTerminalResponseData.Pan;
                paymentTerminalResult.ApprovalCode = transactionResultTerminalResponse.GsaTransactionResultTerminalResponseData.AuthCode.ToString();

                // Partial approval is passed on unchanged, and Success stays true even when only
                // part of the amount was approved.
                paymentTerminalResult.IsPartialApprovement = transactionResultTerminalResponse.IsPartialApprovement;
                paymentTerminalResult.PartialApprovementAmount = transactionResultTerminalResponse.PartialApprovementAmount;

                return paymentTerminalResult;
            });
        }

        /// <summary>
        /// Method sends the transaction for reversal (cancel) to payment terminal.
        /// </summary>
        /// <param name="reversalTerminalData">Data to be processed as reversal.</param>
        /// <returns>The result of reversal transaction on payment terminal.</returns>
        public override async Task<ReversalTerminalResult> ProcessReversal(IReversalTerminalData reversalTerminalData)
        {
            // Initialize
            var reversalTerminalResult = new ReversalTerminalResult();

            // Uses the same wrapper and mutated-instance pattern as ProcessPayment, so an
            // exception keeps whatever the lambda already wrote.
            return await this.DoTerminalNetworkClientJob(reversalTerminalResult, async () =>
            {
                // 1. Ask for terminal status
                var terminalResponse = await this.PerformActionCheckTerminalStatus();
                if (!terminalResponse.Success)
                {
                    reversalTerminalResult.Success = false;
                    reversalTerminalResult.FullResponseMessageForUser = terminalResponse.ResponseMessageForUser;
                    reversalTerminalResult.LogMessage.AddRange(terminalResponse.LogMessage);
                    return reversalTerminalResult;
                }

                // 2. Initiate reversal action on terminal
                var startReversalTerminalResponse = await this.PerformActionStartReversalOfPayment(reversalTerminalData.PaymentAuthorizationData);
                if (startReversalTerminalResponse == null || !startReversalTerminalResponse.Success)
                {
                    reversalTerminalResult.Success = false;
                    reversalTerminalResult.FullResponseMessageForUser = startReversalTerminalResponse?.ResponseMessageForUser ?? Strings.FailedToInitiatePaymentTransactionPleaseResendThePaymentLater;
                    if (startReversalTerminalResponse != null)
                    {
                        reversalTerminalResult.LogMessage.AddRange(startReversalTerminalResponse.LogMessage);
                    }
                    return reversalTerminalResult;
                }

                var isTransactionStartedSuccessfully = false;
                var startGettingTransactionStatus = DateTime.Now;

                // 3. Get authorization code = transaction ID
                reversalTerminalResult.PaymentAuthorizationData = startReversalTerminalResponse.TransactionId;

                // 3.1 Try to connect payment terminal with merchant payment terminal to check the actual status of payment transaction over and over again.
                for (int queryCount = 0; queryCount < MaximumNumberOfTransactionStatusQueries; queryCount++)
                {
                    // Check if maximum time for taken for this block code has been already exceeded. Then we will stop checking and querying terminal about the status.
                    if (DateTime.Now.Subtract(startGettingTransactionStatus).TotalSeconds > MaximumTimeWaitingForTheTransactionToBeExecutedInSecond)
                    {
                        break;
                    }

                    await Task.Delay(MinimumTimeBetweenTwoQueriesOnTransactionStatusInMillisecond);
                    // Polling matches ProcessPayment: the same count and time caps, and the same
                    // delay before each query.
                    var gsaTransactionStatusResponse = await this.PerformActionGetTransactionStatus(reversalTerminalResult.PaymentAuthorizationData);
                    if (gsaTransactionStatusResponse != null && gsaTransactionStatusResponse.Success && !gsaTransactionStatusResponse.GsaTransactionStatus.NotIn(GsaTransactionStatusEnum.Finished))
                    {
                        // The card has been read and processed by payment terminal once the transaction status is GsaTransactionStatusEnum.Finished.
                        isTransactionStartedSuccessfully = true;
                        break;
                    }
                }

                // 3.2 If payment transaction has not been started in the time interval, we should quit the method.
                if (!isTransactionStartedSuccessfully)
                {
                    reversalTerminalResult.Success = false;
                    reversalTerminalResult.FullResponseMessageForUser = Strings.FailedToLoadCardWithinTimeout;
                    // On timeout the reversal transaction is rejected too, and the reply to that
                    // reject is ignored.
                    await this.PerformActionSendTransactionConfirm(reversalTerminalResult.PaymentAuthorizationData, false);
                    return reversalTerminalResult;
                }

                // 4. If everything is fine, start processing payment transaction (get the result of payment).
                var transactionResultTerminalResponse = await this.PerformActionGetTransactionResult(reversalTerminalResult.PaymentAuthorizationData);
                // Here Reversal must be true and IsReversed false; ProcessPayment requires the
                // opposite on Reversal.
                if (transactionResultTerminalResponse == null || !transactionResultTerminalResponse.Success || transactionResultTerminalResponse.IsReversed || !transactionResultTerminalResponse.Reversal)
                {
                    reversalTerminalResult.Success = false;
                    reversalTerminalResult.FullResponseMessageForUser = transactionResultTerminalResponse?.ResponseMessageForUser ?? Strings.FailedToGetResultOfPaymentOnTheTerminalPaymentHasNotBeenMade;
                    if (transactionResultTerminalResponse != null)
                    {
                        reversalTerminalResult.LogMessage.AddRange(transactionResultTerminalResponse.LogMessage);
                    }
                    // Sends the reject without checking its outcome; the user message from the
                    // failed result query stays.
                    await this.PerformActionSendTransactionConfirm(reversalTerminalResult.PaymentAuthorizationData, false);
                    return reversalTerminalResult;
                }

                // 5. When all rocks well, we're so happy and wanna see more big amount of money on our acounts.
                reversalTerminalResult.Success = true;
                // No confirm is sent on this success path, unlike ProcessPayment; the result only
                // records the transaction ID from the result data.
                reversalTerminalResult.PaymentAuthorizationData = transactionResultTerminalResponse.GsaTransactionResultTerminalResponseData.TransactionId;

                return reversalTerminalResult;
            });
        }

        /// <summary>
        /// Method tests payment terminal if it is still up and able to communicate with.
        /// </summary>
        public override async Task<TestTerminalResult> TestConnection()
        {
            // Initialize
            var testTerminalResult = new TestTerminalResult();

            // 1. Invoke request to payment terminal
            return await this.DoTerminalNetworkClientJob(testTerminalResult, async () =>
            {
                // Success mirrors the info request; an exception skips this assignment, and the
                // wrapper then sets ResponseMessage.
                testTerminalResult.Success = await this.PerformActionTestConnection();
                return testTerminalResult;
            });
        }

        /// <summary>
        /// Gives the base class the user-facing text of a GSA response.
        /// </summary>
        protected override string GetTerminalResponseMessage(GsaTerminalResponseBase terminalResponse)
        {
            return terminalResponse.ResponseMessageForUser;
        }

        /// <summary>
        /// Runs a terminal job and converts exceptions into a failed result. A TimeoutException
        /// sets Timeouted and a timeout message, and any other exception sets a generic connection
        /// message. Both write ResponseMessage, not FullResponseMessageForUser, which is what the
        /// normal failure paths fill.
        /// </summary>
        private async Task<TTerminalResult> DoTerminalNetworkClientJob<TTerminalResult>(TTerminalResult result, Func<Task<TTerminalResult>> jobToBePerformedOnTerminal) where TTerminalResult : TerminalResult
        {
            // Default for the exception paths. The job's own result replaces it when nothing
            // throws, and every job here sets Success to true only as its last step before
            // returning.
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
            catch (Exception)
            {
                result.ResponseMessage = Strings.FailedToConnectToTerminal;
            }
            return result;
        }

        private async Task<bool> PerformActionTestConnection()
        {
            // The info query goes out as a GET with an empty string where the other requests pass
            // the terminal password.
            var gsaInfoTerminalRequest = new GsaInfoTerminalRequest(String.Empty);
            var gsaInfoTerminalResponse = new GsaInfoTerminalResponse();
            // The network client fills the response object passed in, which is why Success is read
            // from that object afterwards.
            await this.TerminalNetworkClient.ProcessGetRequest(gsaInfoTerminalRequest, gsaInfoTerminalResponse);

            return gsaInfoTerminalResponse.Success;
        }

        private async Task<GsaTerminalTerminalResponse> PerformActionCheckTerminalStatus()
        {
            var gsaTerminalTerminalRequest = new GsaTerminalTerminalRequest(this.TerminalSettings.PasswordToPaymentTerminal);
            var gsaTerminalTerminalResponse = new GsaTerminalTerminalResponse();
            await this.TerminalNetworkClient.ProcessPostRequest(gsaTerminalTerminalRequest, gsaTerminalTerminalResponse);

            // Narrows Success: the call itself may succeed while the terminal reports it is not
            // online, and only an IsOnline value of Ok counts.
            gsaTerminalTerminalResponse.Success = gsaTerminalTerminalResponse.Success && gsaTerminalTerminalResponse.IsOnline.In(GsaIsOnlineEnum.Ok);
            return gsaTerminalTerminalResponse;
        }

        private async Task<GsaStartPaymentTerminalResponse> PerformActionStartPayment(decimal totalAmount, string documentNumber)
        {
            // The document number is turned into a variable symbol by
            // NexgoComGateVariableSymbolService, and that symbol, not the raw number, is sent as
            // DocumentNumber.
            var variableSymbol = new NexgoComGateVariableSymbolService().CreateVariableSymbol(new VariableSymbolFromDocumentNumberData { DocumentNumber = documentNumber });
            // The amount is sent as an integer in hundredths. Convert.ToInt32 on a decimal rounds
            // to the nearest value with ties to even, so 12.345 becomes 1234.5 and then 1234. A
            // product outside the Int32 range throws OverflowException, which the wrapper reports
            // as a connection failure.
            var gsaStartPaymentTerminalRequest = new GsaStartPaymentTerminalRequest(this.TerminalSettings.PasswordToPaymentTerminal) { TotalAmount = Convert.ToInt32(totalAmount * 100), DocumentNumber = variableSymbol };

            var gsaPaymentTerminalResponse = new GsaStartPaymentTerminalResponse();
            await this.TerminalNetworkClient.ProcessPostRequest(gsaStartPaymentTerminalRequest, gsaPaymentTerminalResponse);

            return gsaPaymentTerminalResponse;
        }

        private async Task<GsaStartReverseTerminalResponse> PerformActionStartReversalOfPayment(string transactionId)
        {
            // The ID to cancel comes from PaymentAuthorizationData of the reversal data passed to
            // ProcessReversal.
            var gsaStartReverseTerminalRequest = new GsaStartReverseTerminalRequest(this.TerminalSettings.PasswordToPaymentTerminal) { TransactionIdToCancel = transactionId };
            var gsaStartReverseTerminalResponse = new GsaStartReverseTerminalResponse();
            await this.TerminalNetworkClient.ProcessPostRequest(gsaStartReverseTerminalRequest, gsaStartReverseTerminalResponse);

            return gsaStartReverseTerminalResponse;
        }

        private async Task<GsaTransactionStatusTerminalResponse> PerformActionGetTransactionStatus(string transactionId)
        {
            var gsaTransactionStatusTerminalRequest = new GsaTransactionStatusTerminalRequest(this.TerminalSettings.PasswordToPaymentTerminal) { TransactionId = transactionId };
            var gsaTransactionStatusTerminalResponse = new GsaTransactionStatusTerminalResponse();
            await this.TerminalNetworkClient.ProcessPostRequest(gsaTransactionStatusTerminalRequest, gsaTransactionStatusTerminalResponse);

            return gsaTransactionStatusTerminalResponse;
        }

        private async Task<GsaTransactionResultTerminalResponse> PerformActionGetTransactionResult(string transactionId)
        {
            var gsaTransactionResultTerminalRequest = new GsaTransactionResultTerminalRequest(this.TerminalSettings.PasswordToPaymentTerminal) { TransactionId = transactionId };
            var gsaTransactionResultTerminalResponse = new GsaTransactionResultTerminalResponse();
            await this.TerminalNetworkClient.ProcessPostRequest(gsaTransactionResultTerminalRequest, gsaTransactionResultTerminalResponse);

            return gsaTransactionResultTerminalResponse;
        }

        private async Task<GsaTransactionConfirmTerminalResponse> PerformActionSendTransactionConfirm(string transactionId, bool isTransactionConfirm)
        {
            // One request type covers both outcomes: true confirms the transaction, and false
            // rejects it on the timeout and failed-result paths.
            var gsaTransactionConfirmTerminalRequest = new GsaTransactionConfirmTerminalRequest(this.TerminalSettings.PasswordToPaymentTerminal) { TransactionId = transactionId, IsTransactionConfirm = isTransactionConfirm };
            var gsaTransactionConfirmTerminalResponse = new GsaTransactionConfirmTerminalResponse();
            await this.TerminalNetworkClient.ProcessPostRequest(gsaTransactionConfirmTerminalRequest, gsaTransactionConfirmTerminalResponse);

            return gsaTransactionConfirmTerminalResponse;
        }

        private async Task<GsaLastTransactionTerminalResponse> PerformActionGetLastTransaction()
        {
            var gsaLastTransactionTerminalRequest = new GsaLastTransactionTerminalRequest(this.TerminalSettings.PasswordToPaymentTerminal);
            var gsaLastTransactionTerminalResponse = new GsaLastTransactionTerminalResponse();
            await this.TerminalNetworkClient.ProcessPostRequest(gsaLastTransactionTerminalRequest, gsaLastTransactionTerminalResponse);

            return gsaLastTransactionTerminalResponse;
        }

        private async Task<GsaSuccessfulTransactionsTerminalResponse> PerformActionGetSuccessfulTransactions()
        {
            var gsaSuccessfulTransactionsTerminalRequest = new GsaSuccessfulTransactionsTerminalRequest(this.TerminalSettings.PasswordToPaymentTerminal);
            var gsaTransactionsTerminalResponse = new GsaSuccessfulTransactionsTerminalResponse();
            await this.TerminalNetworkClient.ProcessPostRequest(gsaSuccessfulTransactionsTerminalRequest, gsaTransactionsTerminalResponse);

            return gsaTransactionsTerminalResponse;
        }
    }
}
