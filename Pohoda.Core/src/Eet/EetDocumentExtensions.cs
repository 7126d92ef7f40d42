/*
 * Extension methods on IEetDocument that decide when a document's EET status may be changed
 * automatically and whether its amounts warrant sending, record error states, and resolve sync
 * conflicts between a local and a server copy. MergeWithServerVersion is the main flow. It
 * compares input data and status priority, backs up the losing side, copies local EET fields onto
 * the server document when the local status wins, and appends a note listing what was discarded.
 * Several checks are delegated to MPohodaEetClient, and services are resolved from the MvvmCross
 * IoC container at call time, so that container must be set up before these methods run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MvvmCross;
using Pohoda.Core.Converters;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Extensions;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services;
using Pohoda.Core.Services.ViewModelServices;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.Eet
{
    public static class EetDocumentExtensions
    {
        /// <summary>
        /// Returns true only when the current status is DoNotEnter, DoNotSend or Waiting. Then
        /// DoNotEnter is always allowed, DoNotSend never is, and Waiting needs both the date check
        /// and the total-amount check to pass. For example, current DoNotSend with desired Waiting
        /// depends on both helpers, while any current status such as Success returns false
        /// regardless of the target.
        /// </summary>
        public static bool CanAutomaticallyChangeEetStatus(this IEetDocument document, DocumentEetStatusEnum desiredEetStatus)
        {
            bool currentStatusCanBeChanged = document.EetStatus.In(DocumentEetStatusEnum.DoNotEnter, DocumentEetStatusEnum.DoNotSend, DocumentEetStatusEnum.Waiting);
            if (!currentStatusCanBeChanged)
            {
                return false;
            }

            switch (desiredEetStatus)
            {
                case DocumentEetStatusEnum.DoNotEnter:
                    return true;
                case DocumentEetStatusEnum.DoNotSend:
                    return false;
                case DocumentEetStatusEnum.Waiting:
                    bool canChangeWithRespectToDate = document.CanAutomaticallyChangeEetStatusWithRespectToDate(desiredEetStatus);
                    bool canChangeWithRespectToTotalPrice = document.CanAutomaticallyChangeEetStatusWithRespectToTotalAmount(desiredEetStatus);
                    return canChangeWithRespectToDate && canChangeWithRespectToTotalPrice;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The DoNotSend branch returns true, but the only caller here passes Waiting, so the
        /// result comes from MPohodaEetClient.CanMarkDocumentForSendingToEet.
        /// </summary>
        private static bool CanAutomaticallyChangeEetStatusWithRespectToDate(this IEetDocument document, DocumentEetStatusEnum desiredEetStatus)
        {
            switch (desiredEetStatus)
            {
                case DocumentEetStatusEnum.DoNotSend:
                    return true;
                default:
                    bool canMarkDocumentForSendingToEet = MPohodaEetClient.CanMarkDocumentForSendingToEet(document);
                    return canMarkDocumentForSendingToEet;
            }
        }

        /// <summary>
        /// Same shape as the date helper: with Waiting, the answer comes from
        /// GetShouldBeSentToEetWithRespectToTotalAmount.
        /// </summary>
        private static bool CanAutomaticallyChangeEetStatusWithRespectToTotalAmount(this IEetDocument document, DocumentEetStatusEnum desiredEetStatus)
        {
            switch (desiredEetStatus)
            {
                case DocumentEetStatusEnum.DoNotSend:
                    return true;
                default:
                    bool shouldBeSentToEetWithRespectToTotalAmount = document.GetShouldBeSentToEetWithRespectToTotalAmount();
                    return shouldBeSentToEetWithRespectToTotalAmount;
            }
        }

        /// <summary>
        /// Determines if a document should be sent to EET with respect to total amount.
        /// </summary>
        public static bool GetShouldBeSentToEetWithRespectToTotalAmount(this IEetDocument document)
        {
            // Sale vouchers follow their own payment-based rules. The cast variable has static
            // type SaleVoucher, so the private overload is the one called and there is no
            // recursion back into this method.
            if (document is SaleVoucher saleVoucher)
            {
                return saleVoucher.GetShouldBeSentToEetWithRespectToTotalAmount();
            }

            bool nonZeroTotalAmount = document.TotalPriceWithVAT != decimal.Zero;
            bool noItems = !document.Items.Any();
            bool isWithCouponUsage = document.IsWithCouponUsage();
            // Any one condition is enough. A document with no items, or one that uses a coupon, is
            // sent even at zero total. Example: total 0 with one item and no coupon gives false,
            // and total 0 with no items gives true.
            bool shouldBeSentToEet = nonZeroTotalAmount || noItems || isWithCouponUsage;
            return shouldBeSentToEet;
        }

        /// <summary>
        /// Deposit and withdrawal vouchers are never sent. Otherwise the decision rests on payments
        /// flagged for EET rather than on the document total.
        /// </summary>
        private static bool GetShouldBeSentToEetWithRespectToTotalAmount(this SaleVoucher saleVoucher)
        {
            bool documentTypeAllowsSending = saleVoucher.SaleVoucherType.NotIn(SaleVoucherType.Deposit, SaleVoucherType.Withdrawal);
            if (!documentTypeAllowsSending)
            {
                return false;
            }

            bool anyItems = saleVoucher.Items.Any();
            // With no items, the voucher qualifies as soon as at least one EET-enabled payment
            // exists, whatever its amount.
            if (!anyItems)
            {
                bool anyPaymentWithEetEnabled = saleVoucher.GetSaleVoucherPaymentsWithEetEnabled().Count > 0;
                return anyPaymentWithEetEnabled;
            }

            // With items present, the EET-enabled payment sum must be non-zero unless a coupon is
            // used. Example: items exist but EET-enabled payments sum to 0 and there is no coupon,
            // so the result is false.
            bool containsPricedItem = saleVoucher.GetSaleVoucherPaymentsWithEetEnabledSum() != decimal.Zero;
            bool isWithCouponUsage = saleVoucher.IsWithCouponUsage();
            bool shouldBeSentToEet = containsPricedItem || isWithCouponUsage;
            return shouldBeSentToEet;
        }

        /// <summary>
        /// Only DoNotSend and Waiting are re-evaluated. Every other status, including results of
        /// earlier sends, is left untouched.
        /// </summary>
        public static void InitializeDocumentEetStatusWhenNotSent(this IEetDocument document)
        {
            bool isNotSentOrNeedsCheck = document.EetStatus.In(DocumentEetStatusEnum.DoNotSend, DocumentEetStatusEnum.Waiting);
            if (!isNotSentOrNeedsCheck)
            {
                return;
            }

            // Switches between the two unsent states, so calling this repeatedly only reflects the
            // client's current verdict.
            document.EetStatus = MPohodaEetClient.CanMarkDocumentForSendingToEet(document) ? DocumentEetStatusEnum.Waiting : DocumentEetStatusEnum.DoNotSend;
        }

        public static bool IsEetError(this IEetDocument document)
        {
            bool hasEetError = document.EetStatus.In(DocumentEetStatusEnum.Error, DocumentEetStatusEnum.InvalidData);
            return hasEetError;
        }

        /// <summary>
        /// Error and InvalidData differ only in the status written. IsEetError treats both as
        /// errors.
        /// </summary>
        public static void SetError(this IEetDocument document, Velsara.Eet.Constants.ErrorType errorCode, string errorMessage)
        {
            document.SetStatusWithErrorCode(DocumentEetStatusEnum.Error, errorCode, errorMessage);
        }

        public static void SetInvalidData(this IEetDocument document, Velsara.Eet.Constants.ErrorType errorCode, string errorMessage)
        {
            document.SetStatusWithErrorCode(DocumentEetStatusEnum.InvalidData, errorCode, errorMessage);
        }

        /// <summary>
        /// Replaces any earlier response details with one holding just this error and an empty
        /// warning list, so previous warnings are dropped. The enum value is stored as int in both
        /// EetErrorCode and the detail's Code.
        /// </summary>
        private static void SetStatusWithErrorCode(this IEetDocument document, DocumentEetStatusEnum statusCode, Velsara.Eet.Constants.ErrorType errorCode, string errorMessage)
        {
            document.EetStatus = statusCode;
            document.EetErrorCode = (int) errorCode;
            document.EetResponseDetails = new EetResponseDetails(new EetResponseDetail((int) errorCode, errorMessage));
        }

        /// <summary>
        /// Copies every EET field from source to target but no document data. EetResponseDetails is
        /// a class, so both documents afterwards reference the same details object.
        /// </summary>
        public static void CopyEetInfoFrom(this IEetDocument target, IEetDocument source)
        {
            target.EetStatus = source.EetStatus;
            target.EetBusinessPremisesId = source.EetBusinessPremisesId;
            target.EetCashRegisterId = source.EetCashRegisterId;
            target.EetCertificateAlias = source.EetCertificateAlias;
            target.EetCertificateThumbprint = source.EetCertificateThumbprint;
            target.EetErrorCode = source.EetErrorCode;
            target.EetFiscalIdentificationCode = source.EetFiscalIdentificationCode;
            target.EetIsVerificationSendingMode = source.EetIsVerificationSendingMode;
            target.EetReceivedDate = source.EetReceivedDate;
            target.EetRequestXml = source.EetRequestXml;
            target.EetResponseDetails = source.EetResponseDetails;
            target.EetResponseXml = source.EetResponseXml;
            target.EetSaleDate = source.EetSaleDate;
            target.EetSaleMode = source.EetSaleMode;
            target.EetSendingDate = source.EetSendingDate;
            target.EetTaxPayerSecurityCode = source.EetTaxPayerSecurityCode;
            target.EetTaxPayerSignatureCode = source.EetTaxPayerSignatureCode;
        }

        /// <summary>
        /// Only the document number, total with VAT and the three price bands with their VAT are
        /// compared. Any other edit counts as unchanged EET input.
        /// </summary>
        public static bool IsEetInputDataChanged(this IEetDocument eetDocument, IEetDocument originalDocument)
        {
            EntityComparator<IEetDocument> comparator = EntityComparator<IEetDocument>.Create()
                .IncludeProperty(d => d.DocumentNumber)
                .IncludeProperty(d => d.TotalPriceWithVAT)
                .IncludeProperty(d => d.PriceHigh)
                .IncludeProperty(d => d.PriceHighVAT)
                .IncludeProperty(d => d.PriceLow)
                .IncludeProperty(d => d.PriceLowVAT)
                .IncludeProperty(d => d.PriceThird)
                .IncludeProperty(d => d.PriceThirdVAT);

            bool propertiesEquals = comparator.Equals(originalDocument, eetDocument);
            bool inputDataChanged = !propertiesEquals;
            return inputDataChanged;
        }

        public static StringInfoOperationResult<IEetDocument> MergeWithServerVersion(this IEetDocument localEetDocument, IEetDocument serverEetDocument)
        {
            // A lower priority number means a more important status (see
            // GetDocumentEetStatusPriority).
            bool inputDataChanged = localEetDocument.IsEetInputDataChanged(serverEetDocument);
            bool hasLocalMoreImportantEetStatus = localEetDocument.GetDocumentEetStatusPriority() < serverEetDocument.GetDocumentEetStatusPriority();
            // Local EET info wins only when the EET input data is identical and the local status
            // is strictly more important. Example: local Success (1) against server Waiting (5)
            // with the same amounts retains local info, while equal priorities or a changed total
            // keep the server version entirely.
            bool retainLocalVersion = !inputDataChanged && hasLocalMoreImportantEetStatus;
            
            // Called before CopyEetInfoFrom writes into the server document. It backs up whichever
            // side loses.
            serverEetDocument.BackupEntityBeforeMerge(retainLocalVersion, localEetDocument);

            string mergeNote;
            string stringInfo;
            if (retainLocalVersion)
            {
                // The note is built before the copy, from the perspective of the retained local
                // document, so it lists the server values about to be overwritten.
                mergeNote = localEetDocument.CreateEetDocumentNote(serverEetDocument);

                // EET input data is equals + local status has higher priority => take data from server document and copy EET info
                CopyEetInfoFrom(serverEetDocument, localEetDocument);
                
                LogProvider.EventLog.LogEvent(LoggedEvent.Create("SyncConflictEntityChangesMerged_EetDocumentServerVersionUsedWithLocalEetInfo"));
                stringInfo = SharedStrings.SyncNewerVersionExistsOnServerLocalChangesDiscardedExceptEetInfo;
            }
            else
            {
                // In this branch the server document is kept as is, and the note lists the local
                // EET values being dropped.
                mergeNote = serverEetDocument.CreateEetDocumentNote(localEetDocument);

                LogProvider.EventLog.LogEvent(LoggedEvent.Create("SyncConflictEntityChangesMerged_EetDocumentServerVersionUsed"));
                stringInfo = SharedStrings.SyncNewerVersionExistsOnServerLocalChangesDiscardedEetInfoBackedUp;
            }

            // log recently updated EET info to internal note on document in both cases
            if (serverEetDocument.InternalNote.IsNullOrWhiteSpace())
            {
                serverEetDocument.InternalNote = mergeNote;
            }
            else
            {
                // Existing notes are kept and the merge note is appended after a blank line.
                serverEetDocument.InternalNote += $"\n\n{mergeNote}";
            }

            // The returned document is always the server instance, possibly with local EET info
            // copied in.
            StringInfoOperationResult<IEetDocument> result = OperationResult.CreateWithStringInfo(serverEetDocument, stringInfo);
            return result;
        }
 
        private static void BackupEntityBeforeMerge(this IEetDocument serverEetDocument, bool isLocalVersionRetained, IEetDocument localEetDocument)
        {
            // When local EET info is retained, the server document's EET data is what gets lost,
            // so that is backed up. Otherwise the whole local document is backed up. The message
            // text differs accordingly.
            IEetDocument documentToBackup = isLocalVersionRetained ? serverEetDocument : localEetDocument;
            string stringInfo = isLocalVersionRetained
                ? "Při odesílání dokladu na EET byla na serveru zjištěna novější verze a došlo ke sloučení změn. EET údaje serverové verze byly zahozeny."
                : "Při odesílání dokladu na EET byla na serveru zjištěna novější verze a došlo ke sloučení změn. Lokální verze dokladu byla zahozena.";
                        
            Mvx.IoCProvider
                .Resolve<EntityBackupService>()
                .BackupEntityOnBackground(documentToBackup, "Sending document to EET", stringInfo);
        }

        /// <summary>
        /// Assigns priority to statuses. Important statuses are lower values. Statuses without priority have higher values.
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static int GetDocumentEetStatusPriority(this IEetDocument document)
        {
            // Ranking from 1 to 7: Success or SuccessWithWarning 1, SimplifiedMode 2, Error 3,
            // InvalidData 4, Waiting 5, DoNotSend 6, and any other status 7. Example: a DoNotEnter
            // status falls through every check and gets 7.
            int priority = 1;

            DocumentEetStatusEnum status = document.EetStatus;

            // Success is our goal, whole conflict solving is only to get this status.
            if (status.In(DocumentEetStatusEnum.Success, DocumentEetStatusEnum.SuccessWithWarning))
            {
                return priority;
            }

            priority++;
            // In this state we can safely get to Success state by running a query.
            if (status.In(DocumentEetStatusEnum.SimplifiedMode))
            {
                return priority;
            }

            priority++;
            // This is EET deadlock, but can be retried. Should not overwrite SimplifiedEntry.
            if (status.In(DocumentEetStatusEnum.Error))
            {
                return priority;
            }

            priority++;
            // This is EET deadlock, but cannot be retried. Local user wants to correct this status by his decision.
            if (status.In(DocumentEetStatusEnum.InvalidData))
            {
                return priority;
            }

            priority++;
            if (status.In(DocumentEetStatusEnum.Waiting))
            {
                return priority;
            }

            priority++;
            if (status.In(DocumentEetStatusEnum.DoNotSend))
            {
                return priority;
            }

            priority++;
            return priority;
        }

        /// <summary>
        /// Builds a human-readable note listing the discarded document's EET values that differ
        /// from the retained one. Dates, codes, sale mode and verification mode are listed only
        /// when the discarded side actually has a value. Status is always compared.
        /// </summary>
        private static string CreateEetDocumentNote(this IEetDocument retainedDocument, IEetDocument discardedDocument)
        {
            DocumentEetStatusValueConverter statusConvertor = new DocumentEetStatusValueConverter();
            LocalDateTimeOffsetValueConverter dateTimeConvertor = new LocalDateTimeOffsetValueConverter();
            
            List<string> listedDifferences = new List<string>();
            if (retainedDocument.EetStatus != discardedDocument.EetStatus)
            {
                listedDifferences.Add($"{SharedStrings.EetDocumentStatus}{": "}{statusConvertor.Convert(discardedDocument.EetStatus, typeof(string), null, CultureInfo.CurrentCulture)}");
            }

            if (discardedDocument.EetSaleDate.HasValue)
            {
                if (retainedDocument.EetSaleDate != discardedDocument.EetSaleDate)
                {
                    listedDifferences.Add($"{SharedStrings.EetDocumentSaleDate}{": "}{dateTimeConvertor.Convert(discardedDocument.EetSaleDate.Value, typeof(string), null, CultureInfo.CurrentCulture)}");
                }
            }

            if (discardedDocument.EetSendingDate.HasValue)
            {
                if (retainedDocument.EetSendingDate != discardedDocument.EetSendingDate)
                {
                    listedDifferences.Add($"{SharedStrings.EetDocumentSendingDate}{": "}{dateTimeConvertor.Convert(discardedDocument.EetSendingDate.Value, typeof(string), null, CultureInfo.CurrentCulture)}");
                }
            }

            if (discardedDocument.EetReceivedDate.HasValue)
            {
                if (retainedDocument.EetReceivedDate != discardedDocument.EetReceivedDate)
                {
                    listedDifferences.Add($"{SharedStrings.EetDocumentReceivedDate}{": "}{dateTimeConvertor.Convert(discardedDocument.EetReceivedDate.Value, typeof(string), null, CultureInfo.CurrentCulture)}");
                }
            }

            if (!discardedDocument.EetFiscalIdentificationCode.IsNullOrWhiteSpace() && retainedDocument.EetFiscalIdentificationCode != discardedDocument.EetFiscalIdentificationCode)
            {
                listedDifferences.Add($"{SharedStrings.EetFiscalIdentificationCode}{": "}{discardedDocument.EetFiscalIdentificationCode}");
            }
            if (!discardedDocument.EetTaxPayerSignatureCode.IsNullOrWhiteSpace() && retainedDocument.EetTaxPayerSignatureCode != discardedDocument.EetTaxPayerSignatureCode)
            {
                listedDifferences.Add($"{SharedStrings.EetDocumentTaxPayerSignatureCode}{": "}{discardedDocument.EetTaxPayerSignatureCode}");
            }
            if (!discardedDocument.EetTaxPayerSecurityCode.IsNullOrWhiteSpace() && retainedDocument.EetTaxPayerSecurityCode != discardedDocument.EetTaxPayerSecurityCode)
            {
                listedDifferences.Add($"{SharedStrings.EetDocumentTaxPayerSecurityCode}{": "}{discardedDocument.EetTaxPayerSecurityCode}");
            }

            // Warnings and the error are listed only when the response details differ as a whole.
            // Equality is by error and by warnings in order (see EetResponseDetails).
            if (!retainedDocument.EetResponseDetails.Equals(discardedDocument.EetResponseDetails))
            {
                if (discardedDocument.EetResponseDetails.Warnings.Any())
                {
                    string warningsAsString = string.Join(" | ", discardedDocument.EetResponseDetails.Warnings.Select(w => string.Format(SharedStrings.EetWarningDescriptionFormat, w.Message, w.Code)));
                    listedDifferences.Add($"{SharedStrings.EetDocumentWarning}{": "}{warningsAsString}");
                }

                if (discardedDocument.EetErrorCode.HasValue)
                {
                    // Codes below 1000 are shown through the error format with the code included.
                    // Codes of 1000 or more show only the message text.
                    string error = discardedDocument.EetErrorCode.Value < 1000 ? string.Format(SharedStrings.EetErrorDescriptionFormat, discardedDocument.EetResponseDetails.Error.Message, discardedDocument.EetErrorCode) : discardedDocument.EetResponseDetails.Error.Message;
                    listedDifferences.Add($"{SharedStrings.EetDocumentError}{": "}{error}");
                }
            }

            if (discardedDocument.EetSaleMode.HasValue)
            {
                if (retainedDocument.EetSaleMode != discardedDocument.EetSaleMode)
                {
                    // Sale mode 1 is written as the simplified mode, and any other value as the
                    // common mode.
                    string value = discardedDocument.EetSaleMode == 1 ? SharedStrings.EetDocumentSimplifiedSaleMode : SharedStrings.EetDocumentCommonSaleMode;
                    listedDifferences.Add($"{SharedStrings.EetDocumentSaleMode}{": "}{value}");
                }
            }

            if (discardedDocument.EetIsVerificationSendingMode.HasValue)
            {
                if (retainedDocument.EetIsVerificationSendingMode != discardedDocument.EetIsVerificationSendingMode)
                {
                    string value = discardedDocument.EetIsVerificationSendingMode.Value ? SharedStrings.Active : SharedStrings.Inactive;
                    listedDifferences.Add($"{SharedStrings.EetVerificationSendingMode}{": "}{value}");
                }
            }

            object now = dateTimeConvertor.Convert(DateTimeOffset.Now, typeof(string), null, CultureInfo.CurrentCulture);
            // If nothing differed, a separate note still records the merge time and states that no
            // data was lost.
            string message = listedDifferences.Any() ?
                string.Format(SharedStrings.EetDocumentMergeNote, now, string.Join("\n", listedDifferences)) :
                string.Format(SharedStrings.EetDocumentMergeNoteNoDataLost, now);

            return message;
        }

        public static bool DocumentHasPaymentTerminalStatusAllowsSendingToEet(this IEetDocument document)
        {
            // Only sale vouchers carry payment terminal state. Every other document type passes.
            if (!(document is DataModels.Documents.SaleVoucher))
            {
                return true;
            }

            SaleVoucherViewModelService saleVoucherViewModelService = Mvx.IoCProvider.Resolve<SaleVoucherViewModelService>();
            return saleVoucherViewModelService.DocumentHasPaymentTerminalStatusAllowsSendingToEet((SaleVoucher) document);
        }

        /// <summary>
        /// Iterator yielding zero or one action. The CanSendToEet check runs when the sequence is
        /// enumerated, not when this method is called.
        /// </summary>
        public static IEnumerable<string> GetEetDocumentMenuActions(this IEetDocument document)
        {
            if (MPohodaEetClient.CanSendToEet(document))
            {
                yield return SharedStrings.ListItemActionSendToEet;
            }
        }

        /// <summary>
        /// When deletion is blocked, the user is shown an explanation and the task completes with
        /// false only after that message call finishes.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> CanDeleteEetDocument(this IEetDocument document)
        {
            bool canDelete = MPohodaEetClient.CanDeleteDocument(document);
            if (canDelete)
            {
                return true;
            }
            
            await Mvx.IoCProvider
                .Resolve<IUserInteractionService>()
                .ShowMessageAsync(SharedStrings.EetDocumentCannotBeDeletedWhenSend);
            
            return false;
        }
    }
}
