#pragma warning disable 1591

namespace Pohoda.Core {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class SharedStrings {
        
        public static string ErrorNoNameOrCompanyName {
            get {
                return ResourceManager.GetString("ErrorNoNameOrCompanyName", resourceCulture);
            }
        }
        
        public static string ErrorNoPassword {
            get {
                return ResourceManager.GetString("ErrorNoPassword", resourceCulture);
            }
        }
        
        public static string ErrorOccurredWhileSendingToTerminal {
            get {
                return ResourceManager.GetString("ErrorOccurredWhileSendingToTerminal", resourceCulture);
            }
        }
        
        public static string ErrorOccurredWhileSendingToTerminalAndSavingDocument {
            get {
                return ResourceManager.GetString("ErrorOccurredWhileSendingToTerminalAndSavingDocument", resourceCulture);
            }
        }
        
        public static string ErrorService {
            get {
                return ResourceManager.GetString("ErrorService", resourceCulture);
            }
        }
        
        public static string ErrorUriNotWellFormed {
            get {
                return ResourceManager.GetString("ErrorUriNotWellFormed", resourceCulture);
            }
        }
        
        public static string ErrorVerificationCodeIncorrectLength {
            get {
                return ResourceManager.GetString("ErrorVerificationCodeIncorrectLength", resourceCulture);
            }
        }
        
        public static string ErrorWhenDownloadingInfoAboutCompany {
            get {
                return ResourceManager.GetString("ErrorWhenDownloadingInfoAboutCompany", resourceCulture);
            }
        }
        
        public static string ErrorWhenDownloadingInfoAboutUser {
            get {
                return ResourceManager.GetString("ErrorWhenDownloadingInfoAboutUser", resourceCulture);
            }
        }
        
        public static string ErrorWithRedirectToLoginPage {
            get {
                return ResourceManager.GetString("ErrorWithRedirectToLoginPage", resourceCulture);
            }
        }
        
        public static string ErrorWrongPasswordLength {
            get {
                return ResourceManager.GetString("ErrorWrongPasswordLength", resourceCulture);
            }
        }
        
        public static string ExceptionDetail {
            get {
                return ResourceManager.GetString("ExceptionDetail", resourceCulture);
            }
        }
        
        public static string ExchangeRateDailyDownloadInformation {
            get {
                return ResourceManager.GetString("ExchangeRateDailyDownloadInformation", resourceCulture);
            }
        }
        
        public static string ExchangeRateDocumentTemplateInformation {
            get {
                return ResourceManager.GetString("ExchangeRateDocumentTemplateInformation", resourceCulture);
            }
        }
        
        public static string ExchangeRateLoadDialogTitle {
            get {
                return ResourceManager.GetString("ExchangeRateLoadDialogTitle", resourceCulture);
            }
        }
        
        public static string ExchangeRateSetDownloadFailed {
            get {
                return ResourceManager.GetString("ExchangeRateSetDownloadFailed", resourceCulture);
            }
        }
        
        public static string ExchangeRateSetDownloadFailedNoConnection {
            get {
                return ResourceManager.GetString("ExchangeRateSetDownloadFailedNoConnection", resourceCulture);
            }
        }
        
        public static string ExchangeRateSetDownloading {
            get {
                return ResourceManager.GetString("ExchangeRateSetDownloading", resourceCulture);
            }
        }
        
        public static string ExchangeRateSetLoaded {
            get {
                return ResourceManager.GetString("ExchangeRateSetLoaded", resourceCulture);
            }
        }
        
        public static string ExchangeRateSetNotLoaded {
            get {
                return ResourceManager.GetString("ExchangeRateSetNotLoaded", resourceCulture);
            }
        }
        
        public static string ExchangeRateType {
            get {
                return ResourceManager.GetString("ExchangeRateType", resourceCulture);
            }
        }
        
        public static string ExecuteCompleteSync {
            get {
                return ResourceManager.GetString("ExecuteCompleteSync", resourceCulture);
            }
        }
        
        public static string Exempt {
            get {
                return ResourceManager.GetString("Exempt", resourceCulture);
            }
        }
        
        public static string ExistingNumericalSeriesToTransferInfo {
            get {
                return ResourceManager.GetString("ExistingNumericalSeriesToTransferInfo", resourceCulture);
            }
        }
        
        public static string ExpenseCashTransaction {
            get {
                return ResourceManager.GetString("ExpenseCashTransaction", resourceCulture);
            }
        }
        
        public static string ExpenseCashTransactionNumberOf {
            get {
                return ResourceManager.GetString("ExpenseCashTransactionNumberOf", resourceCulture);
            }
        }
        
        public static string ExpenseCashTransactionReversedName {
            get {
                return ResourceManager.GetString("ExpenseCashTransactionReversedName", resourceCulture);
            }
        }
        
        public static string ExpenseCashTransactionTitle {
            get {
                return ResourceManager.GetString("ExpenseCashTransactionTitle", resourceCulture);
            }
        }
        
        public static string Expiration {
            get {
                return ResourceManager.GetString("Expiration", resourceCulture);
            }
        }
        
        public static string ExpirationShort {
            get {
                return ResourceManager.GetString("ExpirationShort", resourceCulture);
            }
        }
        
        public static string ExportOpen {
            get {
                return ResourceManager.GetString("ExportOpen", resourceCulture);
            }
        }
        
        public static string FailedProcessSummaryOfDocuments {
            get {
                return ResourceManager.GetString("FailedProcessSummaryOfDocuments", resourceCulture);
            }
        }
        
        public static string FailedToCreatePdfDocument {
            get {
                return ResourceManager.GetString("FailedToCreatePdfDocument", resourceCulture);
            }
        }
        
        public static string FailedToGoToStore {
            get {
                return ResourceManager.GetString("FailedToGoToStore", resourceCulture);
            }
        }
        
        public static string FailedToLogInToCompany {
            get {
                return ResourceManager.GetString("FailedToLogInToCompany", resourceCulture);
            }
        }
        
        public static string FailedToSendDocument {
            get {
                return ResourceManager.GetString("FailedToSendDocument", resourceCulture);
            }
        }
        
        public static string FailedToSendMessageToServiceBox {
            get {
                return ResourceManager.GetString("FailedToSendMessageToServiceBox", resourceCulture);
            }
        }
        
        public static string FailedToVerifySaleVoucherStatusOnServer {
            get {
                return ResourceManager.GetString("FailedToVerifySaleVoucherStatusOnServer", resourceCulture);
            }
        }
        
        public static string Faq {
            get {
                return ResourceManager.GetString("Faq", resourceCulture);
            }
        }
        
        public static string FaqUrl {
            get {
                return ResourceManager.GetString("FaqUrl", resourceCulture);
            }
        }
        
        public static string February {
            get {
                return ResourceManager.GetString("February", resourceCulture);
            }
        }
        
        public static string FieldLengthValidation {
            get {
                return ResourceManager.GetString("FieldLengthValidation", resourceCulture);
            }
        }
        
        public static string FieldNumberValidation {
            get {
                return ResourceManager.GetString("FieldNumberValidation", resourceCulture);
            }
        }
        
        public static string FieldRangeValidation {
            get {
                return ResourceManager.GetString("FieldRangeValidation", resourceCulture);
            }
        }
        
        public static string FieldRequiredValidation {
            get {
                return ResourceManager.GetString("FieldRequiredValidation", resourceCulture);
            }
        }
        
        public static string FileDisplayingFailed {
            get {
                return ResourceManager.GetString("FileDisplayingFailed", resourceCulture);
            }
        }
        
        public static string FileExportAppNotAvailable {
            get {
                return ResourceManager.GetString("FileExportAppNotAvailable", resourceCulture);
            }
        }
        
        public static string FileViewerAppNotAvailable {
            get {
                return ResourceManager.GetString("FileViewerAppNotAvailable", resourceCulture);
            }
        }
        
        public static string FillMissing {
            get {
                return ResourceManager.GetString("FillMissing", resourceCulture);
            }
        }
        
        public static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }
        
        public static string FilterAdvanceInvoiceIsCreatedTaxDocuments {
            get {
                return ResourceManager.GetString("FilterAdvanceInvoiceIsCreatedTaxDocuments", resourceCulture);
            }
        }
        
        public static string FilterAdvanceInvoiceNotCreatedAfter15DaysTaxDocuments {
            get {
                return ResourceManager.GetString("FilterAdvanceInvoiceNotCreatedAfter15DaysTaxDocuments", resourceCulture);
            }
        }
        
        public static string FilterAdvanceInvoiceNotCreatedBefore15DaysTaxDocuments {
            get {
                return ResourceManager.GetString("FilterAdvanceInvoiceNotCreatedBefore15DaysTaxDocuments", resourceCulture);
            }
        }
        
        public static string FilterDocumentState {
            get {
                return ResourceManager.GetString("FilterDocumentState", resourceCulture);
            }
        }
        
        public static string FilterDocumentType {
            get {
                return ResourceManager.GetString("FilterDocumentType", resourceCulture);
            }
        }
        
        public static string FilterInvoiceType {
            get {
                return ResourceManager.GetString("FilterInvoiceType", resourceCulture);
            }
        }
        
        public static string FilterLiquidationType {
            get {
                return ResourceManager.GetString("FilterLiquidationType", resourceCulture);
            }
        }
        
        public static string FilterRefund {
            get {
                return ResourceManager.GetString("FilterRefund", resourceCulture);
            }
        }
        
        public static string FinancialAdministrationServer {
            get {
                return ResourceManager.GetString("FinancialAdministrationServer", resourceCulture);
            }
        }
        
        public static string FixedExchangeRate {
            get {
                return ResourceManager.GetString("FixedExchangeRate", resourceCulture);
            }
        }
        
        public static string FooterCreatedInLabel {
            get {
                return ResourceManager.GetString("FooterCreatedInLabel", resourceCulture);
            }
        }
        
        public static string ForAdvanceInvoiceTaxDocumentYouNeedInternetConnection {
            get {
                return ResourceManager.GetString("ForAdvanceInvoiceTaxDocumentYouNeedInternetConnection", resourceCulture);
            }
        }
        
        public static string ForDeleteReceivedOrderLinkedToIssuedOfferYouNeedInternetConnection {
            get {
                return ResourceManager.GetString("ForDeleteReceivedOrderLinkedToIssuedOfferYouNeedInternetConnection", resourceCulture);
            }
        }
        
        public static string ForInvoiceCorrectiveTaxDocumentYouNeedInternetConnection {
            get {
                return ResourceManager.GetString("ForInvoiceCorrectiveTaxDocumentYouNeedInternetConnection", resourceCulture);
            }
        }
        
        public static string ForIssuedOffersTransferYouNeedInternetConnection {
            get {
                return ResourceManager.GetString("ForIssuedOffersTransferYouNeedInternetConnection", resourceCulture);
            }
        }
        
        public static string ForIssuedOfferTransferYouNeedInternetConnection {
            get {
                return ResourceManager.GetString("ForIssuedOfferTransferYouNeedInternetConnection", resourceCulture);
            }
        }
        
        public static string ForIssueSlipsTransferYouNeedInternetConnection {
            get {
                return ResourceManager.GetString("ForIssueSlipsTransferYouNeedInternetConnection", resourceCulture);
            }
        }
        
        public static string ForOrdersTransferYouNeedInternetConnection {
            get {
                return ResourceManager.GetString("ForOrdersTransferYouNeedInternetConnection", resourceCulture);
            }
        }
        
        public static string ForSaleVoucherRedundYouNeedInternetConnection {
            get {
                return ResourceManager.GetString("ForSaleVoucherRedundYouNeedInternetConnection", resourceCulture);
            }
        }
        
        public static string ForSaleVoucherRefundYouNeedSynchronization {
            get {
                return ResourceManager.GetString("ForSaleVoucherRefundYouNeedSynchronization", resourceCulture);
            }
        }
        
        public static string From {
            get {
                return ResourceManager.GetString("From", resourceCulture);
            }
        }
        
        public static string From180To360Days {
            get {
                return ResourceManager.GetString("From180To360Days", resourceCulture);
            }
        }
        
        public static string From30To90DaysAgo {
            get {
                return ResourceManager.GetString("From30To90DaysAgo", resourceCulture);
            }
        }
        
        public static string From90To180Days {
            get {
                return ResourceManager.GetString("From90To180Days", resourceCulture);
            }
        }
        
        public static string GetTerminalStatusProgressMessage {
            get {
                return ResourceManager.GetString("GetTerminalStatusProgressMessage", resourceCulture);
            }
        }
        
        public static string GoBack {
            get {
                return ResourceManager.GetString("GoBack", resourceCulture);
            }
        }
        
        public static string Groups {
            get {
                return ResourceManager.GetString("Groups", resourceCulture);
            }
        }
        
        public static string GuidNotNullOrEmptyValidation {
            get {
                return ResourceManager.GetString("GuidNotNullOrEmptyValidation", resourceCulture);
            }
        }
        
        public static string HardwareCameraScannerSettings {
            get {
                return ResourceManager.GetString("HardwareCameraScannerSettings", resourceCulture);
            }
        }
        
        public static string HardwareCameraTitle {
            get {
                return ResourceManager.GetString("HardwareCameraTitle", resourceCulture);
            }
        }
        
        public static string HardwareContinuousScanningInterval {
            get {
                return ResourceManager.GetString("HardwareContinuousScanningInterval", resourceCulture);
            }
        }
        
        public static string HardwareTitle {
            get {
                return ResourceManager.GetString("HardwareTitle", resourceCulture);
            }
        }
        
        public static string HardwareUseAutomaticTorchOff {
            get {
                return ResourceManager.GetString("HardwareUseAutomaticTorchOff", resourceCulture);
            }
        }
        
        public static string HardwareUseAutomaticTorchOn {
            get {
                return ResourceManager.GetString("HardwareUseAutomaticTorchOn", resourceCulture);
            }
        }
        
        public static string HardwareUseCamera {
            get {
                return ResourceManager.GetString("HardwareUseCamera", resourceCulture);
            }
        }
        
        public static string HardwareUseCameraScannerOff {
            get {
                return ResourceManager.GetString("HardwareUseCameraScannerOff", resourceCulture);
            }
        }
        
        public static string HardwareUseCameraScannerOn {
            get {
                return ResourceManager.GetString("HardwareUseCameraScannerOn", resourceCulture);
            }
        }
        
        public static string HardwareUseCameraSoundOff {
            get {
                return ResourceManager.GetString("HardwareUseCameraSoundOff", resourceCulture);
            }
        }
        
        public static string HardwareUseCameraSoundOn {
            get {
                return ResourceManager.GetString("HardwareUseCameraSoundOn", resourceCulture);
            }
        }
        
        public static string HardwareUseContinuousScanning {
            get {
                return ResourceManager.GetString("HardwareUseContinuousScanning", resourceCulture);
            }
        }
        
        public static string HardwareUseContinuousScanningOff {
            get {
                return ResourceManager.GetString("HardwareUseContinuousScanningOff", resourceCulture);
            }
        }
        
        public static string HardwareUseContinuousScanningOn {
            get {
                return ResourceManager.GetString("HardwareUseContinuousScanningOn", resourceCulture);
            }
        }
        
        public static string HardwareUseSound {
            get {
                return ResourceManager.GetString("HardwareUseSound", resourceCulture);
            }
        }
        
        public static string HardwareUseTorch {
            get {
                return ResourceManager.GetString("HardwareUseTorch", resourceCulture);
            }
        }
        
        public static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }
        
        public static string HelpUrl {
            get {
                return ResourceManager.GetString("HelpUrl", resourceCulture);
            }
        }
        
        public static string HomeCurrencyShortcut {
            get {
                return ResourceManager.GetString("HomeCurrencyShortcut", resourceCulture);
            }
        }
        
        public static string ICDPH {
            get {
                return ResourceManager.GetString("ICDPH", resourceCulture);
            }
        }
        
        public static string Inactive {
            get {
                return ResourceManager.GetString("Inactive", resourceCulture);
            }
        }
        
        public static string IncludeQuantityFromIssueSlip {
            get {
                return ResourceManager.GetString("IncludeQuantityFromIssueSlip", resourceCulture);
            }
        }
        
        public static string IncludeQuantityFromReceivedOrder {
            get {
                return ResourceManager.GetString("IncludeQuantityFromReceivedOrder", resourceCulture);
            }
        }
        
        public static string IncorrectlyEnteredPhoneNumber {
            get {
                return ResourceManager.GetString("IncorrectlyEnteredPhoneNumber", resourceCulture);
            }
        }
        
        public static string IncorrectPaymentTerminalSettingsInHardwareAgenda {
            get {
                return ResourceManager.GetString("IncorrectPaymentTerminalSettingsInHardwareAgenda", resourceCulture);
            }
        }
        
        public static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        public static string InformationAboutSubjectAreCurrent {
            get {
                return ResourceManager.GetString("InformationAboutSubjectAreCurrent", resourceCulture);
            }
        }
        
        public static string Install {
            get {
                return ResourceManager.GetString("Install", resourceCulture);
            }
        }
        
        public static string InsufficientRightsToAccessEntity {
            get {
                return ResourceManager.GetString("InsufficientRightsToAccessEntity", resourceCulture);
            }
        }
        
        public static string InsufficientRightsToCreateEntity {
            get {
                return ResourceManager.GetString("InsufficientRightsToCreateEntity", resourceCulture);
            }
        }
        
        public static string InsufficientRightsToDeleteEntity {
            get {
                return ResourceManager.GetString("InsufficientRightsToDeleteEntity", resourceCulture);
            }
        }
        
        public static string InsufficientRightsToExecuteAddStandalonePayment {
            get {
                return ResourceManager.GetString("InsufficientRightsToExecuteAddStandalonePayment", resourceCulture);
            }
        }
        
        public static string InsufficientRightsToExecutePrint {
            get {
                return ResourceManager.GetString("InsufficientRightsToExecutePrint", resourceCulture);
            }
        }
        
        public static string IntegratedTerminal {
            get {
                return ResourceManager.GetString("IntegratedTerminal", resourceCulture);
            }
        }
        
        public static string IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount {
            get {
                return ResourceManager.GetString("IntendedSubsequentDrawingOrSettlementPaymentsTotalAmount", resourceCulture);
            }
        }
        
        public static string InternalNote {
            get {
                return ResourceManager.GetString("InternalNote", resourceCulture);
            }
        }
        
        public static string InternetConnectionIsRequiredToAddInformationFromAresSystem {
            get {
                return ResourceManager.GetString("InternetConnectionIsRequiredToAddInformationFromAresSystem", resourceCulture);
            }
        }
        
        public static string InternetConnectionRequiredToEditDocument {
            get {
                return ResourceManager.GetString("InternetConnectionRequiredToEditDocument", resourceCulture);
            }
        }
        
        public static string InternetConnectionRequiredToSaveDocument {
            get {
                return ResourceManager.GetString("InternetConnectionRequiredToSaveDocument", resourceCulture);
            }
        }
        
        public static string InternetConnectionRequiredToSaveDocumentWithOnlineNumericalSeries {
            get {
                return ResourceManager.GetString("InternetConnectionRequiredToSaveDocumentWithOnlineNumericalSeries", resourceCulture);
            }
        }
        
        public static string InternetConnectionRequiredWhenSavingAdvanceInvoiceTaxDocumentWithChangedItems {
            get {
                return ResourceManager.GetString("InternetConnectionRequiredWhenSavingAdvanceInvoiceTaxDocumentWithChangedItems", resourceCulture);
            }
        }
        
        public static string InternetConnectionRequiredWhenSavingInvoiceWithReceivedOrderWithChangedItems {
            get {
                return ResourceManager.GetString("InternetConnectionRequiredWhenSavingInvoiceWithReceivedOrderWithChangedItems", resourceCulture);
            }
        }
        
        public static string InternetConnectionRequiredWhenSavingReceivedOrderWithChangedItems {
            get {
                return ResourceManager.GetString("InternetConnectionRequiredWhenSavingReceivedOrderWithChangedItems", resourceCulture);
            }
        }
        
        public static string Interval {
            get {
                return ResourceManager.GetString("Interval", resourceCulture);
            }
        }
        
        public static string InvoiceAdvanceInvoiceTaxDocument {
            get {
                return ResourceManager.GetString("InvoiceAdvanceInvoiceTaxDocument", resourceCulture);
            }
        }
        
        public static string InvoiceAdvanceInvoiceTaxDocumentList {
            get {
                return ResourceManager.GetString("InvoiceAdvanceInvoiceTaxDocumentList", resourceCulture);
            }
        }
        
        public static string InvoiceCorrectiveTaxDocumentProcessingIsInProgress {
            get {
                return ResourceManager.GetString("InvoiceCorrectiveTaxDocumentProcessingIsInProgress", resourceCulture);
            }
        }
        
        public static string InvoiceCorrectiveTaxDocumentTitle {
            get {
                return ResourceManager.GetString("InvoiceCorrectiveTaxDocumentTitle", resourceCulture);
            }
        }
        
        public static string InvoiceFV {
            get {
                return ResourceManager.GetString("InvoiceFV", resourceCulture);
            }
        }
        
        public static string InvoiceFVList {
            get {
                return ResourceManager.GetString("InvoiceFVList", resourceCulture);
            }
        }
        
        public static string InvoiceIsDocName {
            get {
                return ResourceManager.GetString("InvoiceIsDocName", resourceCulture);
            }
        }
        
        public static string InvoiceItemShowInvoice {
            get {
                return ResourceManager.GetString("InvoiceItemShowInvoice", resourceCulture);
            }
        }
        
        public static string InvoiceItemShowItem {
            get {
                return ResourceManager.GetString("InvoiceItemShowItem", resourceCulture);
            }
        }
        
        public static string InvoiceItemShowTitle {
            get {
                return ResourceManager.GetString("InvoiceItemShowTitle", resourceCulture);
            }
        }
        
        public static string InvoiceLiquidation {
            get {
                return ResourceManager.GetString("InvoiceLiquidation", resourceCulture);
            }
        }
        
        public static string InvoiceNumberOf {
            get {
                return ResourceManager.GetString("InvoiceNumberOf", resourceCulture);
            }
        }
        
        public static string InvoicePDList {
            get {
                return ResourceManager.GetString("InvoicePDList", resourceCulture);
            }
        }
        
        public static string InvoicePRList {
            get {
                return ResourceManager.GetString("InvoicePRList", resourceCulture);
            }
        }
        
        public static string InvoiceTextDelete {
            get {
                return ResourceManager.GetString("InvoiceTextDelete", resourceCulture);
            }
        }
        
        public static string InvoiceTitle {
            get {
                return ResourceManager.GetString("InvoiceTitle", resourceCulture);
            }
        }
        
        public static string InvoiceToAdvanceInvoice {
            get {
                return ResourceManager.GetString("InvoiceToAdvanceInvoice", resourceCulture);
            }
        }
        
        public static string InvoiceToItemDetail {
            get {
                return ResourceManager.GetString("InvoiceToItemDetail", resourceCulture);
            }
        }
        
        public static string InvoiceToReceivedOrder {
            get {
                return ResourceManager.GetString("InvoiceToReceivedOrder", resourceCulture);
            }
        }
        
        public static string InvoiceType {
            get {
                return ResourceManager.GetString("InvoiceType", resourceCulture);
            }
        }
        
        public static string InvoiceWithDeductionOfDeposit {
            get {
                return ResourceManager.GetString("InvoiceWithDeductionOfDeposit", resourceCulture);
            }
        }
        
        public static string InvoiceZFList {
            get {
                return ResourceManager.GetString("InvoiceZFList", resourceCulture);
            }
        }
        
        public static string IpAddress {
            get {
                return ResourceManager.GetString("IpAddress", resourceCulture);
            }
        }
        
        public static string IpAddressOfPaymentTerminal {
            get {
                return ResourceManager.GetString("IpAddressOfPaymentTerminal", resourceCulture);
            }
        }
        
        public static string IpAddressOfPrinterIsNotSetInSetting {
            get {
                return ResourceManager.GetString("IpAddressOfPrinterIsNotSetInSetting", resourceCulture);
            }
        }
        
        public static string IpAddressOfTerminalIsNotSpecified {
            get {
                return ResourceManager.GetString("IpAddressOfTerminalIsNotSpecified", resourceCulture);
            }
        }
        
        public static string IsActivityUsedSwitchTextFalse {
            get {
                return ResourceManager.GetString("IsActivityUsedSwitchTextFalse", resourceCulture);
            }
        }
        
        public static string IsActivityUsedSwitchTextTrue {
            get {
                return ResourceManager.GetString("IsActivityUsedSwitchTextTrue", resourceCulture);
            }
        }
        
        public static string IsCentreUsedSwitchTextFalse {
            get {
                return ResourceManager.GetString("IsCentreUsedSwitchTextFalse", resourceCulture);
            }
        }
        
        public static string IsCentreUsedSwitchTextTrue {
            get {
                return ResourceManager.GetString("IsCentreUsedSwitchTextTrue", resourceCulture);
            }
        }
        
        public static string IsContractUsedSwitchTextFalse {
            get {
                return ResourceManager.GetString("IsContractUsedSwitchTextFalse", resourceCulture);
            }
        }
        
        public static string IsContractUsedSwitchTextTrue {
            get {
                return ResourceManager.GetString("IsContractUsedSwitchTextTrue", resourceCulture);
            }
        }
        
        public static string IsDocumentItemNotePrintedDisabled {
            get {
                return ResourceManager.GetString("IsDocumentItemNotePrintedDisabled", resourceCulture);
            }
        }
        
        public static string IsDocumentItemNotePrintedEnabled {
            get {
                return ResourceManager.GetString("IsDocumentItemNotePrintedEnabled", resourceCulture);
            }
        }
        
        public static string IsDocumentItemsGroupingAllowedDisabled {
            get {
                return ResourceManager.GetString("IsDocumentItemsGroupingAllowedDisabled", resourceCulture);
            }
        }
        
        public static string IsDocumentItemsGroupingAllowedEnabled {
            get {
                return ResourceManager.GetString("IsDocumentItemsGroupingAllowedEnabled", resourceCulture);
            }
        }
        
        public static string IsDocumentSynchronizationToPhEnabledTrueOnDocumentDetail {
            get {
                return ResourceManager.GetString("IsDocumentSynchronizationToPhEnabledTrueOnDocumentDetail", resourceCulture);
            }
        }
        
        public static string IsEmailPrintingOnInvoiceAllowedDisabled {
            get {
                return ResourceManager.GetString("IsEmailPrintingOnInvoiceAllowedDisabled", resourceCulture);
            }
        }
        
        public static string IsEmailPrintingOnInvoiceAllowedEnabled {
            get {
                return ResourceManager.GetString("IsEmailPrintingOnInvoiceAllowedEnabled", resourceCulture);
            }
        }
        
        public static string IsItemTemplateCodePrintedDisabled {
            get {
                return ResourceManager.GetString("IsItemTemplateCodePrintedDisabled", resourceCulture);
            }
        }
        
        public static string IsItemTemplateCodePrintedEnabled {
            get {
                return ResourceManager.GetString("IsItemTemplateCodePrintedEnabled", resourceCulture);
            }
        }
        
        public static string IsItemTemplateDescriptionPrintedDisabled {
            get {
                return ResourceManager.GetString("IsItemTemplateDescriptionPrintedDisabled", resourceCulture);
            }
        }
        
        public static string IsItemTemplateDescriptionPrintedEnabled {
            get {
                return ResourceManager.GetString("IsItemTemplateDescriptionPrintedEnabled", resourceCulture);
            }
        }
        
        public static string IsNegativeStockQuantityAllowedEnabled {
            get {
                return ResourceManager.GetString("IsNegativeStockQuantityAllowedEnabled", resourceCulture);
            }
        }
        
        public static string IsNotPaymentSentToTerminal {
            get {
                return ResourceManager.GetString("IsNotPaymentSentToTerminal", resourceCulture);
            }
        }
        
        public static string IsPaymentSentToTerminal {
            get {
                return ResourceManager.GetString("IsPaymentSentToTerminal", resourceCulture);
            }
        }
        
        public static string IsQrCodeGeneratingEnabledForPdfDisabled {
            get {
                return ResourceManager.GetString("IsQrCodeGeneratingEnabledForPdfDisabled", resourceCulture);
            }
        }
        
        public static string IsQrCodeGeneratingEnabledForPdfEnabled {
            get {
                return ResourceManager.GetString("IsQrCodeGeneratingEnabledForPdfEnabled", resourceCulture);
            }
        }
        
        public static string Issue {
            get {
                return ResourceManager.GetString("Issue", resourceCulture);
            }
        }
        
        public static string IssuedAdvanceInvoiceReversedName {
            get {
                return ResourceManager.GetString("IssuedAdvanceInvoiceReversedName", resourceCulture);
            }
        }
        
        public static string IssuedInvoiceCorrectiveTaxDocument {
            get {
                return ResourceManager.GetString("IssuedInvoiceCorrectiveTaxDocument", resourceCulture);
            }
        }
        
        public static string IssuedInvoiceCorrectiveTaxDocumentDateCannotByBiggerThenIssuedInvoiceDate {
            get {
                return ResourceManager.GetString("IssuedInvoiceCorrectiveTaxDocumentDateCannotByBiggerThenIssuedInvoiceDate", resourceCulture);
            }
        }
        
        public static string IssuedInvoiceCorrectiveTaxDocumentNumberOf {
            get {
                return ResourceManager.GetString("IssuedInvoiceCorrectiveTaxDocumentNumberOf", resourceCulture);
            }
        }
        
        public static string IssuedInvoiceCreditNote {
            get {
                return ResourceManager.GetString("IssuedInvoiceCreditNote", resourceCulture);
            }
        }
        
        public static string IssuedInvoiceCreditNoteNumberOf {
            get {
                return ResourceManager.GetString("IssuedInvoiceCreditNoteNumberOf", resourceCulture);
            }
        }
        
        public static string IssuedInvoiceCreditNoteTotalPriceValidationMessage {
            get {
                return ResourceManager.GetString("IssuedInvoiceCreditNoteTotalPriceValidationMessage", resourceCulture);
            }
        }
        
        public static string IssuedInvoiceDebitNote {
            get {
                return ResourceManager.GetString("IssuedInvoiceDebitNote", resourceCulture);
            }
        }
        
        public static string IssuedInvoiceDebitNoteNumberOf {
            get {
                return ResourceManager.GetString("IssuedInvoiceDebitNoteNumberOf", resourceCulture);
            }
        }
        
        public static string IssuedInvoiceReversedName {
            get {
                return ResourceManager.GetString("IssuedInvoiceReversedName", resourceCulture);
            }
        }
        
        public static string IssuedInvoiceWithLinkToIssuedInvoiceCorrectiveTaxDocumentDeleteText {
            get {
                return ResourceManager.GetString("IssuedInvoiceWithLinkToIssuedInvoiceCorrectiveTaxDocumentDeleteText", resourceCulture);
            }
        }
        
        public static string IssuedInvoiceWithLinkToIssuedInvoiceCorrectiveTaxDocumentEditText {
            get {
                return ResourceManager.GetString("IssuedInvoiceWithLinkToIssuedInvoiceCorrectiveTaxDocumentEditText", resourceCulture);
            }
        }
        
        public static string IssuedOffer {
            get {
                return ResourceManager.GetString("IssuedOffer", resourceCulture);
            }
        }
        
        public static string IssuedOfferDeleteText {
            get {
                return ResourceManager.GetString("IssuedOfferDeleteText", resourceCulture);
            }
        }
        
        public static string IssuedOfferListTitle {
            get {
                return ResourceManager.GetString("IssuedOfferListTitle", resourceCulture);
            }
        }
        
        public static string IssuedOfferNumber {
            get {
                return ResourceManager.GetString("IssuedOfferNumber", resourceCulture);
            }
        }
        
        public static string IssuedOfferNumberOf {
            get {
                return ResourceManager.GetString("IssuedOfferNumberOf", resourceCulture);
            }
        }
        
        public static string IssuedOfferProcessingIsInProgress {
            get {
                return ResourceManager.GetString("IssuedOfferProcessingIsInProgress", resourceCulture);
            }
        }
        
        public static string IssuedOfferTitle {
            get {
                return ResourceManager.GetString("IssuedOfferTitle", resourceCulture);
            }
        }
        
        public static string IssuedOfferTransfer {
            get {
                return ResourceManager.GetString("IssuedOfferTransfer", resourceCulture);
            }
        }
        
        public static string IssuedOfferTransferToReceivedOrderTitle {
            get {
                return ResourceManager.GetString("IssuedOfferTransferToReceivedOrderTitle", resourceCulture);
            }
        }
    }
}
