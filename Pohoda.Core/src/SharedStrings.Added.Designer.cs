namespace Pohoda.Core {
    /// <summary>
    ///   Keys that callers read and the other designer pieces lack.
    /// </summary>
    public partial class SharedStrings {
        
        public static string CashTransactionNumberOf {
            get {
                return ResourceManager.GetString("CashTransactionNumberOf", resourceCulture);
            }
        }
        
        public static string DocumentEetStatusAutomaticallyChanged {
            get {
                return ResourceManager.GetString("DocumentEetStatusAutomaticallyChanged", resourceCulture);
            }
        }
        
        public static string DocumentItemEetType {
            get {
                return ResourceManager.GetString("DocumentItemEetType", resourceCulture);
            }
        }
        
        public static string EetAgendaTitle {
            get {
                return ResourceManager.GetString("EetAgendaTitle", resourceCulture);
            }
        }
        
        public static string EetAllDocumentsAlreadySent {
            get {
                return ResourceManager.GetString("EetAllDocumentsAlreadySent", resourceCulture);
            }
        }
        
        public static string EetCannotCreateDataSignature {
            get {
                return ResourceManager.GetString("EetCannotCreateDataSignature", resourceCulture);
            }
        }
        
        public static string EetCannotSendDocumentBecauseOfSync {
            get {
                return ResourceManager.GetString("EetCannotSendDocumentBecauseOfSync", resourceCulture);
            }
        }
        
        public static string EetCannotSendDocumentWithSyncError {
            get {
                return ResourceManager.GetString("EetCannotSendDocumentWithSyncError", resourceCulture);
            }
        }
        
        public static string EetCannotSendDocumentsBecauseOfSync {
            get {
                return ResourceManager.GetString("EetCannotSendDocumentsBecauseOfSync", resourceCulture);
            }
        }
        
        public static string EetCannotSendDocumentsCheckSettings {
            get {
                return ResourceManager.GetString("EetCannotSendDocumentsCheckSettings", resourceCulture);
            }
        }
        
        public static string EetCertificateInvalidChooseInSettings {
            get {
                return ResourceManager.GetString("EetCertificateInvalidChooseInSettings", resourceCulture);
            }
        }
        
        public static string EetCertificateIsExpired {
            get {
                return ResourceManager.GetString("EetCertificateIsExpired", resourceCulture);
            }
        }
        
        public static string EetCertificateIsNotValid {
            get {
                return ResourceManager.GetString("EetCertificateIsNotValid", resourceCulture);
            }
        }
        
        public static string EetCertificateNotSelectedChooseInSettings {
            get {
                return ResourceManager.GetString("EetCertificateNotSelectedChooseInSettings", resourceCulture);
            }
        }
        
        public static string EetCertificateUsedIsNotConfirmedSelectCorrectCertificateInSettingsAgendaOnEetTab {
            get {
                return ResourceManager.GetString("EetCertificateUsedIsNotConfirmedSelectCorrectCertificateInSettingsAgendaOnEetTab", resourceCulture);
            }
        }
        
        public static string EetCertificateWillSoonExpire {
            get {
                return ResourceManager.GetString("EetCertificateWillSoonExpire", resourceCulture);
            }
        }
        
        public static string EetConfirmCertificateChanged {
            get {
                return ResourceManager.GetString("EetConfirmCertificateChanged", resourceCulture);
            }
        }
        
        public static string EetConfirmSending {
            get {
                return ResourceManager.GetString("EetConfirmSending", resourceCulture);
            }
        }
        
        public static string EetDocumentCannotBeDeletedWhenSend {
            get {
                return ResourceManager.GetString("EetDocumentCannotBeDeletedWhenSend", resourceCulture);
            }
        }
        
        public static string EetDocumentCommonSaleMode {
            get {
                return ResourceManager.GetString("EetDocumentCommonSaleMode", resourceCulture);
            }
        }
        
        public static string EetDocumentDoNotSend {
            get {
                return ResourceManager.GetString("EetDocumentDoNotSend", resourceCulture);
            }
        }
        
        public static string EetDocumentError {
            get {
                return ResourceManager.GetString("EetDocumentError", resourceCulture);
            }
        }
        
        public static string EetDocumentMergeNote {
            get {
                return ResourceManager.GetString("EetDocumentMergeNote", resourceCulture);
            }
        }
        
        public static string EetDocumentMergeNoteNoDataLost {
            get {
                return ResourceManager.GetString("EetDocumentMergeNoteNoDataLost", resourceCulture);
            }
        }
        
        public static string EetDocumentReceivedDate {
            get {
                return ResourceManager.GetString("EetDocumentReceivedDate", resourceCulture);
            }
        }
        
        public static string EetDocumentRequestXmlValidationError {
            get {
                return ResourceManager.GetString("EetDocumentRequestXmlValidationError", resourceCulture);
            }
        }
        
        public static string EetDocumentSaleDate {
            get {
                return ResourceManager.GetString("EetDocumentSaleDate", resourceCulture);
            }
        }
        
        public static string EetDocumentSaleMode {
            get {
                return ResourceManager.GetString("EetDocumentSaleMode", resourceCulture);
            }
        }
        
        public static string EetDocumentSend {
            get {
                return ResourceManager.GetString("EetDocumentSend", resourceCulture);
            }
        }
        
        public static string EetDocumentSendingDate {
            get {
                return ResourceManager.GetString("EetDocumentSendingDate", resourceCulture);
            }
        }
        
        public static string EetDocumentSendingTimeout {
            get {
                return ResourceManager.GetString("EetDocumentSendingTimeout", resourceCulture);
            }
        }
        
        public static string EetDocumentSettingsIncompleteMissingCertificate {
            get {
                return ResourceManager.GetString("EetDocumentSettingsIncompleteMissingCertificate", resourceCulture);
            }
        }
        
        public static string EetDocumentSettingsIncompleteMissingTaxId {
            get {
                return ResourceManager.GetString("EetDocumentSettingsIncompleteMissingTaxId", resourceCulture);
            }
        }
        
        public static string EetDocumentSettingsInvalidCertificate {
            get {
                return ResourceManager.GetString("EetDocumentSettingsInvalidCertificate", resourceCulture);
            }
        }
        
        public static string EetDocumentSimplifiedSaleMode {
            get {
                return ResourceManager.GetString("EetDocumentSimplifiedSaleMode", resourceCulture);
            }
        }
        
        public static string EetDocumentStatus {
            get {
                return ResourceManager.GetString("EetDocumentStatus", resourceCulture);
            }
        }
        
        public static string EetDocumentStatusDoNotEnter {
            get {
                return ResourceManager.GetString("EetDocumentStatusDoNotEnter", resourceCulture);
            }
        }
        
        public static string EetDocumentStatusDoNotSend {
            get {
                return ResourceManager.GetString("EetDocumentStatusDoNotSend", resourceCulture);
            }
        }
        
        public static string EetDocumentStatusError {
            get {
                return ResourceManager.GetString("EetDocumentStatusError", resourceCulture);
            }
        }
        
        public static string EetDocumentStatusInvalidDataShort {
            get {
                return ResourceManager.GetString("EetDocumentStatusInvalidDataShort", resourceCulture);
            }
        }
        
        public static string EetDocumentStatusSimplifiedModeShort {
            get {
                return ResourceManager.GetString("EetDocumentStatusSimplifiedModeShort", resourceCulture);
            }
        }
        
        public static string EetDocumentStatusSuccess {
            get {
                return ResourceManager.GetString("EetDocumentStatusSuccess", resourceCulture);
            }
        }
        
        public static string EetDocumentStatusSuccessWithWarning {
            get {
                return ResourceManager.GetString("EetDocumentStatusSuccessWithWarning", resourceCulture);
            }
        }
        
        public static string EetDocumentStatusWaiting {
            get {
                return ResourceManager.GetString("EetDocumentStatusWaiting", resourceCulture);
            }
        }
        
        public static string EetDocumentTabTitle {
            get {
                return ResourceManager.GetString("EetDocumentTabTitle", resourceCulture);
            }
        }
        
        public static string EetDocumentTaxPayerSecurityCode {
            get {
                return ResourceManager.GetString("EetDocumentTaxPayerSecurityCode", resourceCulture);
            }
        }
        
        public static string EetDocumentTaxPayerSignatureCode {
            get {
                return ResourceManager.GetString("EetDocumentTaxPayerSignatureCode", resourceCulture);
            }
        }
        
        public static string EetDocumentUnspecifiedError {
            get {
                return ResourceManager.GetString("EetDocumentUnspecifiedError", resourceCulture);
            }
        }
        
        public static string EetDocumentWarning {
            get {
                return ResourceManager.GetString("EetDocumentWarning", resourceCulture);
            }
        }
        
        public static string EetErrorDescriptionFormat {
            get {
                return ResourceManager.GetString("EetErrorDescriptionFormat", resourceCulture);
            }
        }
        
        public static string EetFiscalIdentificationCode {
            get {
                return ResourceManager.GetString("EetFiscalIdentificationCode", resourceCulture);
            }
        }
        
        public static string EetFiscalIdentificationCodeGeneratedAfterDocumentSentWhenCreatedInSimplifiedMode {
            get {
                return ResourceManager.GetString("EetFiscalIdentificationCodeGeneratedAfterDocumentSentWhenCreatedInSimplifiedMode", resourceCulture);
            }
        }
        
        public static string EetFiscalIdentificationCodeNotGeneratedWhenDocumentCreatedInTestingMode {
            get {
                return ResourceManager.GetString("EetFiscalIdentificationCodeNotGeneratedWhenDocumentCreatedInTestingMode", resourceCulture);
            }
        }
        
        public static string EetFiscalIdentificationCodeNotGeneratedWhenDocumentSentInTestingMode {
            get {
                return ResourceManager.GetString("EetFiscalIdentificationCodeNotGeneratedWhenDocumentSentInTestingMode", resourceCulture);
            }
        }
        
        public static string EetNoCertificateChosen {
            get {
                return ResourceManager.GetString("EetNoCertificateChosen", resourceCulture);
            }
        }
        
        public static string EetNoInternetConnection {
            get {
                return ResourceManager.GetString("EetNoInternetConnection", resourceCulture);
            }
        }
        
        public static string EetRegisterSalesDisabled {
            get {
                return ResourceManager.GetString("EetRegisterSalesDisabled", resourceCulture);
            }
        }
        
        public static string EetRegisterSalesEnabled {
            get {
                return ResourceManager.GetString("EetRegisterSalesEnabled", resourceCulture);
            }
        }
        
        public static string EetSendAllDocumentsToEetCompletedSummary {
            get {
                return ResourceManager.GetString("EetSendAllDocumentsToEetCompletedSummary", resourceCulture);
            }
        }
        
        public static string EetSendingInProgress {
            get {
                return ResourceManager.GetString("EetSendingInProgress", resourceCulture);
            }
        }
        
        public static string EetSettingsIncomplete {
            get {
                return ResourceManager.GetString("EetSettingsIncomplete", resourceCulture);
            }
        }
        
        public static string EetSignatureTest {
            get {
                return ResourceManager.GetString("EetSignatureTest", resourceCulture);
            }
        }
        
        public static string EetSignatureTestCannotBeStarted {
            get {
                return ResourceManager.GetString("EetSignatureTestCannotBeStarted", resourceCulture);
            }
        }
        
        public static string EetSignatureTestError {
            get {
                return ResourceManager.GetString("EetSignatureTestError", resourceCulture);
            }
        }
        
        public static string EetSignatureTestProgressText {
            get {
                return ResourceManager.GetString("EetSignatureTestProgressText", resourceCulture);
            }
        }
        
        public static string EetSignatureTestResultDescription {
            get {
                return ResourceManager.GetString("EetSignatureTestResultDescription", resourceCulture);
            }
        }
        
        public static string EetSignatureTestResultEmailSubject {
            get {
                return ResourceManager.GetString("EetSignatureTestResultEmailSubject", resourceCulture);
            }
        }
        
        public static string EetSignatureTestResultEmailText {
            get {
                return ResourceManager.GetString("EetSignatureTestResultEmailText", resourceCulture);
            }
        }
        
        public static string EetSimplifiedSaleModeActivated {
            get {
                return ResourceManager.GetString("EetSimplifiedSaleModeActivated", resourceCulture);
            }
        }
        
        public static string EetSimplifiedSaleModeDeactivated {
            get {
                return ResourceManager.GetString("EetSimplifiedSaleModeDeactivated", resourceCulture);
            }
        }
        
        public static string EetVerificationSendingMode {
            get {
                return ResourceManager.GetString("EetVerificationSendingMode", resourceCulture);
            }
        }
        
        public static string EetVerificationSendingModeActivated {
            get {
                return ResourceManager.GetString("EetVerificationSendingModeActivated", resourceCulture);
            }
        }
        
        public static string EetVerificationSendingModeDectivated {
            get {
                return ResourceManager.GetString("EetVerificationSendingModeDectivated", resourceCulture);
            }
        }
        
        public static string EetWarningDescriptionFormat {
            get {
                return ResourceManager.GetString("EetWarningDescriptionFormat", resourceCulture);
            }
        }
        
        public static string EetWillExpireFaqUrl {
            get {
                return ResourceManager.GetString("EetWillExpireFaqUrl", resourceCulture);
            }
        }
        
        public static string FilterEetDocumentEetStatus {
            get {
                return ResourceManager.GetString("FilterEetDocumentEetStatus", resourceCulture);
            }
        }
        
        public static string FormsOfPaymentUsedDoNotEnterEet {
            get {
                return ResourceManager.GetString("FormsOfPaymentUsedDoNotEnterEet", resourceCulture);
            }
        }
        
        public static string InvoicePD {
            get {
                return ResourceManager.GetString("InvoicePD", resourceCulture);
            }
        }
        
        public static string LiquidationCreatedDocumentWillBeSentToEetWhenSaved {
            get {
                return ResourceManager.GetString("LiquidationCreatedDocumentWillBeSentToEetWhenSaved", resourceCulture);
            }
        }
        
        public static string ListItemActionSendToEet {
            get {
                return ResourceManager.GetString("ListItemActionSendToEet", resourceCulture);
            }
        }
        
        public static string ReleaseFromWarehouse {
            get {
                return ResourceManager.GetString("ReleaseFromWarehouse", resourceCulture);
            }
        }
        
        public static string SalesCannotBeSentToEetBecauseTheyAreWaitingToBeSentToaPaymentTerminal {
            get {
                return ResourceManager.GetString("SalesCannotBeSentToEetBecauseTheyAreWaitingToBeSentToaPaymentTerminal", resourceCulture);
            }
        }
        
        public static string SendAllDocumentsToEet {
            get {
                return ResourceManager.GetString("SendAllDocumentsToEet", resourceCulture);
            }
        }
        
        public static string SendAllDocumentsToEetProgressMessage {
            get {
                return ResourceManager.GetString("SendAllDocumentsToEetProgressMessage", resourceCulture);
            }
        }
        
        public static string SettingsEET {
            get {
                return ResourceManager.GetString("SettingsEET", resourceCulture);
            }
        }
        
        public static string SyncNewerVersionExistsOnServerLocalChangesDiscardedEetInfoBackedUp {
            get {
                return ResourceManager.GetString("SyncNewerVersionExistsOnServerLocalChangesDiscardedEetInfoBackedUp", resourceCulture);
            }
        }
        
        public static string SyncNewerVersionExistsOnServerLocalChangesDiscardedEetInfoBackedUpCheckAndRetrySend {
            get {
                return ResourceManager.GetString("SyncNewerVersionExistsOnServerLocalChangesDiscardedEetInfoBackedUpCheckAndRetrySend", resourceCulture);
            }
        }
        
        public static string SyncNewerVersionExistsOnServerLocalChangesDiscardedExceptEetInfo {
            get {
                return ResourceManager.GetString("SyncNewerVersionExistsOnServerLocalChangesDiscardedExceptEetInfo", resourceCulture);
            }
        }
        
        public static string ValidationInvalidEetBusinessPremisesId {
            get {
                return ResourceManager.GetString("ValidationInvalidEetBusinessPremisesId", resourceCulture);
            }
        }
        
        public static string ValidationInvalidEetCashRegisterId {
            get {
                return ResourceManager.GetString("ValidationInvalidEetCashRegisterId", resourceCulture);
            }
        }
    }
}
