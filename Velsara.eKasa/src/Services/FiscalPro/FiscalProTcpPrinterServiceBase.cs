/*
 * Drives a FiscalPro fiscal printer over a TCP NetworkStream. Each public request method resets
 * the shared command log, checks the eKasa module state through FTEKASASTATE, sends a fixed
 * sequence of printer commands and copies the log into the response. Every command goes through
 * SendCommand, which forwards it to FiscalProPacketService and turns transport failures or error
 * return codes into an EkasaException carrying the command name, its parameters and the command
 * log. Receipts, cash-in and cash-out first read FRINFO and FRSTAT, so subclasses can fill
 * PaymentTypesName and VatRates before items and payments look up printer indexes in them. Sale
 * receipts are checked against the printer by document id before printing, and their OKP and UID
 * are read back and validated afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using Velsara.Common.Extensions;
using Velsara.eKasa.DataModels;
using Velsara.eKasa.DataModels.Enums;
using Velsara.eKasa.Exceptions;
using Velsara.eKasa.PrintCommands.FiscalPro;
using Velsara.eKasa.PrintCommands.FiscalPro.CardPayment;
using Velsara.eKasa.PrintCommands.FiscalPro.DocumentItems;
using Velsara.eKasa.PrintCommands.FiscalPro.Discounts;
using Velsara.eKasa.PrintCommands.FiscalPro.Documents;
using Velsara.eKasa.PrintCommands.FiscalPro.Infos;
using Velsara.eKasa.PrintCommands.FiscalPro.Others;
using Velsara.eKasa.PrintCommands.FiscalPro.Payments;
using Velsara.eKasa.PrintResponses.FiscalPro;
using Velsara.eKasa.Requests;
using Velsara.eKasa.Resources;
using Velsara.eKasa.Responses;
using Velsara.eKasa.Responses.Results;

namespace Velsara.eKasa.Services.FiscalPro
{
    /// <summary>
    /// Fiscal Pro printer service
    /// </summary>
    internal abstract class FiscalProTcpPrinterServiceBase : TcpPrintServiceBase
    {
        /// <summary>
        /// Compared case-sensitively in GetPaymentTypeIndex: "cash" maps to printer payment index
        /// 1, while a name such as "Cash" falls to the default index 3.
        /// </summary>
        protected const string Cash = "cash";

        /// <summary>
        /// Both this spelling and the next map to payment index 2, so "creditCard" and "creditcard"
        /// print under the same printer payment type; any other casing maps to 3.
        /// </summary>
        protected const string CreditCard = "creditCard";

        protected const string Creditcard = "creditcard";

        /// <summary>
        /// Sent to the printer in FSIMPNR by SendCommandImplementationId, after FTOPEN in receipts
        /// and cash movements and after FTUID in card payments.
        /// </summary>
        private readonly string implementationIdmPohoda = "9167";

        /// <summary>
        /// Called with every FRINFO reply that parses, before the fiscalization-mode check.
        /// PaymentTypesName is read by GetPaymentTypeNameByIndex and is not assigned anywhere else
        /// in this class.
        /// </summary>
        protected abstract void SetPaymentTypes(FRINFO frinfo);

        /// <summary>
        /// Called right after SetPaymentTypes with the same FRINFO. VatRates, which GetVatRateIndex
        /// reads for every item and discount, is not assigned anywhere else in this class.
        /// </summary>
        protected abstract void SetVatRates(FRINFO frinfo);

        /// <summary>
        /// Created on first access and then reused, so its CommandList is shared by all calls on
        /// this instance; each public request method replaces that list before its first command so
        /// the log holds only that request's commands.
        /// </summary>
        public FiscalProPacketService FiscalProPacketService => fiscalProPacketService ?? (fiscalProPacketService = new FiscalProPacketService());

        /// <summary>
        /// Exception paths read this field directly rather than the property; every public method
        /// touches the property first by resetting CommandList, so the field is set before any of
        /// them can run.
        /// </summary>
        private FiscalProPacketService fiscalProPacketService;

        /// <summary>
        /// Created on first access; SendDocumentItem uses it to recalculate each item and to obtain
        /// the discount amount sent after the item line.
        /// </summary>
        public FiscalProCalculationService FiscalProCalculationService => fiscalProCalculationService ?? (fiscalProCalculationService = new FiscalProCalculationService());

        private FiscalProCalculationService fiscalProCalculationService;

        /// <summary>
        /// List of fiscal printer payment types
        /// </summary>
        protected Dictionary<int, string> PaymentTypesName { get; set; }

        /// <summary>
        /// List of fiscal printer vat rates names
        /// </summary>
        protected Dictionary<decimal, int> VatRates { get; set; }

        /// <summary>
        /// Discount value in cancellation document:
        /// FiscalPro 25 firmware versions fail to process a discount on an item in a cancellation document.
        /// FiscalPro 25 firmware as of version 3.29 and higher also handles discounts on positions in cancellation documents.
        /// </summary>
        protected virtual bool IsDiscountAllowedInCancellationDocument
        {
            // When a subclass returns false, items with a negative quantity get no follow-up
            // discount line in SendDocumentItem, and the same flag is passed to the calculation
            // service.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Sends request to print document and return response with result
        /// </summary>
        /// <param name="networkStream"></param>
        /// <param name="ekasaPrintDocumentRequest"></param>
        /// <returns></returns>
        public async override Task<EkasaPrintDocumentResponse> SendRequestToPrintDocument(NetworkStream networkStream, EkasaPrintDocumentRequest ekasaPrintDocumentRequest)
        {
            #region basic settings

            // Starts as Ok with an empty user message; the checks below either throw an
            // EkasaException or only put a warning text on this object.
            var ekasaPrintDocumentResponse = new EkasaPrintDocumentResponse
            {
                PrintErrorType = EkasaPrintErrorTypeEnum.Ok,
                ErrorMessageForUser = string.Empty
            };

            // Reset before the first command so the log copied into the response, and attached to
            // any EkasaException, covers just this request.
            FiscalProPacketService.CommandList = new List<string>();            

            // Check eKasa module status before send a document to print
            await CheckEkasaModule(networkStream, ekasaPrintDocumentResponse);

            // Check the printer and response with warning if it needs attention
            await CheckIsPrinterReadyForPrintDocument(networkStream, ekasaPrintDocumentResponse);

            // Open cash drawer if it has closed (e.g. if CreditCard payment)
            if (ekasaPrintDocumentRequest.EkasaPrinterSettings.IsNeedToOpenCashDrawer)
            {
                // Sent only when the printer settings ask for it, and before the duplicate check,
                // so the drawer opens even when the receipt turns out to be already printed.
                await SendCommand(networkStream, new FTSIGNAL());
            }

            // Queried before FTUID and FTOPEN so that a repeated request for a DocumentId the
            // printer has already fiscalized returns its OKP and UID instead of printing a second
            // receipt. After this the order is FTUID, FTOPEN, FSIMPNR, items with FTOTA, payments
            // with FPAYE, the footer in row 1, card terminal rows from row 2, and FTCLOSE.
            var isDocumentPrinted = await IsDocumentPrinted(networkStream, ekasaPrintDocumentResponse, ekasaPrintDocumentRequest.EkasaDocument.DocumentId);
            if (isDocumentPrinted)
            {
                // This early return leaves CommandList unset on the response; the OKP and UID were
                // already written into it by IsDocumentPrinted.
                return ekasaPrintDocumentResponse;
            }

            #endregion

            // Set id for document. Is needed to make co-relation between request and response if timeout is occurred
            await SendCommand(networkStream, new FTUID { DocumentId = ekasaPrintDocumentRequest.EkasaDocument.DocumentId });
            
            // Open document with special EKasa document type
            await SendCommand(networkStream, new FTOPEN { EkasaDataType = ekasaPrintDocumentRequest.EkasaDataSettings.EkasaDataType });

            // Send info about implementation
            await SendCommandImplementationId(networkStream);

            // Send all document items to print
            await SendDocumentItems(networkStream, ekasaPrintDocumentRequest);

            //Send payments to print
            await SendDocumentPayments(networkStream, ekasaPrintDocumentRequest.EkasaDocument);

            // Send footer
            await SendCommand(networkStream, new FTFOOTER { RowNumber = 1, FooterText = Strings.SaleVoucherNo + ekasaPrintDocumentRequest.EkasaDocument.DocumentNumber });

            //Sends the footer with the card payment terminal lines, if any.
            await SendCardPaymentInfoIfNeeded(networkStream, ekasaPrintDocumentRequest);

            // Terminate document. Fiscalize and print
            await SendCommand(networkStream, new FTCLOSE());

            // Request for the OKP and UID after document has been sent
            var isPrePrint = false;
            // Asked again after FTCLOSE, this time with isPrePrint false, so a missing reply now
            // throws ErrorParseOkpOrUid instead of being skipped as in the pre-check.
            var ftekasagetokpfResponse = await SendCommand(networkStream, new FTEKASAGETOKPF { DocumentId = ekasaPrintDocumentRequest.EkasaDocument.DocumentId });

            // Sets document's OKP and UID into response object
            SetResultPrintDocumentIntoResponse(ekasaPrintDocumentResponse, ftekasagetokpfResponse.Data, isPrePrint);

            // Copied only on the normal path; an EkasaException thrown earlier carries the same
            // list on the exception instead.
            ekasaPrintDocumentResponse.CommandList = FiscalProPacketService.CommandList;

            return ekasaPrintDocumentResponse;
        }

        /// <summary>
        /// Sends request to print cash-in and return response with result
        /// </summary>
        /// <param name="networkStream"></param>
        /// <param name="ekasaPrintCashInRequest"></param>
        /// <returns></returns>
        public async override Task<EkasaPrintCashInResponse> SendRequestToPrintCashIn(NetworkStream networkStream, EkasaPrintCashInRequest ekasaPrintCashInRequest)
        {
            var ekasaPrintCashInResponse = new EkasaPrintCashInResponse
            {
                PrintErrorType = EkasaPrintErrorTypeEnum.Ok,
                ErrorMessageForUser = string.Empty
            };

            FiscalProPacketService.CommandList = new List<string>();
            // Module errors throw here before anything is opened on the printer; warnings such as
            // an expiring certificate only set WarningMessageForUser and the cash-in continues.
            await CheckEkasaModule(networkStream, ekasaPrintCashInResponse);

            // Cash-in and cash-out send the same commands through this shared method, so they
            // differ only in the request data passed in.
            await SendRequestToPrintCashInCashOut(networkStream, ekasaPrintCashInResponse, ekasaPrintCashInRequest);

            ekasaPrintCashInResponse.CommandList = FiscalProPacketService.CommandList;

            return ekasaPrintCashInResponse;
        }

        /// <summary>
        /// Sends request to print cash-out and return response with result
        /// </summary>
        /// <param name="networkStream"></param>
        /// <param name="ekasaPrintCashOutRequest"></param>
        /// <returns></returns>
        public async override Task<EkasaPrintCashOutResponse> SendRequestToPrintCashOut(NetworkStream networkStream, EkasaPrintCashOutRequest ekasaPrintCashOutRequest)
        {
            var ekasaPrintCashOutResponse = new EkasaPrintCashOutResponse
            {
                PrintErrorType = EkasaPrintErrorTypeEnum.Ok,
                ErrorMessageForUser = string.Empty
            };

            FiscalProPacketService.CommandList = new List<string>();
            // Same module check as cash-in; a blocked or inactive module stops the cash-out before
            // FTOPEN.
            await CheckEkasaModule(networkStream, ekasaPrintCashOutResponse);

            // Send items
            await SendRequestToPrintCashInCashOut(networkStream, ekasaPrintCashOutResponse, ekasaPrintCashOutRequest);

            ekasaPrintCashOutResponse.CommandList = FiscalProPacketService.CommandList;

            return ekasaPrintCashOutResponse;
        }

        /// <summary>
        /// Sends request to print zreport and return response with result
        /// </summary>
        /// <param name="networkStream"></param>
        /// <param name="ekasaPrintZreportRequest"></param>
        /// <returns></returns>
        public async override Task<EkasaPrintZreportResponse> SendRequestToPrintZreport(NetworkStream networkStream, EkasaPrintZreportRequest ekasaPrintZreportRequest)
        {
            var ekasaPrintZreportResponse = new EkasaPrintZreportResponse
            {
                PrintErrorType = EkasaPrintErrorTypeEnum.Ok,
                ErrorMessageForUser = string.Empty
            };

            FiscalProPacketService.CommandList = new List<string>();
            await CheckEkasaModule(networkStream, ekasaPrintZreportResponse);

            // A single FZREP with no parameters; a return code such as TodayZreportPrinted becomes
            // an EkasaException in SendCommand.
            await SendCommand(networkStream, new FZREP());

            ekasaPrintZreportResponse.CommandList = FiscalProPacketService.CommandList;

            return ekasaPrintZreportResponse;
        }

        /// <summary>
        /// Sends request to print xreport and return response with result
        /// </summary>
        /// <param name="networkStream"></param>
        /// <param name="ekasaPrintXreportRequest"></param>
        /// <returns></returns>
        public async override Task<EkasaPrintXreportResponse> SendRequestToPrintXreport(NetworkStream networkStream, EkasaPrintXreportRequest ekasaPrintXreportRequest)
        {
            var ekasaPrintXreportResponse = new EkasaPrintXreportResponse
            {
                PrintErrorType = EkasaPrintErrorTypeEnum.Ok,
                ErrorMessageForUser = string.Empty
            };

            FiscalProPacketService.CommandList = new List<string>();
            await CheckEkasaModule(networkStream, ekasaPrintXreportResponse);

            // Sent without the FRINFO and FRSTAT readiness checks that receipts run, so only the
            // eKasa module state is verified first.
            await SendCommand(networkStream, new FXREPF());

            ekasaPrintXreportResponse.CommandList = FiscalProPacketService.CommandList;

            return ekasaPrintXreportResponse;
        }

        /// <summary>
        /// Sends request to print copy of last document and return response with result
        /// </summary>
        /// <param name="networkStream"></param>
        /// <param name="ekasaPrintCopyOfLastDocumentRequest"></param>
        /// <returns></returns>
        public async override Task<EkasaPrintCopyOfLastDocumentResponse> SendRequestToPrintCopyOfLastDocument(NetworkStream networkStream, EkasaPrintCopyOfLastDocumentRequest ekasaPrintCopyOfLastDocumentRequest)
        {
            var ekasaPrintCopyOfLastDocumentResponse = new EkasaPrintCopyOfLastDocumentResponse
            {
                PrintErrorType = EkasaPrintErrorTypeEnum.Ok,
                ErrorMessageForUser = string.Empty
            };

            FiscalProPacketService.CommandList = new List<string>();
            await CheckEkasaModule(networkStream, ekasaPrintCopyOfLastDocumentResponse);

            // Reprints the last document with FDCOPY; like the reports, only the module state is
            // checked beforehand.
            await SendCommand(networkStream, new FDCOPY());

            ekasaPrintCopyOfLastDocumentResponse.CommandList = FiscalProPacketService.CommandList;

            return ekasaPrintCopyOfLastDocumentResponse;
        }

        /// <summary>
        /// Sends request to print unblocking ekasa with zero document and return response with result
        /// </summary>
        /// <param name="networkStream"></param>
        /// <param name="ekasaPrintUnblockingEkasaWithZeroDocumentRequest"></param>
        /// <returns></returns>
        public async override Task<EkasaPrintUnblockingEkasaWithZeroDocumentResponse> SendRequestToPrintUnblockingEkasaWithZeroDocument(NetworkStream networkStream, EkasaPrintUnblockingEkasaWithZeroDocumentRequest ekasaPrintUnblockingEkasaWithZeroDocumentRequest)
        {
            var printUnblockingEkasaWithZeroDocumentResponse = new EkasaPrintUnblockingEkasaWithZeroDocumentResponse
            {
                PrintErrorType = EkasaPrintErrorTypeEnum.Ok,
                ErrorMessageForUser = string.Empty
            };

            FiscalProPacketService.CommandList = new List<string>();

            // Passing false lets a module in the BlockedDueToBadDocument state through, which is
            // the state FXEKASAUNBLOCK is sent for; all other module errors still throw.
            await CheckEkasaModule(networkStream, printUnblockingEkasaWithZeroDocumentResponse, false);

            // No FRINFO or FRSTAT check precedes this, so paper and Z-report state are left to the
            // printer's return code.
            await SendCommand(networkStream, new FXEKASAUNBLOCK());

            printUnblockingEkasaWithZeroDocumentResponse.CommandList = FiscalProPacketService.CommandList;

            return printUnblockingEkasaWithZeroDocumentResponse;
        }

        /// <summary>
        /// Sends request to print service info and return response with result
        /// </summary>
        /// <param name="networkStream"></param>
        /// <param name="ekasaPrintServiceInfoRequest"></param>
        /// <returns></returns>
        public async override Task<EkasaPrintServiceInfoResponse> SendRequestToPrintServiceInfo(NetworkStream networkStream, EkasaPrintServiceInfoRequest ekasaPrintServiceInfoRequest)
        {
            var printServiceInfoResponse = new EkasaPrintServiceInfoResponse
            {
                PrintErrorType = EkasaPrintErrorTypeEnum.Ok,
                ErrorMessageForUser = string.Empty
            };

            FiscalProPacketService.CommandList = new List<string>();
            await CheckEkasaModule(networkStream, printServiceInfoResponse);

            // FSPRNSERVICE is sent after the module check alone, with the default error check on
            // its reply.
            await SendCommand(networkStream, new FSPRNSERVICE());

            printServiceInfoResponse.CommandList = FiscalProPacketService.CommandList;

            return printServiceInfoResponse;
        }

        /// <summary>
        /// Sends request to print card payment and return response with result
        /// </summary>
        /// <param name="networkStream"></param>
        /// <param name="ekasaPrintCardPaymentRequest"></param>
        /// <returns></returns>
        public async override Task<EkasaPrintCardPaymentResponse> SendRequestToPrintCardPayment(NetworkStream networkStream, EkasaPrintCardPaymentRequest ekasaPrintCardPaymentRequest)
        {
            var ekasaPrintCardPaymentResponse = new EkasaPrintCardPaymentResponse
            {
                PrintErrorType = EkasaPrintErrorTypeEnum.Ok,
                ErrorMessageForUser = string.Empty
            };

            FiscalProPacketService.CommandList = new List<string>();

            // Send first FPSGET to read vatRates
            await SendAndProcessFiscalPrinterState(networkStream);

            // Unlike the receipt path, no FRINFO is sent here, so PaymentTypesName and VatRates
            // are not refreshed by this request; FRSTAT above has already thrown on paper out or a
            // pending Z report.
            await CheckEkasaModule(networkStream, ekasaPrintCardPaymentResponse);

            // On a retry this may replace CardPaymentTransactionId on the request with a new Guid,
            // so it must run before the FTUID and FTCARDINFO commands below that read that id.
            var isPaymentHasAlreadyBeenMade = await CheckIfPaymentHasAlreadyBeenMade(networkStream, ekasaPrintCardPaymentRequest, ekasaPrintCardPaymentResponse);
            if (isPaymentHasAlreadyBeenMade)
            {
                // The printer already holds a finished payment for this id, so no FTCARDSTART is
                // sent; CardPaymentResult was set by the check.
                return ekasaPrintCardPaymentResponse;
            }

            // Binds the card transaction to its id on the printer, the same way FTUID binds a
            // receipt to its DocumentId.
            await SendCommand(networkStream, new FTUID { DocumentId = ekasaPrintCardPaymentRequest.CardPaymentTransactionId });

            await SendCommandImplementationId(networkStream);

            // checkResponseError is false so a denial or other non-Ok code does not throw here;
            // the outcome is judged below after FTCARDINFO has fetched the terminal's message.
            var fiscalProResponseCardStart = await SendCommand(networkStream, new FTCARDSTART
            {
                AmountToPayByCard = ekasaPrintCardPaymentRequest.AmountToPayByCard
            }, checkResponseError: false);

            // Always queried, even after a failed start, because its PaymentMessage is what the
            // user is shown on denial.
            var fiscalProResponseCardInfo = await SendCommand(networkStream, new FTCARDINFO
            {
                PaymentId = ekasaPrintCardPaymentRequest.CardPaymentTransactionId
            });

            // Null when the reply did not parse as FTCARDINFO; this only matters on the failure
            // path below.
            var ftcardInfo = fiscalProResponseCardInfo.Data as FTCARDINFO;

            // Only Ok and CardPaymentAccepted count as success; any other start code, including
            // CardPaymentDenied or CardPaymentIsProgress, is reported as
            // ErrorSeparateCardPaymentDenied or, without card info, as an exception.
            if (fiscalProResponseCardStart.FiscalProReturnCode == FiscalProReturnCode.Ok ||
                fiscalProResponseCardStart.FiscalProReturnCode == FiscalProReturnCode.CardPaymentAccepted)
            {
                // ftcardInfo may be null here, in which case the result is null but the request
                // still counts as successful.
                ekasaPrintCardPaymentResponse.CardPaymentResult = ftcardInfo?.CardPaymentResult;

                return ekasaPrintCardPaymentResponse;
            }
            if (ftcardInfo == null)
            {
                // A failed start with no parseable card info has no message to show, so it becomes
                // an exception instead of a denial response.
                throw new EkasaException(
                    EkasaPrintErrorTypeEnum.ErrorParseCardInfoResponse, "SendRequestToPrintCardPayment() - response data object is null.", fiscalProPacketService.CommandList);
            }
            else
            {
                ekasaPrintCardPaymentResponse.PrintErrorType = EkasaPrintErrorTypeEnum.ErrorSeparateCardPaymentDenied;
                // The text comes from the printer's card info reply, not from this class's
                // resources.
                ekasaPrintCardPaymentResponse.ErrorMessageForUser = ftcardInfo.PaymentMessage;
                // Only this return path copies the command log into the card payment response.
                ekasaPrintCardPaymentResponse.CommandList = FiscalProPacketService.CommandList;

                return ekasaPrintCardPaymentResponse;
            }
        }

        /// <summary>
        /// Decides whether a retried card payment already went through on the printer, so that a
        /// payment it already holds is returned instead of a second FTCARDSTART. The payment counts
        /// as done only when the printer returns printed terminal lines and at least one of them
        /// contains "VS:".
        /// </summary>
        private async Task<bool> CheckIfPaymentHasAlreadyBeenMade(NetworkStream networkStream, EkasaPrintCardPaymentRequest ekasaPrintCardPaymentRequest, EkasaPrintCardPaymentResponse ekasaPrintCardPaymentResponse)
        {
            //If it's an attempt to pay for the first time, there is no need to ask the printer
            //for a payment with the requested ID.
            if (ekasaPrintCardPaymentRequest.IsFirstCardPaymentAttempt)
            {
                return false;
            }

            var fiscalProResponseCardInfo = await SendCommand(networkStream, new FTCARDINFO
            {
                PaymentId = ekasaPrintCardPaymentRequest.CardPaymentTransactionId
            });

            // A null reply, a null result or an empty line list all mean no payment is stored
            // under this id.
            var ftcardInfo = fiscalProResponseCardInfo.Data as FTCARDINFO;
            //FiscalPro doesn't hold any payment for the requested ID
            if (ftcardInfo == null || ftcardInfo.CardPaymentResult == null || !ftcardInfo.CardPaymentResult.CardPaymentInfoPrintedLines.Any())
            {
                return false;
            }
            //No line with a variable symbol, so a new transaction id is used
            if (!ftcardInfo.CardPaymentResult.CardPaymentInfoPrintedLines.Any(x => x.Value.Contains("VS:")))
            {
                // This changes the request itself, so FTUID, FTCARDSTART and FTCARDINFO in the
                // caller all use the new id and do not collide with the stored lines.
                ekasaPrintCardPaymentRequest.CardPaymentTransactionId = System.Guid.NewGuid();
                return false;
            }
            //FiscalPro saved a payment, so we accept the AccceptedStatus.
            ekasaPrintCardPaymentResponse.CardPaymentResult = ftcardInfo.CardPaymentResult;
            // true makes the caller return at once with this stored result.
            return true;
        }

        private async Task<FiscalProResponseWithData> SendCommandImplementationId(NetworkStream networkStream)
        {
            // Every call sends the same implementation id held in implementationIdmPohoda.
            return await SendCommand(networkStream, new FSIMPNR(implementationIdmPohoda));
        }

        /// <summary>
        /// Shared body of cash-in and cash-out: no item lines are sent, only the gross total in
        /// FTOTA and the payments, and unlike sale receipts there is no duplicate check by
        /// DocumentId and no OKP read-back after FTCLOSE.
        /// </summary>
        private async Task SendRequestToPrintCashInCashOut<TEkasaRequest>(NetworkStream networkStream, 
            EkasaResponse ekasaResponse, EkasaPrintCashInCashOutRequestBase<TEkasaRequest> ekasaPrintCashInCashOutRequestBase)
            where TEkasaRequest : EkasaRequestBase<TEkasaRequest>
        {
            // Reads FRINFO, which refreshes PaymentTypesName and VatRates before
            // SendDocumentPayments looks up payment names, then FRSTAT.
            await CheckIsPrinterReadyForPrintDocument(networkStream, ekasaResponse);

            await SendCommand(networkStream, new FTUID { DocumentId = ekasaPrintCashInCashOutRequestBase.EkasaDocument.DocumentId });

            await SendCommand(networkStream, new FTOPEN { EkasaDataType = ekasaPrintCashInCashOutRequestBase.EkasaDataSettings.EkasaDataType });

            await SendCommandImplementationId(networkStream);

            await SendCommand(networkStream, new FTOTA { DocumentTotalPriceWithVat = ekasaPrintCashInCashOutRequestBase.EkasaDocument.TotalPriceWithVat }); // Hrubá suma dokladu

            await SendDocumentPayments(networkStream, ekasaPrintCashInCashOutRequestBase.EkasaDocument);

            await SendCommand(networkStream, new FTCLOSE());
        }

        /// <summary>
        /// Sends each item in list order, then the document total in FTOTA; if the printer answers
        /// ItemsTotalPriceNotEqualDocumentTotalPrice, SendCommand throws with that error type.
        /// </summary>
        private async Task SendDocumentItems(NetworkStream networkStream, EkasaPrintDocumentRequest ekasaPrintDocumentRequest)
        {
            // An empty item list sends only FTOTA.
            foreach (var ekasaDocumentItem in ekasaPrintDocumentRequest.EkasaDocument.EkasaDocumentItems)
            {
                await SendDocumentItem(networkStream, ekasaDocumentItem);
            }

            await SendCommand(networkStream, new FTOTA { DocumentTotalPriceWithVat = ekasaPrintDocumentRequest.EkasaDocument.TotalPriceWithVat });
        }
        /// <summary>
        /// Sends document item to print. If: <br/>
        /// quantity &lt; 0 and uniprice &lt; 0 then it is handled as positive change to count. <br/>
        /// quantity &lt; 0 and uniprice &gt;= 0 then<br/> 
        ///     if is cancellation document then it is handled as return with CUID else it is handled as returned package. <br/>
        /// uniprice &lt; 0 then it is handled as discount. <br/>
        /// otherwise it is handled as positive position. <br/>
        /// </summary>
        /// <param name="networkStream"></param>
        /// <param name="ekasaDocumentItem"></param>
        /// <returns></returns>
        private async Task SendDocumentItem(NetworkStream networkStream, EkasaDocumentItem ekasaDocumentItem)
        {
            // Both negative is treated as a normal sale: quantity -2, unit price -3.50 and total
            // -7.00 become 2, 3.50 and 7.00 on a Positive line. The item object itself is changed,
            // so the caller's data holds the positive values afterwards.
            if (ekasaDocumentItem.Quantity < 0 && ekasaDocumentItem.UnitPrice < 0)
            {
                ekasaDocumentItem.EkasaDocumentItemType = EkasaDocumentItemTypeEnum.Positive;
                ekasaDocumentItem.Quantity = Math.Abs(ekasaDocumentItem.Quantity);
                ekasaDocumentItem.UnitPrice = Math.Abs(ekasaDocumentItem.UnitPrice);
                ekasaDocumentItem.TotalPriceWithVat = Math.Abs(ekasaDocumentItem.TotalPriceWithVat);
                
                await SendDocumentItem(networkStream, ekasaDocumentItem, isCancellationDocument: false);
            }
            // Ak je mnozstvo mensie ako nula a cena je nula alebo vacsia ako nula
            else if (ekasaDocumentItem.Quantity < 0 && ekasaDocumentItem.UnitPrice >= 0)
            {
                // Ak ide o dokument stornovania tak sa ide k polozke dat CUID
                if (!ekasaDocumentItem.CanceledSaleVoucherNumber.IsNullOrEmpty())
                {
                    // A cancelled sale voucher number marks a cancellation item; the true flag
                    // makes the item send FITEMC as a cancellation and FITEMO with that number.
                    ekasaDocumentItem.EkasaDocumentItemType = EkasaDocumentItemTypeEnum.ReturnedGoods;

                    await SendDocumentItem(networkStream, ekasaDocumentItem, isCancellationDocument: true);
                }
                else // Otherwise it is a returned package
                {
                    // Negative quantity with no voucher number is a returned package; FITEMC is
                    // then skipped because ReturnedPackage is excluded there.
                    ekasaDocumentItem.EkasaDocumentItemType = EkasaDocumentItemTypeEnum.ReturnedPackage;

                    await SendDocumentItem(networkStream, ekasaDocumentItem, isCancellationDocument: false);
                }
            }
            else if (ekasaDocumentItem.UnitPrice < 0)
            {
                // Reached only with quantity zero or more and a negative unit price: no item line
                // is printed, only a discount of the absolute total, e.g. a total of -5.00 sends
                // FIDISA 5.00 at the item's VAT rate index.
                await SendDocumentItemDiscount(networkStream, ekasaDocumentItem.TaxRateValue, Math.Abs(ekasaDocumentItem.TotalPriceWithVat), ekasaDocumentItem.Name);
            }
            else
            {
                // Quantity zero or more with a unit price of zero or more is a plain sale line.
                ekasaDocumentItem.EkasaDocumentItemType = EkasaDocumentItemTypeEnum.Positive;

                await SendDocumentItem(networkStream, ekasaDocumentItem, isCancellationDocument: false);
            }
        }
        /// <summary>
        /// Send discount. First sets value of discount, then set item type as discount, name of discount and set vat rate index.
        /// </summary>
        /// <param name="networkStream"></param>
        /// <param name="taxRateValue"></param>
        /// <param name="discountValue"></param>
        /// <returns></returns>
        private async Task SendDocumentItemDiscount(NetworkStream networkStream, decimal taxRateValue, decimal discountValue, string itemText)
        {
            // Used both after an item's own commands for its percentage discount and alone for an
            // item with negative unit price; on the second path the value has already been made
            // positive with Math.Abs.
            await SendCommand(networkStream, new FIDISA { DiscountValue = discountValue }); //-- discount value

            await SendCommand(networkStream, new FITEMH { DocumentItemType = EkasaDocumentItemTypeEnum.Discount }); //-- item type

            await SendCommand(networkStream, new FIDIST { ItemText = itemText }); //-- text to display

            // The index lookup runs last and can throw when the rate is missing from VatRates,
            // after the first three discount commands were already sent.
            await SendCommand(networkStream, new FIDISV { TaxRateIndex = GetVatRateIndex(taxRateValue) }); //-- vat rate index  
        }

        private async Task SendDocumentItem(NetworkStream networkStream, EkasaDocumentItem ekasaDocumentItem, bool isCancellationDocument)
        {
            // Computed before any item command, so whatever the recalculation does to the item is
            // reflected in the FITEMA, FITEMQ and FITEMP values sent below.
            var discountValue = FiscalProCalculationService.RecalculateEkasaDocumentItemAndGetDiscountValue(ekasaDocumentItem, IsDiscountAllowedInCancellationDocument);

            await SendCommand(networkStream, new FITEMA { DocumentItemTotalPriceWithVat = ekasaDocumentItem.TotalPriceWithVat });

            await SendCommand(networkStream, new FITEMH { DocumentItemType = ekasaDocumentItem.EkasaDocumentItemType });

            await SendCommand(networkStream, new FITEMT { DocumentItemName = ekasaDocumentItem.Name });

            await SendCommand(networkStream, new FITEMQ { DocumentItemQuantity = ekasaDocumentItem.Quantity });

            // ReturnedPackage and Voucher items carry no FITEMC; every other type sends it, with
            // IsCancellation true only on the cancellation path.
            if (ekasaDocumentItem.EkasaDocumentItemType.NotIn(new[] { EkasaDocumentItemTypeEnum.ReturnedPackage, EkasaDocumentItemTypeEnum.Voucher }))
                await SendCommand(networkStream, new FITEMC { IsCancellation = isCancellationDocument });

            await SendCommand(networkStream, new FITEMP { DocumentItemUnitPrice = ekasaDocumentItem.UnitPrice });

            await SendCommand(networkStream, new FITEMU { DocumentItemUnit = ekasaDocumentItem.Unit });

            // FITEMO carries the cancelled receipt's number and is sent only when both conditions
            // hold; a ReturnedPackage never gets it.
            if (isCancellationDocument && ekasaDocumentItem.EkasaDocumentItemType.In(new[] { EkasaDocumentItemTypeEnum.ReturnedGoods, EkasaDocumentItemTypeEnum.FixingItem }))
            {
                await SendCommand(networkStream, new FITEMO { DocumentUidForCancellation = ekasaDocumentItem.CanceledSaleVoucherNumber }); // Must be included in positions in reciepts
            }

            // A zero rate maps to index 5 without a lookup; any other rate missing from VatRates
            // throws here.
            await SendCommand(networkStream, new FITEMV { TaxRateIndex = GetVatRateIndex(ekasaDocumentItem.TaxRateValue) }); // Rate vat index is correspondent to FRINFO order of issued tax rates

            // With the base property true every item may get a discount; a subclass returning
            // false suppresses it only for negative quantities, that is returned goods and
            // packages.
            if (IsDiscountAllowedInCancellationDocument || ekasaDocumentItem.Quantity >= 0)
            {
                // DiscountPercentage only fills the label through Strings.DiscountOnItem; the
                // amount sent is discountValue from the calculation service.
                if (ekasaDocumentItem.DiscountPercentage > 0)
                {
                    await SendDocumentItemDiscount(networkStream, ekasaDocumentItem.TaxRateValue, discountValue, string.Format(Strings.DiscountOnItem, ekasaDocumentItem.DiscountPercentage));
                }
            }
        }

        /// <summary>
        /// Virtual so subclasses can change how payments are sent; the base sends each payment in
        /// list order and closes the payment block with FPAYE, even when the list is empty.
        /// </summary>
        protected virtual async Task SendDocumentPayments(NetworkStream networkStream, EkasaDocument ekasaDocument)
        {
            for (var i = 0; i < ekasaDocument.EkasaDocumentPayments.Count; i++)
            {
                await SendDocumentPayment(networkStream, ekasaDocument.EkasaDocumentPayments[i]);
            }

            await SendCommand(networkStream, new FPAYE());
        }
        protected async Task SendDocumentPayment(NetworkStream networkStream, EkasaDocumentPayment ekasaDocumentPayment)
        {
            // The name is looked up by the same fixed index sent in FPAYI: "cash" uses
            // PaymentTypesName[1], the card names [2], anything else [3]; a missing key gives an
            // empty name.
            var paymentTypeName = GetPaymentTypeNameByIndex(GetPaymentTypeIndex(ekasaDocumentPayment.PaymentTypeNameForFiscalPrint));

            await SendCommand(networkStream, new FPAYR { PaymentName = paymentTypeName });

            await SendCommand(networkStream, new FPAYI { PaymentIndex = GetPaymentTypeIndex(ekasaDocumentPayment.PaymentTypeNameForFiscalPrint) });

            // FPAYD is sent only for a non-zero rounding, so a payment with no rounding carries no
            // rounding command.
            if (ekasaDocumentPayment.FiveCentRounding != 0)
            {
                await SendCommand(networkStream, new FPAYD { FiveCentRounding = ekasaDocumentPayment.FiveCentRounding });
            }

            // The amount sent is the received amount in home currency.
            await SendCommand(networkStream, new FPAYA { PaymentReceivedAmount = ekasaDocumentPayment.ReceivedAmountInHomeCurrency });

            // Every payment is sent with IsOverPayment false.
            await SendCommand(networkStream, new FPAYB { IsOverPayment = false });
        }

        private async Task SendCardPaymentInfoIfNeeded(NetworkStream networkStream, EkasaPrintDocumentRequest ekasaPrintDocumentRequest)
        {
            // A null CardPaymentResult, null lines or an empty list all end here, leaving only the
            // row 1 footer.
            if ((ekasaPrintDocumentRequest.EkasaDocument.CardPaymentResult?.CardPaymentInfoPrintedLines?.Count ?? 0) <= 0)
            {
                return;
            }
            // Row 1 holds the sale voucher number sent before this method, so terminal rows start
            // at 2: separator in row 2, heading in row 3, then each terminal line from row 4;
            // three lines would use rows 4, 5 and 6.
            var numberLine = 2;
            await SendCommand(networkStream, new FTFOOTER
            {
                RowNumber = numberLine,
                FooterText = "____________________________________"
            }, checkResponseError: true);
            await SendCommand(networkStream, new FTFOOTER
            {
                RowNumber = ++numberLine,
                FooterText = "DOKLAD Z PLATOBNÉHO TERMINÁLU"
            }, checkResponseError: true);
            // Lines are printed in the collection's enumeration order, using only each entry's
            // Value.
            foreach (var item in ekasaPrintDocumentRequest.EkasaDocument.CardPaymentResult.CardPaymentInfoPrintedLines)
                await SendCommand(networkStream, new FTFOOTER
                {
                    RowNumber = ++numberLine,
                    FooterText = item.Value
                }, checkResponseError: true);
        }

        #region Check EKasa module and printer

        /// <summary>
        /// Reads the eKasa module state and sorts it into three outcomes: Ok returns, an expiring
        /// certificate or low memory only sets WarningMessageForUser, and the error states throw an
        /// EkasaException with a matching error type.
        /// </summary>
        private async Task CheckEkasaModule(NetworkStream networkStream, EkasaResponse ekasaResponse, bool canCheckBlockedDueToBadDocument = true)
        {
            var ftekasastateResponse = await SendCommand(networkStream, new FTEKASASTATE());

            // A reply that does not parse as FTEKASASTATE gives null here and is treated as a
            // failed read.
            var ftekasastate = ftekasastateResponse.Data as FTEKASASTATE;

            if (ftekasastate == null)
            {
                throw new EkasaException(
                    EkasaPrintErrorTypeEnum.ErrorLoadPrinterSettings, "CheckEkasaModule() - Failed to retrieve eKasa module settings.", fiscalProPacketService.CommandList);
            }
            if (ftekasastate.EkasaModuleStatusType == EkasaModuleStatusEnum.Ok)
                return;

            // Warning -----        
            if (ftekasastate.EkasaModuleStatusType == EkasaModuleStatusEnum.CertificateWillExpireSoon)
            {
                // Both the day count and the expiry date are needed for the detailed text; if
                // either is null the generic message is used. A warning replaces any earlier
                // WarningMessageForUser on the same response.
                ekasaResponse.WarningMessageForUser = ftekasastate.NumberDaysUntilCertificateExpire == null || ftekasastate.CertificateExpirationDate == null
                                                        ? Strings.TheCertificateWillExpireSoon
                                                        : string.Format(Strings.CertificateExpireDaysLeft, ftekasastate.NumberDaysUntilCertificateExpire, ftekasastate.CertificateExpirationDate);
                return;
            }

            if (ftekasastate.EkasaModuleStatusType == EkasaModuleStatusEnum.MemoryIsRunningOutSpace)
            {
                ekasaResponse.WarningMessageForUser = Strings.ThePrinterIsRunningLowOnMemory;
                return;
            }


            // Error -----
            if (ftekasastate.EkasaModuleStatusType == EkasaModuleStatusEnum.EKasaModuleIsNotActive)
            {
                throw new EkasaException(
                    EkasaPrintErrorTypeEnum.ErrorEkasaModuleIsNotActive, "CheckEkasaModule() - eKasa module is not active.", fiscalProPacketService.CommandList);
            }

            if (ftekasastate.EkasaModuleStatusType == EkasaModuleStatusEnum.CertificateNotFound)
            {
                throw new EkasaException(
                    EkasaPrintErrorTypeEnum.ErrorEkasaModuleCertificateNotFound, "CheckEkasaModule() - certificate not found.", fiscalProPacketService.CommandList);
            }

            if (ftekasastate.EkasaModuleStatusType == EkasaModuleStatusEnum.IdentificationDataNotFound)
            {
                throw new EkasaException(
                    EkasaPrintErrorTypeEnum.ErrorEkasaModuleIdentificationDataNotFound, "CheckEkasaModule() - identification data not found.", fiscalProPacketService.CommandList);
            }

            if (ftekasastate.EkasaModuleStatusType == EkasaModuleStatusEnum.InitializationError)
            {
                throw new EkasaException(
                    EkasaPrintErrorTypeEnum.ErrorEkasaModuleInitializationError, "CheckEkasaModule() - initializtion error.", fiscalProPacketService.CommandList);
            }

            if (ftekasastate.EkasaModuleStatusType == EkasaModuleStatusEnum.InvalidCertificate)
            {
                throw new EkasaException(
                    EkasaPrintErrorTypeEnum.ErrorEkasaModuleInvalidCertificate, "CheckEkasaModule() - invalid certificate.", fiscalProPacketService.CommandList);
            }

            // Skipped when the caller passes false, so a blocked module then leaves this method
            // without an error.
            if (canCheckBlockedDueToBadDocument && ftekasastate.EkasaModuleStatusType == EkasaModuleStatusEnum.BlockedDueToBadDocument)
            {
                throw new EkasaException(
                    EkasaPrintErrorTypeEnum.ErrorEkasaModuleBlockedDueToBadDocument, "CheckEkasaModule() - printer is blocked due to bad document.", fiscalProPacketService.CommandList);
            }

            if (ftekasastate.EkasaModuleStatusType == EkasaModuleStatusEnum.CertificateHasExpired)
            {
                throw new EkasaException(
                    EkasaPrintErrorTypeEnum.ErrorEkasaModuleCertificateHasExpired, "CheckEkasaModule() - certificate has expired.", fiscalProPacketService.CommandList);
            }

            // A status not matched by any check above, including BlockedDueToBadDocument when that
            // check is skipped, ends the method without a warning or exception.
            if (ftekasastate.EkasaModuleStatusType == EkasaModuleStatusEnum.Unknown)
            {
                throw new EkasaException(
                    EkasaPrintErrorTypeEnum.ErrorEkasaModuleUnknown, "CheckEkasaModule() - eKasa module sends unknown status type.", fiscalProPacketService.CommandList);
            }
        }

        /// <summary>
        /// Checks whether printer is ready to print
        /// </summary>
        /// <param name="ekasaResponse"></param>
        /// <returns></returns>
        private async Task CheckIsPrinterReadyForPrintDocument(NetworkStream networkStream, EkasaResponse ekasaResponse)
        {
            // FRINFO is read before FRSTAT, so payment types, VAT rates and the serial number are
            // set even when FRSTAT then reports paper out.
            await SendAndProcessFiscalPrinterSettings(networkStream, ekasaResponse);

            await SendAndProcessFiscalPrinterState(networkStream);
        }

        private async Task SendAndProcessFiscalPrinterState(NetworkStream networkStream)
        {
            // A code that passes SendCommand's error check but is not Ok falls through to the
            // generic ErrorLoadPrinterStatus below.
            var frstatResponse = await SendCommand(networkStream, new FRSTAT());
            if (frstatResponse.FiscalProReturnCode == FiscalProReturnCode.Ok)
            {
                var frstat = frstatResponse.Data as FRSTAT;
                if (frstat != null)
                {
                    // Paper out is tested before the Z report flag, so it is the one reported when
                    // both are set.
                    if (frstat.IsPaperOut) // Checks whether printer is out of paper
                    {
                        throw new EkasaException(
                            EkasaPrintErrorTypeEnum.WarningPrinterPaperOut, "CheckIsPrinterReadyForPrintDocument() - printer paper out.", fiscalProPacketService.CommandList);
                    }

                    if (frstat.IsPrintZreportNeeded)
                    {
                        throw new EkasaException(
                            EkasaPrintErrorTypeEnum.WarningNeedToDozReport, "CheckIsPrinterReadyForPrintDocument() - need to do Z report (daily closing report).", fiscalProPacketService.CommandList);
                    }

                    // Only an Ok reply with a parsed FRSTAT and neither flag set returns normally.
                    return;
                }
            }

            // Reached when the code is not Ok or the data is not an FRSTAT.
            throw new EkasaException(
                EkasaPrintErrorTypeEnum.ErrorLoadPrinterStatus, "CheckIsPrinterReadyForPrintDocument() - Failed to retrieve printer status.", fiscalProPacketService.CommandList);
        }

        private async Task SendAndProcessFiscalPrinterSettings(NetworkStream networkStream, EkasaResponse ekasaResponse)
        {
            var frinfoResponse = await SendCommand(networkStream, new FRINFO());
            if (frinfoResponse.FiscalProReturnCode == FiscalProReturnCode.Ok)
            {
                var frinfo = frinfoResponse.Data as FRINFO;
                if (frinfo != null)
                {
                    // The serial number, payment types and VAT rates are set before the mode
                    // check, so they are updated even for a printer that is then rejected.
                    ekasaResponse.DeviceSerialNumber = frinfo.PrinterSerialNumber;

                    SetPaymentTypes(frinfo);

                    SetVatRates(frinfo);

                    // Any status other than FiscalizationOn is rejected; Serialized gets its own
                    // warning type and every other value is reported as fiscalization off.
                    if (frinfo.FiscalApplicationStatus != Enums.FiscalApplicationStatusEnum.FiscalizationOn)
                    {
                        var errorType = frinfo.FiscalApplicationStatus == Enums.FiscalApplicationStatusEnum.Serialized 
                            ? EkasaPrintErrorTypeEnum.WarningPrinterModeSerialized : EkasaPrintErrorTypeEnum.WarningPrinterModeFiscalizationIsOff;

                        var errorMessage = frinfo.FiscalApplicationStatus == Enums.FiscalApplicationStatusEnum.Serialized
                            ? "Printer is set to Serialized mode." : "Printer fiscalization is set to off.";

                        throw new EkasaException(errorType, "CheckIsPrinterReadyForPrintDocument() - " + errorMessage, fiscalProPacketService.CommandList);                        
                    }

                    return;                    
                }
            }

            // Reached when FRINFO is not Ok or its data does not parse.
            throw new EkasaException(
                EkasaPrintErrorTypeEnum.ErrorLoadPrinterSettings, "CheckIsPrinterReadyForPrintDocument() - Failed to retrieve printer settings.", fiscalProPacketService.CommandList);

        }
        #endregion

        /// <summary>
        /// Sends eKasa command to printer. 
        /// </summary>
        /// <param name="networkStream"></param>
        /// <param name="fiscalProCommandBase"></param>
        /// <param name="checkResponseError">If is true and response code has error then response is evaluated as error and EkasaException is thrown</param>
        /// <returns></returns>
        protected async Task<FiscalProResponseWithData> SendCommand(NetworkStream networkStream, FiscalProCommandBase fiscalProCommandBase, bool checkResponseError = true)
        {
            // Starts as an empty reply so the variable is assigned on every path; it is either
            // replaced by the packet service reply or an exception is thrown.
            var fiscalProResponseWithData = new FiscalProResponseWithData();

            try
            {
                // The packet service's CommandList is attached to any exception raised below.
                fiscalProResponseWithData = await FiscalProPacketService.SendCommand(networkStream, fiscalProCommandBase);
            }
            catch (EkasaException ekasaException)
            {
                // Keeps the exception's own error type and prefixes its message with
                // "SendCommand() - " and the text from GetCommandName.
                ekasaException.MpohodaMessage = "SendCommand() - " + fiscalProCommandBase.GetCommandName() + " - " + ekasaException.MpohodaMessage;

                CompleteEkasaException(ekasaException, fiscalProCommandBase);

                ekasaException.CommandList = FiscalProPacketService.CommandList;

                throw ekasaException;
            }
            catch (Exception e)
            {
                // Any other exception from sending is wrapped as ErrorDuringSendCommand; its
                // message and the exception itself are handed to the EkasaException constructor.
                throw CreateEkasaExceptionFromException(
                    e, fiscalProCommandBase, "SendCommand() - exception occurred during sending command to printer.", EkasaPrintErrorTypeEnum.ErrorDuringSendCommand, FiscalProPacketService.CommandList);
            }

            // Checking response with code
            if (checkResponseError && fiscalProResponseWithData.ResponseHasError())
            {
                // Only reached when sending succeeded; with checkResponseError false the caller
                // gets the raw reply and must judge FiscalProReturnCode itself, as the card
                // payment start does.
                throw CreateEkasaException(fiscalProCommandBase, 
                    "SendCommand() - " + fiscalProCommandBase.GetCommandName(), fiscalProResponseWithData.FiscalProReturnCode, FiscalProPacketService.CommandList);
            }

            return fiscalProResponseWithData;
        }

        private EkasaException CreateEkasaExceptionFromException(Exception exception, FiscalProCommandBase fiscalProCommandBase, string mPohodaMessage, EkasaPrintErrorTypeEnum ekasaPrintErrorTypeEnum, List<string> commandList)
        {
            // Keeps the original message and passes the original exception to the constructor; the
            // caller supplies the error type, message and log.
            var ekasaExceptionSendCommand = new EkasaException(exception.Message, exception)
            {
                MpohodaMessage = mPohodaMessage,
                PrintErrorType = ekasaPrintErrorTypeEnum,
                CommandList = commandList
            };

            CompleteEkasaException(ekasaExceptionSendCommand, fiscalProCommandBase);

            return ekasaExceptionSendCommand;
        }

        private EkasaException CreateEkasaException(FiscalProCommandBase fiscalProCommandBase, string commandNamePrefix, FiscalProReturnCode fiscalProReturnCode, List<string> commandList)
        {
            // Error type and message start unset and are filled from the return code below.
            var ekasaException = new EkasaException() { CommandList = commandList };

            CompleteEkasaErrorTypeAndErrorMessage(ekasaException, commandNamePrefix, fiscalProReturnCode);

            CompleteEkasaException(ekasaException, fiscalProCommandBase);

            return ekasaException;
        }

        /// <summary>
        /// Completes command name and command with parameter. For understandingly of errors
        /// </summary>
        /// <param name="ekasaException"></param>
        /// <param name="fiscalProCommandBase"></param>
        private void CompleteEkasaException(EkasaException ekasaException, FiscalProCommandBase fiscalProCommandBase)
        {
            // Exception.Data.Add throws on an existing key, so each exception must pass through
            // here only once; SendCommand calls it once on each of its paths.
            ekasaException.Data.Add("CommandName", fiscalProCommandBase.GetCommandName());
            ekasaException.Data.Add("CommandWithParameters", fiscalProCommandBase.GetCommandWithParameters());
        }

        /// <summary>
        /// Completes error type a error message
        /// </summary>
        /// <param name="ekasaException"></param>
        /// <param name="commandNamePrefix"></param>
        /// <param name="fiscalProReturnCode"></param>
        private void CompleteEkasaErrorTypeAndErrorMessage(EkasaException ekasaException, string commandNamePrefix, FiscalProReturnCode fiscalProReturnCode)
        {
            // Produces messages such as "SendCommand() - <command> - Printer says: printer paper
            // out. Code '<n>'", where n comes from GetHashCode of the return code value.
            var messageNamePrefix = commandNamePrefix + " - Printer says: ";

            // Each known code gets its own error type, except that CommandIsForbidden and
            // CommandMasterResetError share ErrorPrinterCommunicationError with
            // CommunicationError, and CancellationLastDocument maps to ErrorCameFromPrint.
            switch (fiscalProReturnCode)
            {
                case FiscalProReturnCode.PaperOut:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningPrinterPaperOut;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}printer paper out. Code '{FiscalProReturnCode.PaperOut.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.PaperError:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningPrinterPaperError;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}printer paper error. Code '{FiscalProReturnCode.PaperError.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.FunctionCannotBePerformed:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.ErrorPrinterFunctionCannotBePerformed;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}function cannot be performed. Code '{FiscalProReturnCode.FunctionCannotBePerformed.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.CommunicationError:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.ErrorPrinterCommunicationError;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}communication error. Code '{FiscalProReturnCode.CommunicationError.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.CancellationLastDocument:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.ErrorCameFromPrint;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}cancellation of last document. Code '{FiscalProReturnCode.CancellationLastDocument.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.NeedToDozReport:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningNeedToDozReport;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}need to do Z report (daily closing report). Code '{FiscalProReturnCode.NeedToDozReport.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.NeedToOpenFiscalDay:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.ErrorPrinterNeedToOpenFiscalDay;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}you need to open fiscal day. Code '{FiscalProReturnCode.NeedToOpenFiscalDay.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.ErrorDuringSetDayTime:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.ErrorPrinterDuringSetDayTime;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}failed during set day time. Code '{FiscalProReturnCode.ErrorDuringSetDayTime.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.TimeWasSet:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.ErrorPrinterDayTimeSetOk;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}setting day time was successfully. Code '{FiscalProReturnCode.TimeWasSet.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.CommandIsForbidden:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.ErrorPrinterCommunicationError;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}use of the requested command is prohibited. Code '{FiscalProReturnCode.CommandIsForbidden.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.CommandMasterResetError:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.ErrorPrinterCommunicationError;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}command master reset failed. Code '{FiscalProReturnCode.CommandMasterResetError.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.TodayZreportPrinted:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.ErrorPrinterReportAlreadyPrinted;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}daily Z report has already been printed today. Code '{FiscalProReturnCode.TodayZreportPrinted.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.ItemsTotalPriceNotEqualDocumentTotalPrice:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.ErrorPrinterItemsTotalPriceNotEqualDocumentTotalPrice;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}items total price not equal document total price. Code '{FiscalProReturnCode.ItemsTotalPriceNotEqualDocumentTotalPrice.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.CardPaymentIsProgress:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningCardPaymentIsProgress;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}card payment is in progress. Code '{FiscalProReturnCode.CardPaymentIsProgress.GetHashCode()}'";
                    break;
                // The card start is sent without the error check and treats this code as success,
                // so this mapping only applies to other commands.
                case FiscalProReturnCode.CardPaymentAccepted:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningCardPaymentAccepted;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}card payment accepted. Code '{FiscalProReturnCode.CardPaymentAccepted.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.CardPaymentDenied:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningCardPaymentDenied;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}card payment denied. Code '{FiscalProReturnCode.CardPaymentDenied.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.FiscalizationError:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningFiscalizationError;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}fiscalization error. Code '{FiscalProReturnCode.FiscalizationError.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.UnblockFailed:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningUnblockFailed;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}unblock with zero document failed. Code '{FiscalProReturnCode.UnblockFailed.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.InvalidVatRateIndex:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningVatIndexInvalid;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}invalid vat rate index. Code '{FiscalProReturnCode.InvalidVatRateIndex.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.VatConflict:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningVatConflict;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}vat conflict. Code '{FiscalProReturnCode.VatConflict.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.CannotMakeReportInTestMode:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningCannotMakeReportInTestMode;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}cannot make Z report in test mode. Code '{FiscalProReturnCode.CannotMakeReportInTestMode.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.InvalidOrMissingDocumentAmount:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningInvalidOrMissingDocumentAmount;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}invalid or missing document amount. Code '{FiscalProReturnCode.InvalidOrMissingDocumentAmount.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.PrinterIsBlockedByDamagedDocument:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningPrinterIsBlockedByDamagedDocument;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}printer is blocked by damaged document. Code '{FiscalProReturnCode.PrinterIsBlockedByDamagedDocument.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.PrinterIsBlockedByOtherDamagedDocument:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningPrinterIsBlockedByOtherDamagedDocument;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}printer is blocked by other damaged document. Code '{FiscalProReturnCode.PrinterIsBlockedByOtherDamagedDocument.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.InvalidCustomerId:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningInvalidCustomerId;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}invalid customer id. Code '{FiscalProReturnCode.InvalidCustomerId.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.InvalidReturnedId:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningInvalidReturnedId;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}invalid returned id. Code '{FiscalProReturnCode.InvalidReturnedId.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.InvalidArtiklName:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningInvalidArtiklName;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}invalid artikl name. Code '{FiscalProReturnCode.InvalidArtiklName.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.InvalidReferenceNumber:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningInvalidReferenceNumber;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}invalid reference number. Code '{FiscalProReturnCode.InvalidReferenceNumber.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.InvalidParagonParameter:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningInvalidParagonParameter;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}invalid paragon parameter. Code '{FiscalProReturnCode.InvalidParagonParameter.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.PrinterIsBusy:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningPrinterIsBusy;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}printer is busy. Code '{FiscalProReturnCode.PrinterIsBusy.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.UnexpectedPrinterError:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningUnexpectedPrinterError;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}unexpected printer error. Code '{FiscalProReturnCode.UnexpectedPrinterError.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.StoppingSendingOfflineQueue:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningStoppingSendingOfflineQueue;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}stopping sending offline queue. Code '{FiscalProReturnCode.StoppingSendingOfflineQueue.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.SaleVoucherHasTooManyItems:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningSaleVoucherHasTooManyItems;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}sale voucher has too many items. Code '{FiscalProReturnCode.SaleVoucherHasTooManyItems.GetHashCode()}'";
                    break;
                case FiscalProReturnCode.ExchangeVoucherCannotBeRedeemed:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.WarningExchangeVoucherCannotBeRedeemed;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}exchange voucher cannot be redeemed. Code '{FiscalProReturnCode.ExchangeVoucherCannotBeRedeemed.GetHashCode()}'";
                    break;
                // Codes with no case become Unknown, and the message shows the code actually
                // passed in rather than a fixed enum member.
                default:
                    ekasaException.PrintErrorType = EkasaPrintErrorTypeEnum.Unknown;
                    ekasaException.MpohodaMessage = $"{messageNamePrefix}unknown printer error code. Code '{fiscalProReturnCode.GetHashCode()}'";
                    break;
            }
        }

        /// <summary>
        /// Asks the printer for the OKP and UID stored under this document id before anything is
        /// printed; with isPrePrint true a null reply is ignored and DocumentOkp stays unset.
        /// </summary>
        private async Task<bool> IsDocumentPrinted(NetworkStream networkStream, EkasaPrintDocumentResponse ekasaPrintDocumentRequest, Guid documentId)
        {
            var ftekasagetokpfResponse = await SendCommand(networkStream, new FTEKASAGETOKPF { DocumentId = documentId });

            SetResultPrintDocumentIntoResponse(ekasaPrintDocumentRequest, ftekasagetokpfResponse.Data, isPrePrint: true);

            // A document counts as already printed when its OKP is non-blank. An OKP with an
            // empty UID, which the check above lets through, also counts as printed.
            return !ekasaPrintDocumentRequest.DocumentOkp.IsNullOrWhiteSpace();
        }

        /// <summary>
        /// Validates an FTEKASAGETOKPF reply and copies its OKP and UID into the response;
        /// isPrePrint relaxes only the null-reply case.
        /// </summary>
        private void SetResultPrintDocumentIntoResponse(EkasaPrintDocumentResponse ekasaPrintDocumentResponse, object data, bool isPrePrint)
        {
            // In the pre-check a missing reply means the document was never printed.
            if (isPrePrint && data == null)
            {
                return;
            }
            // After FTCLOSE a missing reply is an error.
            if (data == null)
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorParseOkpOrUid, "SetResultPrintDocumentIntoResponse() - response data object is null.", fiscalProPacketService.CommandList);
            }

            var ftekasagetokpf = data as FTEKASAGETOKPF;

            if (ftekasagetokpf == null)
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorParseOkpOrUid, "SetResultPrintDocumentIntoResponse() - response data object is not of the expected type.", fiscalProPacketService.CommandList);
            }

            // The OKP must be exactly 44 characters; any other length throws ErrorParseOkp, also
            // in the pre-check, which then stops the receipt before FTUID is sent.
            if (ftekasagetokpf.DocumentOkp.Length != 44)
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorParseOkp,"SetResultPrintDocumentIntoResponse() - OKP " + ftekasagetokpf.DocumentOkp + " has bad length.", fiscalProPacketService.CommandList);
            } 
            
            // A UID passes when empty, exactly 34 characters, or containing "TEST"; for example a
            // 20-character UID without "TEST" throws ErrorParseUid.
            if (ftekasagetokpf.DocumentUid.Length != 0 && ftekasagetokpf.DocumentUid.Length != 34 && !ftekasagetokpf.DocumentUid.Contains("TEST"))
            {
                throw new EkasaException(EkasaPrintErrorTypeEnum.ErrorParseUid,"SetResultPrintDocumentIntoResponse() - UID " + ftekasagetokpf.DocumentUid + " has bad length.",fiscalProPacketService.CommandList);
            }

            // Both values are written only after both checks pass, so the response never holds a
            // pair where only one was validated.
            ekasaPrintDocumentResponse.DocumentOkp = ftekasagetokpf.DocumentOkp;
            ekasaPrintDocumentResponse.DocumentUid = ftekasagetokpf.DocumentUid;

        }

        /// <summary>
        /// Gets the appropriate payment type index from the printer payment types list
        /// </summary>
        /// <param name="paymentTypeNameForFiscalPrint"></param>
        /// <returns></returns>
        private int GetPaymentTypeIndex(string paymentTypeNameForFiscalPrint)
        {
            // Matching is exact and case-sensitive against the constants: "cash" gives 1,
            // "creditCard" or "creditcard" gives 2, and every other name, including null, gives 3.
            switch (paymentTypeNameForFiscalPrint)
            {
                case Cash:
                    return 1;

                case CreditCard:
                case Creditcard:
                    return 2;

                default:
                    return 3;
            }
        }

        /// <summary>
        /// Gets the appropriate payment type name from the printer list of payment types.
        /// </summary>
        /// <seealso cref="FRINFO.PaymentsTypes"/>
        /// <param name="paymentTypeIndex"></param>
        /// <returns></returns>
        private string GetPaymentTypeNameByIndex(int paymentTypeIndex)
        {
            // With the ?. operator this test is true only for an empty dictionary; a null
            // dictionary skips it, and the null check below then returns an empty name.
            if (PaymentTypesName?.Count == 0)
            {
                var messageDetail = PaymentTypesName == null ? "List of payment types name is null." : "List of payment types name is empty.";

                throw new EkasaException(EkasaPrintErrorTypeEnum.WarningPaymentTypeListIsEmpty, "GetPaymentTypeNameByIndex() - " + messageDetail, fiscalProPacketService.CommandList);
            }

            // An index absent from the dictionary also yields an empty name rather than an error,
            // and that empty name is still sent in FPAYR.
            if (PaymentTypesName != null && PaymentTypesName.TryGetValue(paymentTypeIndex, out var paymentName))
            {
                return paymentName;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the appropriate vat rate index from the printer vat rates list
        /// </summary>
        /// <param name="vatRateValue"></param>
        /// <returns></returns>
        private int GetVatRateIndex(decimal vatRateValue)
        {
            // As with payment types, this is true only for an empty dictionary; a null one reaches
            // the final throw unless the rate is zero.
            if (VatRates?.Count == 0)
            {
                var messageDetail = VatRates == null ? "List of vat rates is null." : "List of vat rates is empty.";

                throw new EkasaException(EkasaPrintErrorTypeEnum.WarningVatRateListIsEmpty, "GetVatRateIndex() - " + messageDetail, fiscalProPacketService.CommandList);
            }

            // A zero rate returns index 5 without consulting VatRates, so it does not throw once
            // the emptiness check has passed.
            if (vatRateValue == 0)
            {
                return 5;
            }

            // Keys are compared as decimals, so a rate of 20 and one of 20.00 find the same entry.
            if (VatRates != null && VatRates.TryGetValue(vatRateValue, out var vatIndex))
            {
                return vatIndex;
            }

            // A rate missing from the list reuses the WarningVatRateListIsEmpty type with the rate
            // in the message; for example 15 not in VatRates throws with '15%'.
            throw new EkasaException(
                EkasaPrintErrorTypeEnum.WarningVatRateListIsEmpty, $"{nameof(GetVatRateIndex)}() - could not find the appropriate VAT rate in the printer vat list'{vatRateValue}%'.", fiscalProPacketService.CommandList);
        }
    }
}
