/*
 * Registers sale documents with the EET service through a wrapped client. SendToEet can first
 * check the local document against its server copy and correct its amounts. SendRequestToEet then
 * fills the document's EET fields through ComputeEetProperties, builds a request with
 * CreateEetRequest and races the registration call against a timeout. Success, warnings, server
 * errors, timeouts, lost connectivity and invalid settings are all written back into the
 * document's EET status and error fields, and exceptions are turned into error results by the
 * Handle methods. Instances come only from GetInstance, whose Init loads the inner client with the
 * active certificate before any instance method can run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Plugin.Connectivity;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Eet.Calculation;
using Pohoda.Core.Eet.Calculation.Services;
using Pohoda.Core.Extensions;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Velsara.Eet.Clients;
using Velsara.Eet.Models;
using Velsara.Eet.Util.Extensions;
using Velsara.Common.TestCompanies;
using Velsara.Eet.Exceptions;
using Velsara.Eet.Constants;
using System.Threading;
using Pohoda.Core.Services.Calculations;
using Pohoda.Core.Services.Calculations.CalculationProviders;

namespace Pohoda.Core.Eet
{
    /// <summary>
    /// Instance state is the initialised inner client, the alert-suppression flag and the
    /// automatic-sending mode. Static members only read the current session and the IoC container.
    /// </summary>
    public class MPohodaEetClient
    {
        /// <summary>
        /// Set only by Init, and only after the inner client initialised successfully. Instance
        /// methods that read its certificate info or generate codes rely on GetInstance having
        /// completed.
        /// </summary>
        private EetClient eetClient;
        /// <summary>
        /// While true, ShowAlertDialogAsync returns without showing anything. It is set by
        /// ExecuteWithAlertDialogSuppressed and cleared by the handle that method returns.
        /// </summary>
        private bool isAlertDialogShowingSuppressed;

        /// <summary>
        /// Built fresh on each read from the device's chosen certificate alias and the environment
        /// picked by GetEetServiceEnvironment, so changes to session settings apply the next time
        /// it is read.
        /// </summary>
        public static EetConfiguration ActiveCompanyEetConfiguration
        {
            get { return new EetConfiguration(DeviceSettings.EetCertificateAlias, GetEetServiceEnvironment()); }
        }

        /// <summary>
        /// Non-production app builds always use the playground environment. In production, the
        /// company's identifiers and the current year are checked with the test-companies provider.
        /// A company it reports as a test company also goes to playground, and any other company
        /// goes to production.
        /// </summary>
        private static EetServiceEnvironment GetEetServiceEnvironment()
        {
            if (AppInfo.Instance.ApplicationVersionType != ApplicationVersionTypeEnum.Production)
            {
                return EetServiceEnvironment.Playground;
            }

            var testCompany = new TestCompany
            {
                DIC = Company.DIC,
                IC = Company.IC,
                PhCustomerId = Company.PhCustomerId,
                DecisiveYear = Mvx.IoCProvider.Resolve<IDateTimeService>().Now.Year
            };
            bool isTestCompany = Mvx.IoCProvider.Resolve<ITestCompaniesProvider>().IsTestCompany(testCompany).IsOk;
            return isTestCompany ? EetServiceEnvironment.Playground : EetServiceEnvironment.Production;
        }

        /// <summary>
        /// Read from App.Session on every access, so it is null when no session company exists.
        /// CanSendToEet checks for that, while most other members assume it is set.
        /// </summary>
        private static Company Company
        {
            get { return App.Session.Company; }
        }

        /// <summary>
        /// Also read from the session on every access. Init, ComputeEetProperties and
        /// CheckIsEetSettingsComplete dereference it without a null check.
        /// </summary>
        private static CompanyDeviceSettings DeviceSettings
        {
            get { return App.Session.DeviceSettings; }
        }

        /// <summary>
        /// A document can be marked only when sending is allowed at all and a registration start
        /// date is configured whose date part is on or before the document date. For example, a
        /// start date of the 1st passes a document dated the 1st but not one dated the day before.
        /// A null start date fails the pattern match, so the method returns false.
        /// </summary>
        public static bool CanMarkDocumentForSendingToEet(IEetDocument document)
        {
            return CanSendToEet() &&
                   DeviceSettings.EetRegistrationStartDate is DateTime eetRegistrationStartDate &&
                   eetRegistrationStartDate.Date <= document.Date;
        }

        /// <summary>
        /// Besides the global gate, only documents in Waiting, Error, InvalidData or SimplifiedMode
        /// status qualify, so documents already registered successfully are excluded. The
        /// payment-terminal check blocks sales that the terminal still holds.
        /// </summary>
        public static bool CanSendToEet(IEetDocument document)
        {
            return CanSendToEet() && document.EetStatus.In(DocumentEetStatusEnum.Waiting, DocumentEetStatusEnum.Error, DocumentEetStatusEnum.InvalidData, DocumentEetStatusEnum.SimplifiedMode) &&
                   document.DocumentHasPaymentTerminalStatusAllowsSendingToEet();
        }

        /// <summary>
        /// Deletion is allowed only for DoNotEnter, DoNotSend, Waiting and InvalidData. None of the
        /// statuses that IsEetDataComputed treats as computed is deletable, and a null document
        /// returns false.
        /// </summary>
        public static bool CanDeleteDocument(IEetDocument document)
        {
            if (document == null)
            {
                return false;
            }
            return document.EetStatus.In(DocumentEetStatusEnum.DoNotEnter, DocumentEetStatusEnum.DoNotSend, DocumentEetStatusEnum.Waiting, DocumentEetStatusEnum.InvalidData);
        }

        /// <summary>
        /// Success, SuccessWithWarning, Error and SimplifiedMode count as computed. Waiting,
        /// InvalidData and any other status return false, and so does a null document.
        /// </summary>
        public static bool IsEetDataComputed(IEetDocument document)
        {
            if (document == null)
            {
                return false;
            }
            return document.EetStatus.In(DocumentEetStatusEnum.Success, DocumentEetStatusEnum.SuccessWithWarning, DocumentEetStatusEnum.Error, 
                DocumentEetStatusEnum.SimplifiedMode);
        }

        /// <summary>
        /// The global gate fails when there is no session company or device settings, when EET is
        /// disabled on the device, or when the user's rights check fails. The rights-check variant
        /// used here is the one that does not show an alert.
        /// </summary>
        public static bool CanSendToEet()
        {
            if (Company == null || DeviceSettings == null)
            {
                return false;
            }
            if (!DeviceSettings.IsEetEnabled)
            {
                return false;
            }
            return Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanExecuteSendToEetWithoutAlertDialog();
        }

        /// <summary>
        /// This is the only way to create an instance, because the constructor is private. Init can
        /// throw, for example when the certificate alias is missing or access is denied, and then
        /// no client is returned.
        /// </summary>
        public static async Task<MPohodaEetClient> GetInstance()
        {
            var client = new MPohodaEetClient();
            await client.Init();
            return client;
        }
        
        /// <summary>
        /// When true, SendToEet skips the sync check and the amount check. SendRequestToEet then
        /// stores documents in simplified sale mode as SimplifiedMode without contacting the
        /// service.
        /// </summary>
        public bool IsAutomaticSending { get; set; }

        private MPohodaEetClient()
        {
        }

        /// <summary>
        /// Meant for a using block: disposing the returned handle clears the flag. The flag is a
        /// single bool rather than a counter, so with nested calls the first handle disposed ends
        /// suppression for all of them.
        /// </summary>
        public UsingBlockExecutionHandler ExecuteWithAlertDialogSuppressed()
        {
            isAlertDialogShowingSuppressed = true;
            return new UsingBlockExecutionHandler(() =>
            {
                isAlertDialogShowingSuppressed = false;
            });
        }

        private async Task ShowAlertDialogAsync(string title, string message)
        {
            if (isAlertDialogShowingSuppressed)
            {
                return;
            }

            await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(title, message);
        }

        /// <summary>
        /// A document without a stored thumbprint counts as matching. Otherwise the stored
        /// thumbprint is compared by exact string equality with the certificate loaded in Init.
        /// </summary>
        public bool IsDocumentCertificateMatchedWithCurrentCertificate(IEetDocument document)
        {
            if (document.EetCertificateThumbprint == null)
            {
                return true;
            }
            return document.EetCertificateThumbprint == eetClient.CertificateInfo.Thumbprint;
        }

        /// <summary>
        /// Throws an AppException when no certificate alias is chosen. If the inner client reports
        /// that access to the certificate is denied, the alias is cleared and the settings are
        /// saved before rethrowing. The next attempt then stops at the missing-alias check instead
        /// of trying the inaccessible certificate again.
        /// </summary>
        private async Task Init()
        {
            if (DeviceSettings.EetCertificateAlias == null)
            {
                throw new Velsara.Common.Exceptions.AppException("EetCertificateMissing", SharedStrings.EetNoCertificateChosen);
            }
            try
            {
                EetClient client = Mvx.IoCProvider.Resolve<EetClient>();
#pragma warning disable VSTHRD103 // Call async methods when in an async method
                await client.Init(ActiveCompanyEetConfiguration);
#pragma warning restore VSTHRD103 // Call async methods when in an async method
                // Assigned only after the inner Init succeeds, so a failed Init leaves the field
                // null.
                eetClient = client;
            }
            catch (Velsara.Common.Exceptions.AppException e) when (e.ExceptionType == "EetCertificateAccessDenied")
            {
                DeviceSettings.EetCertificateAlias = null;
                await Mvx.IoCProvider.Resolve<CompanyDeviceSettingsService>().UpdateEntityAsync(DeviceSettings);
                throw;
            }
        }

        /// <summary>
        /// Returns a result that carries the possibly replaced document, which may be a merged
        /// instance, so callers should use the returned document rather than the argument. Manual
        /// sending refuses documents that are not synced, merges with the server copy and corrects
        /// the amounts before the request is sent. Failures come from three sources: an error
        /// result from SendRequestToEet, an error status in the server reply, and exceptions mapped
        /// in the catch block.
        /// </summary>
        public async Task<EetResult<TDocument>> SendToEet<TDocument>(TDocument document) where TDocument : class, IEetDocument, new()
        {
            try
            {
                if (!IsAutomaticSending)
                {
                    if (document.IsNotSynced)
                    {
                        return EetResult.Error(document, SharedStrings.EetCannotSendDocumentWithSyncError);
                    }
                    EetResult<TDocument> documentCheckResult = await CheckAndMergeDocumentWithServerVersion(document);
                    if (!documentCheckResult.IsOk)
                    {
                        return documentCheckResult;
                    }
                    // The merge may produce a new instance. Later steps and the returned result
                    // therefore refer to the merged document.
                    document = documentCheckResult.Document;

                    // Only receipt cash transactions and sale vouchers get their amounts checked,
                    // and any other document type is sent as is. A corrected document is saved
                    // before sending, so the stored amounts match the ones the EET totals are
                    // computed from.
                    bool amountsFixApplied = false;
                    if (document is ReceiptCashTransaction receiptCashTransaction)
                    {
                        amountsFixApplied = DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<ReceiptCashTransaction, ReceiptCashTransactionItem>(receiptCashTransaction).CheckAndFixDocumentAmounts(receiptCashTransaction, "Sending to EET");
                    }
                    else if (document is SaleVoucher saleVoucher)
                    {
                        amountsFixApplied = DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<SaleVoucher, SaleVoucherItem>(saleVoucher).CheckAndFixDocumentAmounts(saleVoucher, "Sending to EET");
                    }

                    if (amountsFixApplied)
                    {
                        await Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>().InsertOrUpdateEntityAsync(document);
                    }
                }

                CommonOperationResult sendingResult = await SendRequestToEet(document);
                if (!sendingResult.IsOk)
                {
                    // The error code already stored on the document by SendRequestToEet or its
                    // helpers takes precedence. When no code was stored, UnspecifiedError is
                    // reported together with the operation's message.
                    ErrorType errorCode = (ErrorType?)document.EetErrorCode ?? ErrorType.UnspecifiedError; // Some error occured while trying to send document (maybe validation error, timeout, no connection...)
                    return EetResult.Error(document, errorCode, sendingResult.Message);
                }

                // Reached when the request completed but the server reply set an error status. The
                // message comes from the response details stored on the document.
                if (document.IsEetError())
                {
                    ErrorType errorCode = (ErrorType?)document.EetErrorCode ?? ErrorType.UnspecifiedError; // ERROR returned by server (error status)
                    return EetResult.Error(document, errorCode, document.EetResponseDetails.Error.Message);
                }

                return EetResult.Success(document);
            }
            catch (Exception e)
            {
                // Reading registerSaleTask.Result in SendRequestToEet wraps failures in an
                // AggregateException. The inner exception is unwrapped first, so the type checks
                // below see the real error.
                if (e is AggregateException aggregateException)
                {
                    e = aggregateException.InnerException;
                }

                // EET exceptions are always handled here, while app exceptions are handled only
                // for a denied or missing certificate. Anything else, including an unhandled app
                // exception, marks the document with an unspecified error.
                if (e is EetException eetException)
                {
                    EetHandleExceptionResult handleResult = HandleEetException(document, eetException);
                    if (handleResult.IsHandled)
                    {
                        return EetResult.Error(document, handleResult.Message);
                    }
                }
                
                if (e is Velsara.Common.Exceptions.AppException appException)
                {
                    EetHandleExceptionResult handleResult = HandleAppException(document, appException);
                    if (handleResult.IsHandled)
                    {
                        return EetResult.Error(document, handleResult.Message);
                    }
                }
                
                document.SetError(ErrorType.UnspecifiedError, SharedStrings.EetDocumentUnspecifiedError);
                return EetResult.Error(document, SharedStrings.EetDocumentUnspecifiedError);
            }
        }

        /// <summary>
        /// Fetches the server copy by Guid, and a failed or missing response blocks sending. Equal
        /// server modified dates mean the local document is used unchanged. Otherwise the server
        /// copy must itself be sendable; the two versions are then merged and saved as downloaded
        /// from the API. Sending continues only when the server copy was not already registered and
        /// the EET input data did not change.
        /// </summary>
        private async Task<EetResult<TDocument>> CheckAndMergeDocumentWithServerVersion<TDocument>(TDocument document) where TDocument : IEetDocument, new()
        {
            // Get server version of document
            ApiResponse<TDocument> serverRecordResponse = await SyncManager.Instance.SyncGetItem<TDocument>(document.Guid);
            if (serverRecordResponse == null || serverRecordResponse.IsSuccess != true)
            {
                return EetResult.Error(document, SharedStrings.UnableToVerifyVersionOfRecord);
            }

            TDocument serverDocument = serverRecordResponse.Data;

            // Document was changed, try to merge with server document version
            if (document.ServerModifiedDate != serverDocument.ServerModifiedDate)
            {
                // The alert text depends on the cause. If the payment-terminal status allows
                // sending, the block comes from settings, rights or the EET status. Otherwise the
                // sale is still waiting for the payment terminal.
                if (!CanSendToEet(serverDocument))
                {
                    if (serverDocument.DocumentHasPaymentTerminalStatusAllowsSendingToEet())
                    {
                        await ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.EetCannotSendDocumentsCheckSettings);
                    }
                    else
                    {
                        await ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.SalesCannotBeSentToEetBecauseTheyAreWaitingToBeSentToaPaymentTerminal);
                    }

                    // Returns an error with a null message. The explanation is given only in the
                    // alert, and while alerts are suppressed it is not shown at all.
                    return EetResult<TDocument>.Error(document, (string)null);
                }

                // Compared before merging, because the merge replaces the local version that this
                // comparison needs.
                bool isEetInputDataChanged = document.IsEetInputDataChanged(serverDocument);

                var mergeResult = document.MergeWithServerVersion(serverDocument);
                document = (TDocument)mergeResult.Value;
                // The merged document is marked changed before it is stored locally, and the
                // caller continues with this instance.
                document.Changed();
                await Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>().InsertOrUpdateEntityDownloadedFromApiAsync(document);

                if (serverDocument.EetStatus.In(DocumentEetStatusEnum.Success, DocumentEetStatusEnum.SuccessWithWarning))
                {
                    // Server document version was already sent to EET
                    await ShowAlertDialogAsync(SharedStrings.Error, mergeResult.Info);
                    return EetResult<TDocument>.Error(document, (string)null);
                }

                if (isEetInputDataChanged)
                {
                    // Server document version has changed input data, restart sending
                    await ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.SyncNewerVersionExistsOnServerLocalChangesDiscardedEetInfoBackedUpCheckAndRetrySend);
                    return EetResult<TDocument>.Error(document, (string)null);
                }

                // Server document version can continue with sending
                await ShowAlertDialogAsync(SharedStrings.Warning, mergeResult.Info);
                return EetResult.Success(document);
            }

            return EetResult.Success(document);
        }

        /// <summary>
        /// Fills the EET properties first. Automatic sending in simplified mode then stops with
        /// SimplifiedMode status and an OK result, and missing connectivity stops with a
        /// NoInternetConnection error. Otherwise the method stamps the sending date, builds the
        /// request and waits for either the reply or the timeout, then writes the request XML,
        /// response XML, codes and status into the document.
        /// </summary>
        private async Task<CommonOperationResult> SendRequestToEet<TDocument>(TDocument document) where TDocument : IEetDocument, new()
        {
            // A document never sent before has no sending date. The flag is captured here, before
            // the stamp below overwrites the date, and it feeds the request header.
            bool isFirstSending = document.EetSendingDate == null;
            DateTimeOffset currentTime = DateTimeOffset.Now;
            var eetPropertyComputationResult = await ComputeEetProperties(document, currentTime);
            if (!eetPropertyComputationResult.IsOk)
            {
                return eetPropertyComputationResult;
            }

            // Only automatic sending short-circuits simplified sale mode, so a manual send in
            // simplified mode still goes to the service. ComputeEetProperties has already
            // defaulted EetSaleMode, so it is not null here.
            if (IsAutomaticSending && document.EetSaleMode is int eetSaleMode && eetSaleMode == (int)SaleMode.Simplified)
            {
                document.EetStatus = DocumentEetStatusEnum.SimplifiedMode;
                return CommonOperationResult.Ok();
            }

            // Checked after the properties were computed, so a document that stops here already
            // carries its amounts and codes alongside the NoInternetConnection error.
            if (!CrossConnectivity.Current.IsConnected)
            {
                document.SetError(ErrorType.NoInternetConnection, SharedStrings.EetNoInternetConnection);
                return CommonOperationResult.Error(SharedStrings.EetNoInternetConnection);
            }

            document.EetSendingDate = currentTime;
            SaleRegistrationRequest request = CreateEetRequest(eetPropertyComputationResult, isFirstSending);

            // The value is in seconds, and a null setting means 2. For example, with a null
            // setting and a reply that takes 3 seconds, the delay wins and the send counts as a
            // timeout.
            int eetTimeout = DeviceSettings.EetTimeout ?? 2;
            
            // One token serves both tasks. Cancelling it after the race stops the delay when the
            // reply came first, and signals the registration call when the timeout came first.
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            // Read from the request's codes before sending. When either code was blank, the
            // duplicate-code check runs again after the reply arrives.
            bool wasIntegrityCodeEmpty = request.IntegrityCodes.TaxPayerSignatureCode.IsNullOrWhiteSpace() || request.IntegrityCodes.TaxPayerSecurityCode.IsNullOrWhiteSpace();
            Task<SaleRegistrationResponse> registerSaleTask = eetClient.RegisterSale(request, cancellationTokenSource.Token);
            Task timeoutTask = Task.Delay(TimeSpan.FromSeconds(eetTimeout), cancellationTokenSource.Token);
            Task firstFinishedTask = await Task.WhenAny(registerSaleTask, timeoutTask);
            if (firstFinishedTask == timeoutTask)
            {
                registerSaleTask.IgnoreErrorsUntilCompleted();
            }
            cancellationTokenSource.Cancel();

            // The request XML is stored even on timeout, so the document keeps what was sent.
            document.EetRequestXml = request.RequestXml;
            if (firstFinishedTask == timeoutTask)
            {
                document.SetError(ErrorType.Timeout, SharedStrings.EetDocumentSendingTimeout);
                return CommonOperationResult.Error(SharedStrings.EetDocumentSendingTimeout);
            }

            // The task has already finished, so Result does not block. A faulted task throws an
            // AggregateException here, and SendToEet unwraps it.
            SaleRegistrationResponse response = registerSaleTask.Result;
            if (wasIntegrityCodeEmpty)
            {
                await LogInfoWhenEetIntegrityCodeAlreadyExists(document, request.IntegrityCodes);
            }
            document.EetResponseXml = response.ResponseXml;
            // On success the method stores the fiscal code, the acceptance date in local time and
            // the warnings as response details. It then clears any earlier error code and chooses
            // SuccessWithWarning or Success depending on whether warnings exist.
            if (response.IsOk)
            {
                SaleRegistrationSuccessResponse successResponse = response.AsSuccess();
                document.EetFiscalIdentificationCode = successResponse.Confirmation.FiscalIdentificationCode;
                document.EetReceivedDate = successResponse.Header.MessageAcceptanceDate.LocalDateTime;
                document.EetResponseDetails = new EetResponseDetails(successResponse.Warnings
                    .Select(w => new EetResponseDetail((int)w.WarningCode, w.WarningMessage))
                    .ToList());
                document.EetErrorCode = null;
                document.EetStatus = successResponse.Warnings.Any() ? DocumentEetStatusEnum.SuccessWithWarning : DocumentEetStatusEnum.Success;
            }
            else
            {
                SaleRegistrationErrorResponse errorResponse = response.AsError();
                document.EetErrorCode = (int)errorResponse.Error.ErrorCode;
                document.EetResponseDetails = new EetResponseDetails(new EetResponseDetail((int)errorResponse.Error.ErrorCode, errorResponse.Error.ErrorMessage),
                    errorResponse.Warnings.Select(w => new EetResponseDetail((int)w.WarningCode, w.WarningMessage))
                        .ToList());
                // An error reply whose code equals SaleRegistrationRequestSuccessfullyProcessed is
                // still treated as success, with or without warnings, while any other code sets
                // Error. In that branch no fiscal identification code is stored.
                if (document.EetErrorCode != (int)ErrorType.SaleRegistrationRequestSuccessfullyProcessed)
                {
                    document.EetStatus = DocumentEetStatusEnum.Error;
                }
                else if (document.EetResponseDetails.Warnings.Any())
                {
                    document.EetStatus = DocumentEetStatusEnum.SuccessWithWarning;
                }
                else
                {
                    document.EetStatus = DocumentEetStatusEnum.Success;
                }
            }

            return CommonOperationResult.Ok();
        }
        
        /// <summary>
        /// The sale date is filled first, so even a failed check leaves the document dated. Next
        /// the certificate alias, certificate validity at currentTime and settings completeness are
        /// checked, and each failure marks the document InvalidData. Only then are amounts computed
        /// and codes generated.
        /// </summary>
        private async Task<EetPropertyComputationResult> ComputeEetProperties<TDocument>(TDocument document, DateTimeOffset currentTime) where TDocument : IEetDocument, new()
        {
            FillSaleDate(document, currentTime);
            if (DeviceSettings.EetCertificateAlias == null)
            {
                return EetPropertyComputationResult.Error(HandleEetSettingsMissingCertificate(document));
            }
            if (!IsCertificateValid(currentTime))
            {
                return EetPropertyComputationResult.Error(HandleEetSettingsInvalidCertificate(document, currentTime));
            }
            var settingsResult = IsEetSettingsComplete(document);
            if (!settingsResult.Value)
            {
                return EetPropertyComputationResult.Error(settingsResult.Info);
            }

            DocumentEetAmounts eetAmounts = await Mvx.IoCProvider.Resolve<IDocumentEetCalculationService<TDocument>>().ComputeEetAmounts(document);

            // Values taken from the device settings only fill blanks. A resend therefore keeps the
            // alias, premises, register, sale mode and verification flag that the document was
            // first computed with.
            if (document.EetCertificateAlias == null)
            {
                document.EetCertificateAlias = DeviceSettings.EetCertificateAlias;
            }
            if (document.EetBusinessPremisesId == null)
            {
                document.EetBusinessPremisesId = DeviceSettings.EetBusinessPremisesId;
            }
            if (document.EetCashRegisterId == null)
            {
                document.EetCashRegisterId = DeviceSettings.EetCashRegisterId;
            }
            if (document.EetSaleMode == null)
            {
                // A missing device sale mode becomes 0.
                document.EetSaleMode = DeviceSettings.EetSaleMode ?? 0;
            }
            if (document.EetIsVerificationSendingMode == null)
            {
                document.EetIsVerificationSendingMode = DeviceSettings.EetIsVerificationSendingMode;
            }
            
            // Unlike the fields above, the tax ID and all amounts are overwritten on every call
            // from the company and the freshly computed amounts.
            document.EetTaxIdentificationNumber = Company.DIC;
            document.EetSaleTotalAmount = eetAmounts.SaleTotalAmount;
            document.EetTaxFreeTaxBaseTotalAmount = eetAmounts.TaxFreeTaxBaseTotalAmount;
            document.EetBasicVatRateTotalTaxBase = eetAmounts.BasicVatRateTotalTaxBase;
            document.EetBasicVatRateTotalVat = eetAmounts.BasicVatRateTotalVat;
            document.EetFirstReducedVatRateTotalTaxBase = eetAmounts.FirstReducedVatRateTotalTaxBase;
            document.EetFirstReducedVatRateTotalVat = eetAmounts.FirstReducedVatRateTotalVat;
            document.EetSecondReducedVatRateTotalTaxBase = eetAmounts.SecondReducedVatRateTotalTaxBase;
            document.EetSecondReducedVatRateTotalVat = eetAmounts.SecondReducedVatRateTotalVat;
            document.EetUsedGoodsSaleWithBasicVatRateTotalAmount = eetAmounts.UsedGoodsSaleWithBasicVatRateTotalAmount;
            document.EetUsedGoodsSaleWithFirstReducedVatRateTotalAmount = eetAmounts.UsedGoodsSaleWithFirstReducedVatRateTotalAmount;
            document.EetUsedGoodsSaleWithSecondReducedVatRateTotalAmount = eetAmounts.UsedGoodsSaleWithSecondReducedVatRateTotalAmount;
            document.EetIntendedSubsequentDrawingOrSettlementPaymentsTotalAmount = eetAmounts.IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount;
            document.EetSubsequentDrawingOrSettlementPaymentsTotalAmount = eetAmounts.SubsequentDrawingOrSettlementPaymentsTotalAmount;
            document.EetTravelServiceTotalAmount = eetAmounts.TravelServiceTotalAmount;

            // IntegrityCodes should be computed only once for each document. 
            // BKP generation requires certificate, so if the certificate changed, we must generated new codes for this document.
            var eetPropertyComputationResult = new EetPropertyComputationResult
            {
                IsOk = true,
                Document = document
            };

            // Codes are generated only when the signature code is missing, so a document that
            // already has one keeps it. The thumbprint is stored at the same moment, which lets
            // IsDocumentCertificateMatchedWithCurrentCertificate compare later against the loaded
            // certificate.
            if (document.EetTaxPayerSignatureCode.IsNullOrEmpty())
            {
                document.EetCertificateThumbprint = eetClient.CertificateInfo.Thumbprint;

                // The signature inputs are the tax ID, the premises (0 if null), the register, the
                // document number, the total (0 if null) and the sale date in local time.
                // EetSaleDate cannot be null here because FillSaleDate ran first.
                var taxPayerSecurityCodeItems = new TaxPayerSignatureCodeItems
                {
                    TaxIdentificationNumber = Company.DIC,
                    BusinessPremisesId = document.EetBusinessPremisesId.GetValueOrDefault(),
                    CashRegisterId = document.EetCashRegisterId,
                    ReceiptSerialNumber = document.DocumentNumber,
                    SaleTotalAmount = document.EetSaleTotalAmount.GetValueOrDefault(),
                    SaleDate = document.EetSaleDate!.Value.ToLocalTime()
                };
                var result = eetClient.GenerateIntegrityCodes(taxPayerSecurityCodeItems);
                var integrityCodes = result.IntegrityCodes;
                // Set only on first generation. When the codes already exist, this stays at its
                // default and the request is built without it.
                eetPropertyComputationResult.TaxPayerSignatureCodeItemStringData = result.TaxPayerSignatureCodeItemStringData;

#pragma warning disable VSTHRD105 // Avoid method overloads that assume TaskScheduler.Current
                // Logs an error when another stored voucher or cash transaction already holds the
                // same code pair, but it does not stop sending.
                await LogInfoWhenEetIntegrityCodeAlreadyExists(document, integrityCodes);
#pragma warning restore VSTHRD105 // Avoid method overloads that assume TaskScheduler.Current

                // Both codes are checked before either is stored. A failure therefore leaves the
                // document without codes, and the next send generates them again.
                BoolWithMessageOperationResult computationErrorResult = CheckSignatureCode(integrityCodes.TaxPayerSignatureCode, document, taxPayerSecurityCodeItems);
                if (!computationErrorResult.Value)
                {
                    return EetPropertyComputationResult.Error(computationErrorResult.Info);
                }

                computationErrorResult = CheckSecurityCode(integrityCodes.TaxPayerSignatureCode, integrityCodes.TaxPayerSecurityCode, document);
                if (!computationErrorResult.Value)
                {
                    return EetPropertyComputationResult.Error(computationErrorResult.Info);
                }
                
                document.EetTaxPayerSignatureCode = integrityCodes.TaxPayerSignatureCode;
                document.EetTaxPayerSecurityCode = integrityCodes.TaxPayerSecurityCode;
            }

            // Covers a document that has a signature code but no security code. Only the security
            // code is derived, from the stored signature code, and the signature code is left
            // unchanged.
            if (document.EetTaxPayerSecurityCode.IsNullOrEmpty())
            {
                string securityCode = eetClient.GenerateTaxPayerSecurityCode(document.EetTaxPayerSignatureCode);

                BoolWithMessageOperationResult computationErrorResult = CheckSecurityCode(document.EetTaxPayerSignatureCode, securityCode, document);
                if (!computationErrorResult.Value)
                {
                    return EetPropertyComputationResult.Error(computationErrorResult.Info);
                }

                document.EetTaxPayerSecurityCode = securityCode;
            }
            
            return eetPropertyComputationResult;
        }

        /// <summary>
        /// Converts the plain items to string data and generates codes from it. Unlike
        /// ComputeEetProperties, it writes nothing to any document and runs no checks.
        /// </summary>
        public SaleIntegrityCodes GenerateSalesIntegrityCodes(TaxPayerSignatureCodeItems plainTextItems)
        {
            return eetClient.GenerateIntegrityCodes(eetClient.CreateTaxPayerSignatureCodeItemStringData(plainTextItems));
        }

        /// <summary>
        /// Queries both document services for another document, other than this Guid, holding the
        /// identical code pair, and returns quietly if neither finds one. Otherwise it logs the
        /// plaintext, its hexadecimal form, both codes, this document's type and Guid, and the
        /// other matching types, for example "SaleVoucher CashTransaction" when both match.
        /// </summary>
        private async Task LogInfoWhenEetIntegrityCodeAlreadyExists(IEetDocument document, SaleIntegrityCodes integrityCodes)
        {
            var saleVoucherService = Mvx.IoCProvider.Resolve<SaleVoucherService>();
            bool existsSaleVoucherWithSameEetIntegrityCode = await saleVoucherService.ExistsDocumentWithSameEetIntegrityCode(document.Guid, integrityCodes.TaxPayerSignatureCode, integrityCodes.TaxPayerSecurityCode);
            var receiptCashTransactionService = Mvx.IoCProvider.Resolve<ReceiptCashTransactionService>();
            bool existsReceiptCashTransactionWithSameEetIntegrityCode = await receiptCashTransactionService.ExistsDocumentWithSameEetIntegrityCode(document.Guid, integrityCodes.TaxPayerSignatureCode, integrityCodes.TaxPayerSecurityCode);
            if (!existsSaleVoucherWithSameEetIntegrityCode && !existsReceiptCashTransactionWithSameEetIntegrityCode)
            {
                return;
            }

            string otherDocType = Enumerables.Create(existsSaleVoucherWithSameEetIntegrityCode ? "SaleVoucher" : null,
                    existsReceiptCashTransactionWithSameEetIntegrityCode ? "CashTransaction" : null)
                .WhereNotNull().JoinStringsWith(" ");
            string message = "Duplicate PKP was generated (it has same value as for another already existing document).";
            string additionalData = $"Current PKP plaintext: '{integrityCodes.DiagnosticData.PlainText}', Current PKP hexadecimal string: '{integrityCodes.DiagnosticData.TaxPayerSignatureCodeHexadecimalString}', Current PKP: {integrityCodes.TaxPayerSignatureCode}, Current BKP: {integrityCodes.TaxPayerSecurityCode}" +
                                     $", Current doc type: {document.GetType().Name}, Current document guid: {document.Guid}, Other doc type: {otherDocType}.";
            LogProvider.ErrorLog.LogError(LoggedError.Create(message, nameof(MPohodaEetClient) + "." + nameof(LogInfoWhenEetIntegrityCodeAlreadyExists))
                .WithAdditionalData(additionalData));
        }

        /// <summary>
        /// A non-empty code passes. An empty code logs the inputs, marks the document InvalidData
        /// with UnspecifiedError and returns the user-facing message.
        /// </summary>
        private static BoolWithMessageOperationResult CheckSignatureCode(string signatureCode, IEetDocument document, TaxPayerSignatureCodeItems taxPayerSecurityCodeItems)
        {
            if (!signatureCode.IsNullOrEmpty())
            {
                return BoolWithMessageOperationResult.Success();
            }

            LogEmptySignatureCodeError(document, taxPayerSecurityCodeItems);
            document.SetInvalidData(ErrorType.UnspecifiedError, SharedStrings.EetCannotCreateDataSignature);
            return BoolWithMessageOperationResult.Error(SharedStrings.EetCannotCreateDataSignature);

        }

        /// <summary>
        /// Follows the same pattern as CheckSignatureCode, but tests the security code. The
        /// signature code is used only in the log entry.
        /// </summary>
        private static BoolWithMessageOperationResult CheckSecurityCode(string signatureCode, string securityCode, IEetDocument document)
        {
            if (!securityCode.IsNullOrEmpty())
            {
                return BoolWithMessageOperationResult.Success();
            }

            LogEmptySecurityCodeError(document, signatureCode);
            document.SetInvalidData(ErrorType.UnspecifiedError, SharedStrings.EetCannotCreateDataSignature);
            return BoolWithMessageOperationResult.Error(SharedStrings.EetCannotCreateDataSignature);
        }

        /// <summary>
        /// Rebuilds the signature input as pipe-joined text: tax ID, premises, register, receipt
        /// number, sale date as an XML string, and the amount in invariant "F" format, so 123.4
        /// becomes "123.40". The log location names ComputeEetProperties, the method that calls
        /// this check.
        /// </summary>
        private static void LogEmptySignatureCodeError(IEetDocument document, TaxPayerSignatureCodeItems taxPayerSecurityCodeItems)
        {
            IEnumerable<string> itemsToPlainText = new[]
            {
                taxPayerSecurityCodeItems.TaxIdentificationNumber,
                taxPayerSecurityCodeItems.BusinessPremisesId.ToString(),
                taxPayerSecurityCodeItems.CashRegisterId,
                taxPayerSecurityCodeItems.ReceiptSerialNumber,
                taxPayerSecurityCodeItems.SaleDate.ToXmlString(),
                taxPayerSecurityCodeItems.SaleTotalAmount.ToString("F", CultureInfo.InvariantCulture)
            };
            string signaturePlainText = string.Join("|", itemsToPlainText);

            string additionalMessage = $"STW Empty signature code (PKP) generated when sending document to EET. Company: {Company.Guid}, " +
                                       $"document type: {document.GetType().Name}, document guid: {document.Guid}, signature plain text: {signaturePlainText}";
            LogProvider.ErrorLog.LogError(LoggedError.Create(additionalMessage, nameof(MPohodaEetClient) + "." + nameof(ComputeEetProperties)));
        }

        /// <summary>
        /// Logs the company, the document type and Guid, and the signature code that produced the
        /// empty security code.
        /// </summary>
        private static void LogEmptySecurityCodeError(IEetDocument document, string signatureCode)
        {
            string additionalMessage = $"STW Empty security code (BKP) generated when sending document to EET. Company: {Company.Guid}, " +
                                       $"document type: {document.GetType().Name}, document guid: {document.Guid}, signature code: {signatureCode}";
            LogProvider.ErrorLog.LogError(LoggedError.Create(additionalMessage, nameof(MPohodaEetClient) + "." + nameof(ComputeEetProperties)));
        }

        /// <summary>
        /// Checks validity against the current time.
        /// </summary>
        public bool IsCertificateValid()
        {
            return IsCertificateValid(DateTimeOffset.Now);
        }

        /// <summary>
        /// Uses the validity window of the certificate that Init loaded, so it requires an
        /// initialised instance.
        /// </summary>
        public bool IsCertificateValid(DateTimeOffset time)
        {
            return time.IsBetween(eetClient.CertificateInfo.ValidFrom, eetClient.CertificateInfo.ValidTo);
        }

        /// <summary>
        /// Only fills a missing date, so the sale date stays fixed across resends and still matches
        /// the signature code computed from it.
        /// </summary>
        private static void FillSaleDate(IEetDocument document, DateTimeOffset now)
        {
            if (document.EetSaleDate == null)
            {
                document.EetSaleDate = now;
            }
        }

        /// <summary>
        /// A public mapping for callers outside SendToEet. Certificate-related app exceptions map
        /// to their message. Every other exception, including an EetException, marks the document
        /// with an unspecified error, so the result always reports itself handled.
        /// </summary>
        public static EetHandleExceptionResult HandleException(IEetDocument document, Exception e)
        {
            if (e is Velsara.Common.Exceptions.AppException appException)
            {
                EetHandleExceptionResult handleResult = HandleAppException(document, appException);
                if (handleResult.IsHandled)
                {
                    return handleResult;
                }
            }

            document.SetError(ErrorType.UnspecifiedError, SharedStrings.EetDocumentUnspecifiedError);
            return new EetHandleExceptionResult(true, SharedStrings.EetDocumentUnspecifiedError);
        }

        /// <summary>
        /// Writes the exception's error type and message to the document. For request XML
        /// validation errors, the message returned to the caller is replaced with a shared text,
        /// while the document keeps the raw message.
        /// </summary>
        private static EetHandleExceptionResult HandleEetException(IEetDocument document, EetException e)
        {
            document.SetError(e.EetError, e.Message);

            string message = e.Message;
            if (e.EetError == ErrorType.RequestXmlValidationError)
            {
                message = SharedStrings.EetDocumentRequestXmlValidationError;
            }

            return new EetHandleExceptionResult(true, message);
        }

        /// <summary>
        /// Only a denied or a missing certificate is handled, and both are treated as a missing
        /// certificate. Any other type is returned unhandled and leaves the document unchanged.
        /// </summary>
        private static EetHandleExceptionResult HandleAppException(IEetDocument document, Velsara.Common.Exceptions.AppException e)
        {
            if (e.ExceptionType.In("EetCertificateAccessDenied", "EetCertificateMissing"))
            {
                string message = HandleEetSettingsMissingCertificate(document);
                return new EetHandleExceptionResult(true, message);
            }

            return new EetHandleExceptionResult(false);
        }

        /// <summary>
        /// Sets the sale date to now if it is missing, so an invalid document still has a date. The
        /// document gets the settings-incomplete text, while the caller gets a prompt to choose a
        /// certificate.
        /// </summary>
        private static string HandleEetSettingsMissingCertificate(IEetDocument document)
        {
            FillSaleDate(document, DateTimeOffset.Now);
            document.SetInvalidData(ErrorType.EetSettingsIncomplete, SharedStrings.EetDocumentSettingsIncompleteMissingCertificate);
            return SharedStrings.EetCertificateNotSelectedChooseInSettings;
        }

        /// <summary>
        /// Like the missing-certificate case, this fills the sale date if needed and marks the
        /// document InvalidData. It uses the time the caller checked validity against.
        /// </summary>
        private static string HandleEetSettingsInvalidCertificate(IEetDocument document, DateTimeOffset currentTime)
        {
            FillSaleDate(document, currentTime);
            document.SetInvalidData(ErrorType.EetSettingsIncomplete, SharedStrings.EetDocumentSettingsInvalidCertificate);
            return SharedStrings.EetCertificateInvalidChooseInSettings;
        }

        /// <summary>
        /// Copies the document fields into the request. The header gets a new message id on each
        /// call, so a resend is a new message, and IsFirstSending is false whenever a sending date
        /// existed before. Both dates are set at this point: SendRequestToEet stamps the sending
        /// date, and ComputeEetProperties fills the sale date.
        /// </summary>
        private SaleRegistrationRequest CreateEetRequest(EetPropertyComputationResult eetPropertyComputationResult, bool isFirstSending)
        {
            IEetDocument document = eetPropertyComputationResult.Document;
            var requestHeader = new SaleRegistrationRequestHeader
            {
                IsFirstSending = isFirstSending,
                IsVerificationSendingMode = document.EetIsVerificationSendingMode,
                MessageId = Guid.NewGuid(),
                SendingDate = document.EetSendingDate!.Value.ToLocalTime()
            };
            var saleData = new SaleData
            {
                SaleMode = (SaleMode)document.EetSaleMode.GetValueOrDefault(),
                SaleDate = document.EetSaleDate!.Value.ToLocalTime(),
                TaxIdentificationNumber = Company.DIC,
                BusinessPremisesId = document.EetBusinessPremisesId.GetValueOrDefault(),
                CashRegisterId = document.EetCashRegisterId,
                ReceiptSerialNumber = document.DocumentNumber,

                SaleTotalAmount = document.EetSaleTotalAmount.GetValueOrDefault(),
                BasicVatRateTotalTaxBase = document.EetBasicVatRateTotalTaxBase,
                BasicVatRateTotalVat = document.EetBasicVatRateTotalVat,
                FirstReducedVatRateTotalTaxBase = document.EetFirstReducedVatRateTotalTaxBase,
                FirstReducedVatRateTotalVat = document.EetFirstReducedVatRateTotalVat,
                SecondReducedVatRateTotalTaxBase = document.EetSecondReducedVatRateTotalTaxBase,
                SecondReducedVatRateTotalVat = document.EetSecondReducedVatRateTotalVat,
                TaxFreeTaxBaseTotalAmount = document.EetTaxFreeTaxBaseTotalAmount,
                UsedGoodsSaleWithBasicVatRateTotalAmount = document.EetUsedGoodsSaleWithBasicVatRateTotalAmount,
                UsedGoodsSaleWithFirstReducedVatRateTotalAmount = document.EetUsedGoodsSaleWithFirstReducedVatRateTotalAmount,
                UsedGoodsSaleWithSecondReducedVatRateTotalAmount = document.EetUsedGoodsSaleWithSecondReducedVatRateTotalAmount,
                IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount = document.EetIntendedSubsequentDrawingOrSettlementPaymentsTotalAmount,
                SubsequentDrawingOrSettlementPaymentsTotalAmount = document.EetSubsequentDrawingOrSettlementPaymentsTotalAmount,
                TravelServiceTotalAmount = document.EetTravelServiceTotalAmount
            };
            var securityCodes = new SaleIntegrityCodes
            {
                TaxPayerSignatureCode = document.EetTaxPayerSignatureCode,
                TaxPayerSecurityCode = document.EetTaxPayerSecurityCode
            };
            var saleRegistrationRequest = new SaleRegistrationRequest
            {
                Header = requestHeader,
                SaleData = saleData,
                TaxPayerSignatureCodeItemStringData = eetPropertyComputationResult.TaxPayerSignatureCodeItemStringData,
                IntegrityCodes = securityCodes
            };
            return saleRegistrationRequest;
        }

        /// <summary>
        /// Wraps CheckIsEetSettingsComplete. On failure it also marks the document InvalidData with
        /// the same message.
        /// </summary>
        private BoolWithMessageOperationResult IsEetSettingsComplete(IEetDocument document)
        {
            var result = CheckIsEetSettingsComplete();
            if (result.Value)
            {
                return result;
            }

            document.SetInvalidData(ErrorType.EetSettingsIncomplete, result.Info);
            return result;
        }

        /// <summary>
        /// The tax ID is checked first, so when several values are missing only the tax-ID message
        /// is returned. A missing premises id or a blank register gives a generic message. This
        /// method reads only the session and changes nothing.
        /// </summary>
        public BoolWithMessageOperationResult CheckIsEetSettingsComplete()
        {
            if (string.IsNullOrWhiteSpace(Company.DIC))
            {
                return BoolWithMessageOperationResult.Error(SharedStrings.EetDocumentSettingsIncompleteMissingTaxId);
            }

            if (DeviceSettings.EetBusinessPremisesId == null || string.IsNullOrWhiteSpace(DeviceSettings.EetCashRegisterId))
            {
                return BoolWithMessageOperationResult.Error(SharedStrings.EetSettingsIncomplete);
            }

            return BoolWithMessageOperationResult.Success();
        }
    }
}
