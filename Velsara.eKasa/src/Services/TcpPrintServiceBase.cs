/*
 * Sends an eKasa request to a network fiscal printer over TCP and reports connection, validation
 * and printer failures as fields of an EkasaResponse instead of throwing them. SendRequest checks
 * the printer IP address and runs the request's own validation. It then connects with a bounded
 * wait and hands the open NetworkStream to the request, passing this service along so the request
 * can call back into it. Failures go through CompleteResponseWrapper, either directly for address,
 * validation and connection problems or via ProcessEkasaException, which maps an EkasaException's
 * error type to a localized user message. The virtual SendRequestTo… methods are defaults that
 * derived services override per printer.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Velsara.eKasa.DataModels.Enums;
using Velsara.eKasa.Exceptions;
using Velsara.eKasa.Requests;
using Velsara.eKasa.Resources;
using Velsara.eKasa.Responses;

namespace Velsara.eKasa.Services
{
    /// <summary>
    /// Base for printer-specific TCP services. Derived classes override the SendRequestTo… methods
    /// for the operations their printer supports. Anything not overridden answers with
    /// ErrorPrinterNotImplemented.
    /// </summary>
    public abstract class TcpPrintServiceBase
    {
        #region Public Fields

        /// <summary>
        /// Custom request print timeout.
        /// </summary>
        public static readonly int OperationTimeout = 130000;

        /// <summary>
        /// Milliseconds, applied to TcpClient.ReceiveTimeout in SendRequest; it governs blocking
        /// socket reads on the connection.
        /// </summary>
        public static readonly int TcpClientReceivedTimeout = 1000;

        /// <summary>
        /// Milliseconds, applied to TcpClient.SendTimeout; it governs blocking socket writes on the
        /// connection.
        /// </summary>
        public static readonly int TcpClientSendTimeout = 1000;

        /// <summary>
        /// Milliseconds that SendRequest waits for ConnectAsync before treating the printer as
        /// unreachable.
        /// </summary>
        public static readonly int TcpClientConnectTimeout = 2000;

        /// <summary>
        /// Bytes, used for both the send and receive buffers of each TcpClient; 65536 is 64 KiB.
        /// </summary>
        public static readonly int TcpClientBufferSize = 65536;

        /// <summary>
        /// Used in log prefixes such as "Velsara.eKasa.&lt;request&gt;() ".
        /// GetPrintDocumentLogPrefix also uses it to detect text that already has a prefix.
        /// </summary>
        public static readonly string ModuleName = "eKasa";

        #endregion

        #region Public Methods

        /// <summary>
        /// Send data via tcp connection and process response.
        /// </summary>
        /// <typeparam name="TEkasaRequest">Type of ekasaRequest.</typeparam>
        /// <param name="ekasaRequest">Ekasa request base.</param>
        /// <returns>Returns result ekasa response.</returns>
        public async Task<EkasaResponse> SendRequest<TEkasaRequest>(TEkasaRequest ekasaRequest)
            where TEkasaRequest : class, IEkasaRequest<TEkasaRequest>

        {
            // Default response returned on the early-exit paths and filled in by the catch blocks.
            // It is replaced entirely when the request completes normally.
            var ekasaResponse = new EkasaResponse
            {
                PrintErrorType = EkasaPrintErrorTypeEnum.Unknown,
                ErrorMessageForUser = string.Empty,
                DeviceType = EkasaDeviceTypeEnum.Unknown
            };

            //Check printer ip address
            IPAddress ipAddress;
            // Only a literal IPv4 or IPv6 address passes here; a host name fails TryParse and is
            // reported as a wrong format, with no connection attempted.
            if (!IPAddress.TryParse(ekasaRequest.EkasaPrinterSettings.PrinterIpAddress, out ipAddress))
            {
                // The user message embeds the rejected address text, while the log message carries
                // the request-derived prefix. IsNeedSendInfoMessage is set to true.
                CompleteResponseWrapper(ekasaResponse,
                    string.Format(Strings.WrongPrinterIpAddressFormat,
                        ekasaRequest.EkasaPrinterSettings.PrinterIpAddress),
                    EkasaPrintErrorTypeEnum.ErrorConnection,
                    $"{GetPrintDocumentLogPrefix(ekasaRequest.ToString())}Wrong printer ip address format.", true, null);
                // DeviceType stays Unknown on this path because the device-type mapping at the end
                // of the method is skipped.
                return ekasaResponse;
            }

            //Validate input ekasaRequest data
            if (!ValidateInputData(ekasaResponse, ekasaRequest))
            {
                // ValidateInputData has already filled the response with the validation messages
                // and ErrorInputDataIsInvalid; no socket is opened for invalid input.
                return ekasaResponse;
            }


            // A new TcpClient is created for every call, so connections are never reused between
            // requests.
            using (var tcpClient = new TcpClient())
            {
                // These two flags let the outer catch tell where a failure happened. If
                // isConnected is still false, the connect step failed. If exceptionExist is true,
                // the failure came after the print job had started.
                var isConnected = false;
                var exceptionExist = false;

                try
                {
                    // Timeouts and buffer sizes must be set before connecting so that they apply
                    // to the socket used for this request.
                    tcpClient.ReceiveTimeout = TcpClientReceivedTimeout;
                    tcpClient.ReceiveBufferSize = TcpClientBufferSize;
                    tcpClient.SendTimeout = TcpClientSendTimeout;
                    tcpClient.SendBufferSize = TcpClientBufferSize;

                    //Try to connect to printer.
                    isConnected =
                        tcpClient.ConnectAsync(ipAddress, ekasaRequest.EkasaPrinterSettings.PrinterPort)
                            .Wait(TcpClientConnectTimeout);

                    // If the Wait above timed out, isConnected is false and GetStream throws
                    // because the client is not connected. A refused connection instead surfaces
                    // from Wait as an AggregateException. Either way control jumps to the outer
                    // catch, which reports a connection-settings failure.
                    using (var networkStream = tcpClient.GetStream())
                    {
                        try
                        {
                            // The request drives the printer conversation itself, receiving this
                            // service and the open stream. The same request object is passed again
                            // as the typed argument.
                            var resultTask = ekasaRequest.SendRequest(this, networkStream, ekasaRequest);

                            // Races the printer exchange against the operation timeout (130000 ms
                            // = 130 s). WhenAny never throws here, so the outcome has to be
                            // checked explicitly below.
                            await Task.WhenAny(resultTask, Task.Delay(OperationTimeout));


                            // If the delay finished first, the exchange is abandoned by raising a
                            // timeout EkasaException. The inner catch then maps it to
                            // PrintOperationWasTimeout via ProcessEkasaException.
                            if (!resultTask.IsCompleted)
                            {
                                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorOperationTimeout,
                                    "SendRequest() - print timeout.");
                            }

                            // Awaiting the finished task rethrows any exception it faulted with,
                            // so printer errors raised inside the request reach the catches below.
                            // On success, the request's own response replaces the default object.
                            ekasaResponse = await resultTask;
                        }
                        catch (EkasaException ex)
                        {
                            // Set before any further work, so that if anything in this catch
                            // throws, the outer catch reports a print-job failure rather than a
                            // connection failure.
                            exceptionExist = true;

                            // Fills the user message, error type, log message and info flag from
                            // the exception's PrintErrorType.
                            ProcessEkasaException(ekasaResponse, ex);
                            // The response takes the exception's command list itself, not a copy.
                            // The user message and the exception's MpohodaMessage are then
                            // appended to it, in that order, as its last two entries.
                            ekasaResponse.CommandList = ex.CommandList;
                            ekasaResponse.CommandList.Add(ekasaResponse.ErrorMessageForUser);
                            ekasaResponse.CommandList.Add(ex.MpohodaMessage);
                        }
                        catch (Exception ex)
                        {
                            // Any non-eKasa exception during the exchange, such as an I/O error on
                            // the stream, is reported as ErrorConnection with a generic print-job
                            // message. The exception's Data entries are copied into
                            // AdditionalInfo.
                            exceptionExist = true;

                            CompleteResponseWrapper(ekasaResponse,
                                Strings.PrintJobProcessingFailed,
                                EkasaPrintErrorTypeEnum.ErrorConnection,
                                $"{GetPrintDocumentLogPrefix(ekasaRequest.ToString())}Print job processing failed.", true, ex);
                        }
                        finally
                        {
                            // Closing the stream here also ends the exchange after a timeout,
                            // because the abandoned request task may still be using this stream.
                            networkStream.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Chooses the message from the two flags. If exceptionExist is true, the job
                    // failed after starting. Otherwise, isConnected true means a connection-level
                    // failure and false means the printer could not be reached. For example, a
                    // connect timeout gives the "please check the print settings" text.
                    var exceptionMessage = exceptionExist ? Strings.PrintJobProcessingFailed : isConnected
                        ? Strings.ConnectionToPrinterFailed
                        : Strings.FailedToConnectToPrinterPleaseCheckThePrintSettings;
                    // Log wording that mirrors the three user messages above, in the same order of
                    // precedence.
                    var serilogMessage = exceptionExist ? "Print job processing failed" : isConnected
                        ? "Connection to printer failed"
                        : "Failed to connect to printer. Please check the print settings.";


                    // Overwrites whatever the inner catch may already have written, so the outer
                    // classification wins when both catches ran.
                    CompleteResponseWrapper(ekasaResponse,
                        exceptionMessage,
                        EkasaPrintErrorTypeEnum.ErrorConnection,
                        $"{GetPrintDocumentLogPrefix(ekasaRequest.ToString())}{serilogMessage}", true, ex);
                }
                finally
                {
                    // Closes the client even when connecting failed; the using block then disposes
                    // it as well.
                    tcpClient.Close();
                }
            }

            //Set eKasa device type by printerType
            ekasaResponse.DeviceType = GetEkasaDeviceTypeFromPrinterType(ekasaRequest.EkasaPrinterSettings.PrinterType);

            // Reached after both success and caught failures, so DeviceType is filled on those
            // paths. Only the two early returns leave it as Unknown.
            return ekasaResponse;
        }


        /// <summary>
        /// Default for printers without document printing. It returns an already completed response
        /// with ErrorPrinterNotImplemented instead of throwing, so the catch blocks and
        /// ProcessEkasaException in SendRequest are not involved. Overrides receive the stream
        /// already connected by SendRequest and should not close it, because SendRequest does that.
        /// </summary>
        public virtual async Task<EkasaPrintDocumentResponse> SendRequestToPrintDocument(NetworkStream networkStream,
            EkasaPrintDocumentRequest ekasaPrintDocumentRequest)
        {
            return await Task.FromResult(new EkasaPrintDocumentResponse
            {
                PrintErrorType = EkasaPrintErrorTypeEnum.ErrorPrinterNotImplemented,
                ErrorMessageForUser = Strings.SelectedPrinterIsNotSupported
            });
        }

        /// <summary>
        /// Default cash-in handler. It reports the operation as unsupported until a derived service
        /// overrides it.
        /// </summary>
        public virtual async Task<EkasaPrintCashInResponse> SendRequestToPrintCashIn(NetworkStream networkStream,
            EkasaPrintCashInRequest ekasaPrintCashInRequest)
        {
            return await Task.FromResult(new EkasaPrintCashInResponse
            {
                PrintErrorType = EkasaPrintErrorTypeEnum.ErrorPrinterNotImplemented,
                ErrorMessageForUser = Strings.SelectedPrinterIsNotSupported
            });
        }

        /// <summary>
        /// Default cash-out handler, with the same not-implemented response as the other defaults.
        /// </summary>
        public virtual async Task<EkasaPrintCashOutResponse> SendRequestToPrintCashOut(NetworkStream networkStream,
            EkasaPrintCashOutRequest ekasaPrintCashOutRequest)
        {
            return await Task.FromResult(new EkasaPrintCashOutResponse
            {
                PrintErrorType = EkasaPrintErrorTypeEnum.ErrorPrinterNotImplemented,
                ErrorMessageForUser = Strings.SelectedPrinterIsNotSupported
            });
        }

        /// <summary>
        /// Default Z-report handler. It returns ErrorPrinterNotImplemented with
        /// SelectedPrinterIsNotSupported.
        /// </summary>
        public virtual async Task<EkasaPrintZreportResponse> SendRequestToPrintZreport(NetworkStream networkStream,
            EkasaPrintZreportRequest ekasaPrintZreportRequest)
        {
            return await Task.FromResult(new EkasaPrintZreportResponse
            {
                PrintErrorType = EkasaPrintErrorTypeEnum.ErrorPrinterNotImplemented,
                ErrorMessageForUser = Strings.SelectedPrinterIsNotSupported
            });
        }

        /// <summary>
        /// Default X-report handler. It returns ErrorPrinterNotImplemented with
        /// SelectedPrinterIsNotSupported.
        /// </summary>
        public virtual async Task<EkasaPrintXreportResponse> SendRequestToPrintXreport(NetworkStream networkStream,
            EkasaPrintXreportRequest ekasaPrintXreportRequest)
        {
            return await Task.FromResult(new EkasaPrintXreportResponse
            {
                PrintErrorType = EkasaPrintErrorTypeEnum.ErrorPrinterNotImplemented,
                ErrorMessageForUser = Strings.SelectedPrinterIsNotSupported
            });
        }

        /// <summary>
        /// Default handler for reprinting the last document. It reports the operation as
        /// unsupported.
        /// </summary>
        public virtual async Task<EkasaPrintCopyOfLastDocumentResponse> SendRequestToPrintCopyOfLastDocument(NetworkStream networkStream,
            EkasaPrintCopyOfLastDocumentRequest ekasaPrintCopyOfLastDocumentRequest)
        {
            return await Task.FromResult(new EkasaPrintCopyOfLastDocumentResponse
            {
                PrintErrorType = EkasaPrintErrorTypeEnum.ErrorPrinterNotImplemented,
                ErrorMessageForUser = Strings.SelectedPrinterIsNotSupported
            });
        }

        /// <summary>
        /// Default handler for the unblocking zero-document operation. It reports the operation as
        /// unsupported.
        /// </summary>
        public virtual async Task<EkasaPrintUnblockingEkasaWithZeroDocumentResponse> SendRequestToPrintUnblockingEkasaWithZeroDocument(NetworkStream networkStream, EkasaPrintUnblockingEkasaWithZeroDocumentRequest ekasaPrintUnblockingEkasaWithZeroDocumentRequest)
        {
            return await Task.FromResult(new EkasaPrintUnblockingEkasaWithZeroDocumentResponse
            {
                PrintErrorType = EkasaPrintErrorTypeEnum.ErrorPrinterNotImplemented,
                ErrorMessageForUser = Strings.SelectedPrinterIsNotSupported
            });
        }

        /// <summary>
        /// Default service-info handler. It reports the operation as unsupported.
        /// </summary>
        public virtual async Task<EkasaPrintServiceInfoResponse> SendRequestToPrintServiceInfo(NetworkStream networkStream, EkasaPrintServiceInfoRequest ekasaPrintServiceInfoRequest)
        {
            return await Task.FromResult(new EkasaPrintServiceInfoResponse
            {
                PrintErrorType = EkasaPrintErrorTypeEnum.ErrorPrinterNotImplemented,
                ErrorMessageForUser = Strings.SelectedPrinterIsNotSupported
            });
        }

        /// <summary>
        /// Default card-payment handler. It reports the operation as unsupported.
        /// </summary>
        public virtual async Task<EkasaPrintCardPaymentResponse> SendRequestToPrintCardPayment(
            NetworkStream networkStream, EkasaPrintCardPaymentRequest ekasaPrintCardPaymentRequest)
        {
            return await Task.FromResult(new EkasaPrintCardPaymentResponse
            {
                PrintErrorType = EkasaPrintErrorTypeEnum.ErrorPrinterNotImplemented,
                ErrorMessageForUser = Strings.SelectedPrinterIsNotSupported
            });
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Runs the request's own validation and, on failure, writes all messages into the
        /// response. It returns true only when the request reports no validation results.
        /// </summary>
        private bool ValidateInputData<TEkasaRequest>(EkasaResponse ekasaResponse, IEkasaRequest<TEkasaRequest> ekasaRequest)
            where TEkasaRequest : IEkasaRequest<TEkasaRequest>
        {
            // The request validates itself; the results are a list, and each entry contributes its
            // ErrorMessage.
            var validationResults = ekasaRequest.ValidateInputData(ekasaRequest);

            //Validate
            if (!validationResults.Any())
            {
                return true;
            }


            //Submit validation results
            var messageForUser = Strings.InputDataIsNotValid + ":" + Environment.NewLine;

            // Builds one message with a line per error. For example, with errors "A" and "B" the
            // text is the InputDataIsNotValid string, then ":", a newline, "A", a newline, "B" and
            // a trailing newline.
            validationResults.ForEach(x =>
            {
                messageForUser += x.ErrorMessage + Environment.NewLine;
            });

            // Validation failures use ErrorInputDataIsInvalid and pass no exception, so
            // AdditionalInfo is left untouched.
            CompleteResponseWrapper(ekasaResponse,messageForUser, EkasaPrintErrorTypeEnum.ErrorInputDataIsInvalid,
                $"{GetPrintDocumentLogPrefix(ekasaRequest.ToString())}Input data is not valid.", true, null);

            // False tells SendRequest to return immediately without opening a connection.
            return false;
        }

        /// <summary>
        /// Overload used by ProcessEkasaException. The error type comes from the exception, and the
        /// log text is the prefix followed directly by the exception's MpohodaMessage. Unlike the
        /// other callers, it builds the prefix from the response's ToString rather than the
        /// request's.
        /// </summary>
        private void CompleteResponseWrapper(EkasaResponse ekasaResponse, 
            EkasaException ekasaException,
            string messageForUser,
            bool isNeedSendInfoMessage) => CompleteResponseWrapper(ekasaResponse, messageForUser, ekasaException.PrintErrorType,
            $"{GetPrintDocumentLogPrefix(ekasaResponse.ToString())}{ekasaException.MpohodaMessage}",
            isNeedSendInfoMessage, ekasaException);

        /// <summary>
        /// Central writer for failure details. It overwrites the user message, error type, log
        /// message and info flag on every call, so the last caller decides the values.
        /// </summary>
        private void CompleteResponseWrapper(EkasaResponse ekasaResponse,
            string messageForUser,
            EkasaPrintErrorTypeEnum printErrorType,
            string mPohodaMessage,
            bool isNeedSendInfoMessage,
            Exception exception)
        {
            ekasaResponse.ErrorMessageForUser = messageForUser;
            ekasaResponse.PrintErrorType = printErrorType;
            ekasaResponse.MpohodaMessage = mPohodaMessage;
            ekasaResponse.IsNeedSendInfoMessage = isNeedSendInfoMessage;

            // AdditionalInfo is replaced only when an exception with a Data collection is
            // supplied. Calls without an exception keep whatever AdditionalInfo the response
            // already had.
            if (exception?.Data != null)
            {
                ekasaResponse.AdditionalInfo = GetAdditionalInfo(exception);
            }
        }

        /// <summary>
        /// Copies the string-to-string entries of Exception.Data into a new dictionary. It returns
        /// an empty dictionary when there is no exception or no Data.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string>
            GetAdditionalInfo(Exception exception)
        {
            var result = new System.Collections.Generic.Dictionary<string, string>();

            if (exception?.Data == null)
            {
                return result;
            }

            // Exception.Data is a non-generic IDictionary, so enumeration yields objects that have
            // to be checked and unboxed as DictionaryEntry.
            foreach (var dataObject in exception.Data)
            {
                if (!(dataObject is DictionaryEntry))
                {
                    continue;
                }

                var dictionaryEntry = (DictionaryEntry)dataObject;

                // Entries whose key or value is not a string are skipped. For example, Data
                // {"Port": "9100", "Code": 5} yields only Port → 9100.
                if ((dictionaryEntry.Key is string) && (dictionaryEntry.Value is string))
                {
                    result.Add(dictionaryEntry.Key.ToString(), dictionaryEntry.Value.ToString());
                }
            }

            return result;
        }

        /// <summary>
        /// Text that already contains "Velsara.eKasa" is returned unchanged, so an existing prefix
        /// is not doubled. Other text is wrapped as "Velsara.eKasa.&lt;text&gt;() ".
        /// </summary>
        private string GetPrintDocumentLogPrefix(string ekasaRequestType)
        {
            // The check is ordinal and case-sensitive. Text returned unchanged has no trailing
            // space, so a caller's message is appended directly after it.
            if (ekasaRequestType.Contains($"Velsara.{ModuleName}"))
            {
                return ekasaRequestType;
            }
                
            return $"Velsara.{ModuleName}.{ekasaRequestType}() ";
        }

        /// <summary>
        /// Maps an EkasaException's PrintErrorType to a localized user message. The error type and
        /// MpohodaMessage are kept from the exception through the four-argument wrapper.
        /// </summary>
        private void ProcessEkasaException(EkasaResponse ekasaResponse, EkasaException ekasaException)
        {
            switch (ekasaException.PrintErrorType)
            {
                // The three paper and daily-report warnings are the only cases that pass false for
                // IsNeedSendInfoMessage; every other case passes true.
                case EkasaPrintErrorTypeEnum.WarningPrinterPaperOut:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.PrinterIsOutOfPaper, false);
                    break;
                case EkasaPrintErrorTypeEnum.WarningPrinterPaperError:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.PrinterIsReportingPaperError, false);
                    break;
                case EkasaPrintErrorTypeEnum.WarningNeedToDozReport:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.YouNeedToMakeDailyReportOnThePrinter,
                        false);
                    break;
                case EkasaPrintErrorTypeEnum.WarningPaymentTypeListIsEmpty:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.PrinterDoesNotHaveListOfPaymentForms,
                        true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningVatRateListIsEmpty:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.PrinterDoesNotHaveVatRateList, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningPrinterModeFiscalizationIsOff:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.ThePrinterIsNotFiscalized, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningPrinterModeSerialized:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.ThePrinterIsSetToSerialized, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningPreviousDocumentIsNotClosed:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.ThePreviousDocumentWasNotFinishedPrintingProperly, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningCardPaymentIsProgress:
                    // Card-payment outcomes, including an accepted card, arrive as
                    // EkasaExceptions, so they are reported through the same error path as
                    // failures.
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.CarPaymentIsProgress, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningCardPaymentAccepted:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.CreditCardAccepted, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningCardPaymentDenied:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.CreditCardDeclined, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningFiscalizationError:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.FiscalizationError, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningUnblockFailed:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.UnblockFailed, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningVatIndexInvalid:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.InvalidVatRateIndex, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningVatConflict:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.VatConflictForSelectedPeriod, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningCannotMakeReportInTestMode:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.CannotMakeReportInTestMode, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningInvalidOrMissingDocumentAmount:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.InvalidOrMissingDocumentAmount, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningPrinterIsBlockedByDamagedDocument:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.PrinterIsBlockedByDamagedDocument,
                        true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningPrinterIsBlockedByOtherDamagedDocument:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.PrinterIsBlockedByOtherDamagedDocument,
                        true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningInvalidCustomerId:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.InvalidCustomerId, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningInvalidReturnedId:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.InvalidReturnedId, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningInvalidArtiklName:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.InvalidArtiklName, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningInvalidReferenceNumber:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.InvalidReferenceNumber, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningInvalidParagonParameter:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.InvalidParagonParameter, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningPrinterIsBusy:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.PrinterIsBusy, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningUnexpectedPrinterError:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.UnexpectedPrinterError, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningStoppingSendingOfflineQueue:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.StoppingSendingOfflineQueue, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningSaleVoucherHasTooManyItems:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.SaleVoucherHasTooManyItems, true);
                    break;
                case EkasaPrintErrorTypeEnum.WarningExchangeVoucherCannotBeRedeemed:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.ExchangeVoucherCannotBeRedeemed, true);
                    break;

                // The Error… cases map in the same way, each with IsNeedSendInfoMessage set to
                // true.
                case EkasaPrintErrorTypeEnum.ErrorLoadPrinterStatus:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.FailedToRetrievePrinterStatus, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorLoadPrinterSettings:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.FailedToLoadPrinterSettings, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorPrinterCommunicationError:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.ErrorWhileCommunicatingWithPrinter, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorResetCommand:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.DeviceRestartCommandFailed, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorCameFromPrint:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.PrinterError, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorPrinterNeedToOpenFiscalDay:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.YouNeedToOpenFiscalDayOnThePrinter, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorPrinterDuringSetDayTime:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.PrinterCouldNotSetNewData, true);
                    break;
                // A successful date and time setting is also delivered as an exception type here
                // and gets the DateWasSetCorrectly message.
                case EkasaPrintErrorTypeEnum.ErrorPrinterDayTimeSetOk:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.DateWasSetCorrectly, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorPrinterReportAlreadyPrinted:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.DailyZreportHasBeenPrintedToday, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorPrinterItemsTotalPriceNotEqualDocumentTotalPrice:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.SumOfAmountsOnTheItemsDoesNotMatchTheTotalAmountOfTheDocument, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorDuringSendCommand:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.FailedToSendCommandToPrinter, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorEmptyResponse:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.FailedToReceiveResponseFromPrinter, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorParseResponse:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.FailedToProcessPrinterData, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorUnknownResponse:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.InvalidCommandFromPrinter, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorParseOkpOrUid:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.CouldNotReadOkpFromPrinter, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorParseOkp:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.FailedToReadOkpFromPrinter, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorParseUid:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.UidNotFilledForOfflineDocumentsNotStated, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorPrinterNotImplemented:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.TheSelectedPrinterIsNotSupported, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorConvertResponseData:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.FailedToProcessResponseFromPrinter, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorPrinterIsNotReady:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.ThePrinterIsNotReady, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorEkasaModuleIsNotActive:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.ThePrinterDoesNotHaveEkasasModeEnabled, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorEkasaModuleCertificateNotFound:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.TheEkasaCertificateIsNotSetUpCorrectlyOnThePrinter, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorEkasaModuleIdentificationDataNotFound:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.TheEkasaIdentificationDataisNotEnteredCorrectlyOnThePrinter, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorEkasaModuleInitializationError:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.PrinterInitializationErrorMemoryIsDisconnected, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorEkasaModuleInvalidCertificate:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.TheWrongEkasaCertificateIsSetOnThePrinter, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorEkasaModuleBlockedDueToBadDocument:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.ThePrinterIsBlockedByAnIncorrectDocument, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorEkasaModuleCertificateHasExpired:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.TheEkasaCertificateHasExpiredOnThePrinter, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorEkasaModuleUnknown:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        Strings.EkasaThePrinterModuleReturnedAnUnspecifiedError, true);
                    break;
                // Passes through the message already carried by the exception instead of a fixed
                // resource string.
                case EkasaPrintErrorTypeEnum.CannotPrintDocumentNeedZReport:
                    CompleteResponseWrapper(ekasaResponse, ekasaException,
                        ekasaException.ErrorMessageForUser, true);
                    break;
                // Reached when SendRequest's own timeout check throws after OperationTimeout
                // elapses.
                case EkasaPrintErrorTypeEnum.ErrorOperationTimeout:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.PrintOperationWasTimeout, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorParseCardInfoResponse:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.CouldntReadCardPaymentInformation, true);
                    break;
                case EkasaPrintErrorTypeEnum.ErrorCardInfoResponseUnsupportedType:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.UnsupportedResponseTypeWhenReadingCardPaymentInformation, true);
                    break;
                // Like the Z-report case above, it uses the exception's own user message.
                case EkasaPrintErrorTypeEnum.ErrorSeparateCardPaymentDenied:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, ekasaException.ErrorMessageForUser, true);
                    break;
                // Any error type not listed above, including values added to the enum later,
                // becomes UnknownError with the info flag set.
                default:
                    CompleteResponseWrapper(ekasaResponse, ekasaException, Strings.UnknownError, true);
                    break;
            }
        }

        /// <summary>
        /// Translates the configured printer type into the device type reported on the response.
        /// </summary>
        private EkasaDeviceTypeEnum GetEkasaDeviceTypeFromPrinterType(EkasaPrinterTypeEnum ekasaPrinterType)
        {
            switch (ekasaPrinterType)
            {
                case EkasaPrinterTypeEnum.FiscalProA8:
                    return EkasaDeviceTypeEnum.FiscalProA8;
                case EkasaPrinterTypeEnum.FiscalProVx675:
                    // The device enum member is spelled FiskalProVX675, unlike the printer enum
                    // member it maps from.
                    return EkasaDeviceTypeEnum.FiskalProVX675;
                case EkasaPrinterTypeEnum.FiscalProN86:
                    return EkasaDeviceTypeEnum.FiscalProN86;
                // Any other printer type is reported as Unknown rather than rejected.
                default:
                    return EkasaDeviceTypeEnum.Unknown;
            }
        }

        #endregion

    }
}
