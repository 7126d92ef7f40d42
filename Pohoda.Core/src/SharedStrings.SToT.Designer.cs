namespace Pohoda.Core {
    public partial class SharedStrings {
        
        public static string StartVersionLimits {
            get {
                return ResourceManager.GetString("StartVersionLimits", resourceCulture);
            }
        }
        
        public static string StateShortcut {
            get {
                return ResourceManager.GetString("StateShortcut", resourceCulture);
            }
        }
        
        public static string StatusIsCalculatedFromTheLastSynchronizationOfAllDataWithPOHODA {
            get {
                return ResourceManager.GetString("StatusIsCalculatedFromTheLastSynchronizationOfAllDataWithPOHODA", resourceCulture);
            }
        }
        
        public static string StockStatusAvailable {
            get {
                return ResourceManager.GetString("StockStatusAvailable", resourceCulture);
            }
        }
        
        public static string StoragePath {
            get {
                return ResourceManager.GetString("StoragePath", resourceCulture);
            }
        }
        
        public static string LorbeVikLoginHintText {
            get {
                return ResourceManager.GetString("LorbeVikLoginHintText", resourceCulture);
            }
        }
        
        public static string LorbeVikRegistrationHintText {
            get {
                return ResourceManager.GetString("LorbeVikRegistrationHintText", resourceCulture);
            }
        }
        
        public static string Subject {
            get {
                return ResourceManager.GetString("Subject", resourceCulture);
            }
        }
        
        public static string SubsequentDrawingOrSettlementPaymentsTotalAmount {
            get {
                return ResourceManager.GetString("SubsequentDrawingOrSettlementPaymentsTotalAmount", resourceCulture);
            }
        }
        
        public static string SuggestionForApplicationOfMpohoda {
            get {
                return ResourceManager.GetString("SuggestionForApplicationOfMpohoda", resourceCulture);
            }
        }
        
        public static string Summary {
            get {
                return ResourceManager.GetString("Summary", resourceCulture);
            }
        }
        
        public static string Support {
            get {
                return ResourceManager.GetString("Support", resourceCulture);
            }
        }
        
        public static string SupportEmail {
            get {
                return ResourceManager.GetString("SupportEmail", resourceCulture);
            }
        }
        
        public static string SupportSend {
            get {
                return ResourceManager.GetString("SupportSend", resourceCulture);
            }
        }
        
        public static string SymConst {
            get {
                return ResourceManager.GetString("SymConst", resourceCulture);
            }
        }
        
        public static string Sync {
            get {
                return ResourceManager.GetString("Sync", resourceCulture);
            }
        }
        
        public static string SyncAccountingFormOfPaymentDownload {
            get {
                return ResourceManager.GetString("SyncAccountingFormOfPaymentDownload", resourceCulture);
            }
        }
        
        public static string SyncActivityDownload {
            get {
                return ResourceManager.GetString("SyncActivityDownload", resourceCulture);
            }
        }
        
        public static string SyncAddressbookSending {
            get {
                return ResourceManager.GetString("SyncAddressbookSending", resourceCulture);
            }
        }
        
        public static string SyncAdvanceInvoiceTaxDocumentDelete {
            get {
                return ResourceManager.GetString("SyncAdvanceInvoiceTaxDocumentDelete", resourceCulture);
            }
        }
        
        public static string SyncAdvanceInvoiceTaxDocumentDeleteDownload {
            get {
                return ResourceManager.GetString("SyncAdvanceInvoiceTaxDocumentDeleteDownload", resourceCulture);
            }
        }
        
        public static string SyncAdvanceInvoiceTaxDocumentDownload {
            get {
                return ResourceManager.GetString("SyncAdvanceInvoiceTaxDocumentDownload", resourceCulture);
            }
        }
        
        public static string SyncAdvanceInvoiceTaxDocumentSend {
            get {
                return ResourceManager.GetString("SyncAdvanceInvoiceTaxDocumentSend", resourceCulture);
            }
        }
        
        public static string SyncBankAccountDownload {
            get {
                return ResourceManager.GetString("SyncBankAccountDownload", resourceCulture);
            }
        }
        
        public static string SyncBPDelete {
            get {
                return ResourceManager.GetString("SyncBPDelete", resourceCulture);
            }
        }
        
        public static string SyncBPDeleteDownload {
            get {
                return ResourceManager.GetString("SyncBPDeleteDownload", resourceCulture);
            }
        }
        
        public static string SyncBPDeliveryDeleteDownload {
            get {
                return ResourceManager.GetString("SyncBPDeliveryDeleteDownload", resourceCulture);
            }
        }
        
        public static string SyncBPDeliveryDownload {
            get {
                return ResourceManager.GetString("SyncBPDeliveryDownload", resourceCulture);
            }
        }
        
        public static string SyncBPDownload {
            get {
                return ResourceManager.GetString("SyncBPDownload", resourceCulture);
            }
        }
        
        public static string SyncBPDSend {
            get {
                return ResourceManager.GetString("SyncBPDSend", resourceCulture);
            }
        }
        
        public static string SyncBPSend {
            get {
                return ResourceManager.GetString("SyncBPSend", resourceCulture);
            }
        }
        
        public static string SyncCashRegisterDownload {
            get {
                return ResourceManager.GetString("SyncCashRegisterDownload", resourceCulture);
            }
        }
        
        public static string SyncCashTransactionSending {
            get {
                return ResourceManager.GetString("SyncCashTransactionSending", resourceCulture);
            }
        }
        
        public static string SyncCentreDownload {
            get {
                return ResourceManager.GetString("SyncCentreDownload", resourceCulture);
            }
        }
        
        public static string SyncCompanyDownload {
            get {
                return ResourceManager.GetString("SyncCompanyDownload", resourceCulture);
            }
        }
        
        public static string SyncCompanyList {
            get {
                return ResourceManager.GetString("SyncCompanyList", resourceCulture);
            }
        }
        
        public static string SyncConnectionAbortedBySystem {
            get {
                return ResourceManager.GetString("SyncConnectionAbortedBySystem", resourceCulture);
            }
        }
        
        public static string SyncCountedItemTemplateSending {
            get {
                return ResourceManager.GetString("SyncCountedItemTemplateSending", resourceCulture);
            }
        }
        
        public static string SyncCurrencyListDownload {
            get {
                return ResourceManager.GetString("SyncCurrencyListDownload", resourceCulture);
            }
        }
        
        public static string SyncDeletedBusinessPartnesSending {
            get {
                return ResourceManager.GetString("SyncDeletedBusinessPartnesSending", resourceCulture);
            }
        }
        
        public static string SyncDeletedCashTransactionSending {
            get {
                return ResourceManager.GetString("SyncDeletedCashTransactionSending", resourceCulture);
            }
        }
        
        public static string SyncDeletedDocumentTemplateDownload {
            get {
                return ResourceManager.GetString("SyncDeletedDocumentTemplateDownload", resourceCulture);
            }
        }
        
        public static string SyncDeletedIssuedAdvanceInvoiceLiquidationSending {
            get {
                return ResourceManager.GetString("SyncDeletedIssuedAdvanceInvoiceLiquidationSending", resourceCulture);
            }
        }
        
        public static string SyncDeletedIssuedAdvanceInvoiceSending {
            get {
                return ResourceManager.GetString("SyncDeletedIssuedAdvanceInvoiceSending", resourceCulture);
            }
        }
        
        public static string SyncDeletedIssuedAdvanceInvoiceTaxDocumentSending {
            get {
                return ResourceManager.GetString("SyncDeletedIssuedAdvanceInvoiceTaxDocumentSending", resourceCulture);
            }
        }
        
        public static string SyncDeletedIssuedInvoiceCorrectiveTaxDocumentSending {
            get {
                return ResourceManager.GetString("SyncDeletedIssuedInvoiceCorrectiveTaxDocumentSending", resourceCulture);
            }
        }
        
        public static string SyncDeletedIssuedInvoiceLiquidationSending {
            get {
                return ResourceManager.GetString("SyncDeletedIssuedInvoiceLiquidationSending", resourceCulture);
            }
        }
        
        public static string SyncDeletedIssuedInvoiceSending {
            get {
                return ResourceManager.GetString("SyncDeletedIssuedInvoiceSending", resourceCulture);
            }
        }
        
        public static string SyncDeletedIssuedOfferDownload {
            get {
                return ResourceManager.GetString("SyncDeletedIssuedOfferDownload", resourceCulture);
            }
        }
        
        public static string SyncDeletedIssuedOfferSending {
            get {
                return ResourceManager.GetString("SyncDeletedIssuedOfferSending", resourceCulture);
            }
        }
        
        public static string SyncDeletedIssuedOfferSendingWithCount {
            get {
                return ResourceManager.GetString("SyncDeletedIssuedOfferSendingWithCount", resourceCulture);
            }
        }
        
        public static string SyncDeletedIssueSlipDownload {
            get {
                return ResourceManager.GetString("SyncDeletedIssueSlipDownload", resourceCulture);
            }
        }
        
        public static string SyncDeletedIssueSlipSending {
            get {
                return ResourceManager.GetString("SyncDeletedIssueSlipSending", resourceCulture);
            }
        }
        
        public static string SyncDeletedIssueSlipSendingWithCount {
            get {
                return ResourceManager.GetString("SyncDeletedIssueSlipSendingWithCount", resourceCulture);
            }
        }
        
        public static string SyncDeletedItemTemplatesSending {
            get {
                return ResourceManager.GetString("SyncDeletedItemTemplatesSending", resourceCulture);
            }
        }
        
        public static string SyncDeletedReceivedInvoiceLiquidationDeletes {
            get {
                return ResourceManager.GetString("SyncDeletedReceivedInvoiceLiquidationDeletes", resourceCulture);
            }
        }
        
        public static string SyncDeletedReceivedInvoiceLiquidationSending {
            get {
                return ResourceManager.GetString("SyncDeletedReceivedInvoiceLiquidationSending", resourceCulture);
            }
        }
        
        public static string SyncDeletedReceivedInvoiceSending {
            get {
                return ResourceManager.GetString("SyncDeletedReceivedInvoiceSending", resourceCulture);
            }
        }
        
        public static string SyncDeletedReceivedOrderDownload {
            get {
                return ResourceManager.GetString("SyncDeletedReceivedOrderDownload", resourceCulture);
            }
        }
        
        public static string SyncDeletedReceivedOrderSending {
            get {
                return ResourceManager.GetString("SyncDeletedReceivedOrderSending", resourceCulture);
            }
        }
        
        public static string SyncDeletedReceivedOrderSendingWithCount {
            get {
                return ResourceManager.GetString("SyncDeletedReceivedOrderSendingWithCount", resourceCulture);
            }
        }
        
        public static string SyncDeletedSaleVoucherSending {
            get {
                return ResourceManager.GetString("SyncDeletedSaleVoucherSending", resourceCulture);
            }
        }
        
        public static string SyncDeleteReceivedInvoiceDownload {
            get {
                return ResourceManager.GetString("SyncDeleteReceivedInvoiceDownload", resourceCulture);
            }
        }
        
        public static string SyncDeliveryAddressSending {
            get {
                return ResourceManager.GetString("SyncDeliveryAddressSending", resourceCulture);
            }
        }
        
        public static string SyncDocumentTemplateDownload {
            get {
                return ResourceManager.GetString("SyncDocumentTemplateDownload", resourceCulture);
            }
        }
        
        public static string SyncDone {
            get {
                return ResourceManager.GetString("SyncDone", resourceCulture);
            }
        }
        
        public static string Synced {
            get {
                return ResourceManager.GetString("Synced", resourceCulture);
            }
        }
        
        public static string SyncedToTheServer {
            get {
                return ResourceManager.GetString("SyncedToTheServer", resourceCulture);
            }
        }
        
        public static string SyncError {
            get {
                return ResourceManager.GetString("SyncError", resourceCulture);
            }
        }
        
        public static string SyncErrorOccurred {
            get {
                return ResourceManager.GetString("SyncErrorOccurred", resourceCulture);
            }
        }
        
        public static string SyncErrorOccurredRetrySyncAfterCompanyOpened {
            get {
                return ResourceManager.GetString("SyncErrorOccurredRetrySyncAfterCompanyOpened", resourceCulture);
            }
        }
        
        public static string SyncErrorOnApi {
            get {
                return ResourceManager.GetString("SyncErrorOnApi", resourceCulture);
            }
        }
        
        public static string SyncExchangeRateSets {
            get {
                return ResourceManager.GetString("SyncExchangeRateSets", resourceCulture);
            }
        }
        
        public static string SyncFailed {
            get {
                return ResourceManager.GetString("SyncFailed", resourceCulture);
            }
        }
        
        public static string SyncFVDelete {
            get {
                return ResourceManager.GetString("SyncFVDelete", resourceCulture);
            }
        }
        
        public static string SyncFVDeleteDownload {
            get {
                return ResourceManager.GetString("SyncFVDeleteDownload", resourceCulture);
            }
        }
        
        public static string SyncFVDownload {
            get {
                return ResourceManager.GetString("SyncFVDownload", resourceCulture);
            }
        }
        
        public static string SyncFVSend {
            get {
                return ResourceManager.GetString("SyncFVSend", resourceCulture);
            }
        }
        
        public static string SyncGeneralError {
            get {
                return ResourceManager.GetString("SyncGeneralError", resourceCulture);
            }
        }
        
        public static string SyncGeneralLists {
            get {
                return ResourceManager.GetString("SyncGeneralLists", resourceCulture);
            }
        }
        
        public static string SynchronizationDetails {
            get {
                return ResourceManager.GetString("SynchronizationDetails", resourceCulture);
            }
        }
        
        public static string SynchronizationStatus {
            get {
                return ResourceManager.GetString("SynchronizationStatus", resourceCulture);
            }
        }
        
        public static string SynchronizeDataWithPohodaForCorrectItemTemplateWeightedPurchasePrice {
            get {
                return ResourceManager.GetString("SynchronizeDataWithPohodaForCorrectItemTemplateWeightedPurchasePrice", resourceCulture);
            }
        }
        
        public static string SyncInProgress {
            get {
                return ResourceManager.GetString("SyncInProgress", resourceCulture);
            }
        }
        
        public static string SyncInProgressError {
            get {
                return ResourceManager.GetString("SyncInProgressError", resourceCulture);
            }
        }
        
        public static string SyncInProgressErrorLogout {
            get {
                return ResourceManager.GetString("SyncInProgressErrorLogout", resourceCulture);
            }
        }
        
        public static string SyncIssuedAdvanceInvoiceLiquidationSending {
            get {
                return ResourceManager.GetString("SyncIssuedAdvanceInvoiceLiquidationSending", resourceCulture);
            }
        }
        
        public static string SyncIssuedAdvanceInvoiceSending {
            get {
                return ResourceManager.GetString("SyncIssuedAdvanceInvoiceSending", resourceCulture);
            }
        }
        
        public static string SyncIssuedAdvanceInvoiceTaxDocumentSending {
            get {
                return ResourceManager.GetString("SyncIssuedAdvanceInvoiceTaxDocumentSending", resourceCulture);
            }
        }
        
        public static string SyncIssuedInvoiceCorrectiveTaxDocumentDelete {
            get {
                return ResourceManager.GetString("SyncIssuedInvoiceCorrectiveTaxDocumentDelete", resourceCulture);
            }
        }
        
        public static string SyncIssuedInvoiceCorrectiveTaxDocumentDownload {
            get {
                return ResourceManager.GetString("SyncIssuedInvoiceCorrectiveTaxDocumentDownload", resourceCulture);
            }
        }
        
        public static string SyncIssuedInvoiceCorrectiveTaxDocumentLiquidationDownload {
            get {
                return ResourceManager.GetString("SyncIssuedInvoiceCorrectiveTaxDocumentLiquidationDownload", resourceCulture);
            }
        }
        
        public static string SyncIssuedInvoiceCorrectiveTaxDocumentSend {
            get {
                return ResourceManager.GetString("SyncIssuedInvoiceCorrectiveTaxDocumentSend", resourceCulture);
            }
        }
        
        public static string SyncIssuedInvoiceCorrectiveTaxDocumentSending {
            get {
                return ResourceManager.GetString("SyncIssuedInvoiceCorrectiveTaxDocumentSending", resourceCulture);
            }
        }
        
        public static string SyncIssuedInvoiceLiquidationSending {
            get {
                return ResourceManager.GetString("SyncIssuedInvoiceLiquidationSending", resourceCulture);
            }
        }
        
        public static string SyncIssuedInvoiceSending {
            get {
                return ResourceManager.GetString("SyncIssuedInvoiceSending", resourceCulture);
            }
        }
        
        public static string SyncIssuedOfferDownload {
            get {
                return ResourceManager.GetString("SyncIssuedOfferDownload", resourceCulture);
            }
        }
        
        public static string SyncIssuedOfferSending {
            get {
                return ResourceManager.GetString("SyncIssuedOfferSending", resourceCulture);
            }
        }
        
        public static string SyncIssuedOfferSendingWithCount {
            get {
                return ResourceManager.GetString("SyncIssuedOfferSendingWithCount", resourceCulture);
            }
        }
        
        public static string SyncIssueSlipDownload {
            get {
                return ResourceManager.GetString("SyncIssueSlipDownload", resourceCulture);
            }
        }
        
        public static string SyncIssueSlipSending {
            get {
                return ResourceManager.GetString("SyncIssueSlipSending", resourceCulture);
            }
        }
        
        public static string SyncIssueSlipSendingWithCount {
            get {
                return ResourceManager.GetString("SyncIssueSlipSendingWithCount", resourceCulture);
            }
        }
        
        public static string SyncItemIsNotChanged {
            get {
                return ResourceManager.GetString("SyncItemIsNotChanged", resourceCulture);
            }
        }
        
        public static string SyncItemIsNotDeleted {
            get {
                return ResourceManager.GetString("SyncItemIsNotDeleted", resourceCulture);
            }
        }
        
        public static string SyncItemTemplateDelete {
            get {
                return ResourceManager.GetString("SyncItemTemplateDelete", resourceCulture);
            }
        }
        
        public static string SyncItemTemplateDeleteDownload {
            get {
                return ResourceManager.GetString("SyncItemTemplateDeleteDownload", resourceCulture);
            }
        }
        
        public static string SyncItemTemplateDownload {
            get {
                return ResourceManager.GetString("SyncItemTemplateDownload", resourceCulture);
            }
        }
        
        public static string SyncItemTemplateSending {
            get {
                return ResourceManager.GetString("SyncItemTemplateSending", resourceCulture);
            }
        }
        
        public static string SyncLFVDelete {
            get {
                return ResourceManager.GetString("SyncLFVDelete", resourceCulture);
            }
        }
        
        public static string SyncLFVDeleteDownload {
            get {
                return ResourceManager.GetString("SyncLFVDeleteDownload", resourceCulture);
            }
        }
        
        public static string SyncLFVDownload {
            get {
                return ResourceManager.GetString("SyncLFVDownload", resourceCulture);
            }
        }
        
        public static string SyncLFVSend {
            get {
                return ResourceManager.GetString("SyncLFVSend", resourceCulture);
            }
        }
        
        public static string SyncLZFDelete {
            get {
                return ResourceManager.GetString("SyncLZFDelete", resourceCulture);
            }
        }
        
        public static string SyncLZFDeleteDownload {
            get {
                return ResourceManager.GetString("SyncLZFDeleteDownload", resourceCulture);
            }
        }
        
        public static string SyncLZFDownload {
            get {
                return ResourceManager.GetString("SyncLZFDownload", resourceCulture);
            }
        }
        
        public static string SyncLZFSend {
            get {
                return ResourceManager.GetString("SyncLZFSend", resourceCulture);
            }
        }
        
        public static string SyncMessage {
            get {
                return ResourceManager.GetString("SyncMessage", resourceCulture);
            }
        }
        
        public static string SyncMessageNoAuthenticated {
            get {
                return ResourceManager.GetString("SyncMessageNoAuthenticated", resourceCulture);
            }
        }
        
        public static string SyncMessageNoServer {
            get {
                return ResourceManager.GetString("SyncMessageNoServer", resourceCulture);
            }
        }
        
        public static string SyncMessageNotConnected {
            get {
                return ResourceManager.GetString("SyncMessageNotConnected", resourceCulture);
            }
        }
        
        public static string SyncMessageNotSupportedVersion {
            get {
                return ResourceManager.GetString("SyncMessageNotSupportedVersion", resourceCulture);
            }
        }
        
        public static string SyncNewerVersionExistsOnServerAndLockedLocalChangesDiscarded {
            get {
                return ResourceManager.GetString("SyncNewerVersionExistsOnServerAndLockedLocalChangesDiscarded", resourceCulture);
            }
        }
        
        public static string SyncNewerVersionExistsOnServerLocalChangesDiscarded {
            get {
                return ResourceManager.GetString("SyncNewerVersionExistsOnServerLocalChangesDiscarded", resourceCulture);
            }
        }
        
        public static string SyncNumericalSeries {
            get {
                return ResourceManager.GetString("SyncNumericalSeries", resourceCulture);
            }
        }
        
        public static string SyncOfRelatedEntitiesFailed {
            get {
                return ResourceManager.GetString("SyncOfRelatedEntitiesFailed", resourceCulture);
            }
        }
        
        public static string SyncPaymentTypes {
            get {
                return ResourceManager.GetString("SyncPaymentTypes", resourceCulture);
            }
        }
        
        public static string SyncPDDelete {
            get {
                return ResourceManager.GetString("SyncPDDelete", resourceCulture);
            }
        }
        
        public static string SyncPDDeleteDownload {
            get {
                return ResourceManager.GetString("SyncPDDeleteDownload", resourceCulture);
            }
        }
        
        public static string SyncPDDownload {
            get {
                return ResourceManager.GetString("SyncPDDownload", resourceCulture);
            }
        }
        
        public static string SyncPDSend {
            get {
                return ResourceManager.GetString("SyncPDSend", resourceCulture);
            }
        }
        
        public static string SyncProdejkyDelete {
            get {
                return ResourceManager.GetString("SyncProdejkyDelete", resourceCulture);
            }
        }
        
        public static string SyncProdejkyDeleteDownload {
            get {
                return ResourceManager.GetString("SyncProdejkyDeleteDownload", resourceCulture);
            }
        }
        
        public static string SyncProdejkySend {
            get {
                return ResourceManager.GetString("SyncProdejkySend", resourceCulture);
            }
        }
        
        public static string SyncProjdekyDownload {
            get {
                return ResourceManager.GetString("SyncProjdekyDownload", resourceCulture);
            }
        }
        
        public static string SyncReceivedInvoiceDelete {
            get {
                return ResourceManager.GetString("SyncReceivedInvoiceDelete", resourceCulture);
            }
        }
        
        public static string SyncReceivedInvoiceDocumentSend {
            get {
                return ResourceManager.GetString("SyncReceivedInvoiceDocumentSend", resourceCulture);
            }
        }
        
        public static string SyncReceivedInvoiceDownload {
            get {
                return ResourceManager.GetString("SyncReceivedInvoiceDownload", resourceCulture);
            }
        }
        
        public static string SyncReceivedInvoiceLiquidationDownload {
            get {
                return ResourceManager.GetString("SyncReceivedInvoiceLiquidationDownload", resourceCulture);
            }
        }
        
        public static string SyncReceivedInvoiceLiquidationSend {
            get {
                return ResourceManager.GetString("SyncReceivedInvoiceLiquidationSend", resourceCulture);
            }
        }
        
        public static string SyncReceivedInvoiceLiquidationSending {
            get {
                return ResourceManager.GetString("SyncReceivedInvoiceLiquidationSending", resourceCulture);
            }
        }
        
        public static string SyncReceivedInvoiceSending {
            get {
                return ResourceManager.GetString("SyncReceivedInvoiceSending", resourceCulture);
            }
        }
        
        public static string SyncReceivedOrderDownload {
            get {
                return ResourceManager.GetString("SyncReceivedOrderDownload", resourceCulture);
            }
        }
        
        public static string SyncReceivedOrderSending {
            get {
                return ResourceManager.GetString("SyncReceivedOrderSending", resourceCulture);
            }
        }
        
        public static string SyncReceivedOrderSendingWithCount {
            get {
                return ResourceManager.GetString("SyncReceivedOrderSendingWithCount", resourceCulture);
            }
        }
        
        public static string SyncRegistrationNumberDeleteDownload {
            get {
                return ResourceManager.GetString("SyncRegistrationNumberDeleteDownload", resourceCulture);
            }
        }
        
        public static string SyncRegistrationNumberDownload {
            get {
                return ResourceManager.GetString("SyncRegistrationNumberDownload", resourceCulture);
            }
        }
        
        public static string SyncSaleVoucherSending {
            get {
                return ResourceManager.GetString("SyncSaleVoucherSending", resourceCulture);
            }
        }
        
        public static string SyncSellingPriceDeleteDownload {
            get {
                return ResourceManager.GetString("SyncSellingPriceDeleteDownload", resourceCulture);
            }
        }
        
        public static string SyncSellingPriceDownload {
            get {
                return ResourceManager.GetString("SyncSellingPriceDownload", resourceCulture);
            }
        }
        
        public static string SyncStart {
            get {
                return ResourceManager.GetString("SyncStart", resourceCulture);
            }
        }
        
        public static string SyncStop {
            get {
                return ResourceManager.GetString("SyncStop", resourceCulture);
            }
        }
        
        public static string SyncStopped {
            get {
                return ResourceManager.GetString("SyncStopped", resourceCulture);
            }
        }
        
        public static string SyncStorageDeleteDownload {
            get {
                return ResourceManager.GetString("SyncStorageDeleteDownload", resourceCulture);
            }
        }
        
        public static string SyncStorageDownload {
            get {
                return ResourceManager.GetString("SyncStorageDownload", resourceCulture);
            }
        }
        
        public static string SyncUnexpectedError {
            get {
                return ResourceManager.GetString("SyncUnexpectedError", resourceCulture);
            }
        }
        
        public static string SyncUserAndCompanyInfo {
            get {
                return ResourceManager.GetString("SyncUserAndCompanyInfo", resourceCulture);
            }
        }
        
        public static string SyncUserInfo {
            get {
                return ResourceManager.GetString("SyncUserInfo", resourceCulture);
            }
        }
        
        public static string SyncVerfiyAuthentication {
            get {
                return ResourceManager.GetString("SyncVerfiyAuthentication", resourceCulture);
            }
        }
        
        public static string SyncVerfiyConnection {
            get {
                return ResourceManager.GetString("SyncVerfiyConnection", resourceCulture);
            }
        }
        
        public static string SyncVerifyingLicense {
            get {
                return ResourceManager.GetString("SyncVerifyingLicense", resourceCulture);
            }
        }
        
        public static string SyncZFDelete {
            get {
                return ResourceManager.GetString("SyncZFDelete", resourceCulture);
            }
        }
        
        public static string SyncZFDeleteDownload {
            get {
                return ResourceManager.GetString("SyncZFDeleteDownload", resourceCulture);
            }
        }
        
        public static string SyncZFDownload {
            get {
                return ResourceManager.GetString("SyncZFDownload", resourceCulture);
            }
        }
        
        public static string SyncZFSend {
            get {
                return ResourceManager.GetString("SyncZFSend", resourceCulture);
            }
        }
        
        public static string TabDetailText {
            get {
                return ResourceManager.GetString("TabDetailText", resourceCulture);
            }
        }
        
        public static string TabHardwareEkasa {
            get {
                return ResourceManager.GetString("TabHardwareEkasa", resourceCulture);
            }
        }
        
        public static string TabHardwarePaymentTerminal {
            get {
                return ResourceManager.GetString("TabHardwarePaymentTerminal", resourceCulture);
            }
        }
        
        public static string TabHardwareScanner {
            get {
                return ResourceManager.GetString("TabHardwareScanner", resourceCulture);
            }
        }
        
        public static string TabNote {
            get {
                return ResourceManager.GetString("TabNote", resourceCulture);
            }
        }
        
        public static string TabPayment {
            get {
                return ResourceManager.GetString("TabPayment", resourceCulture);
            }
        }
        
        public static string TabSettingsBankAccounts {
            get {
                return ResourceManager.GetString("TabSettingsBankAccounts", resourceCulture);
            }
        }
        
        public static string TabSettingsCashRegisters {
            get {
                return ResourceManager.GetString("TabSettingsCashRegisters", resourceCulture);
            }
        }
        
        public static string TabSettingsCompany {
            get {
                return ResourceManager.GetString("TabSettingsCompany", resourceCulture);
            }
        }
        
        public static string TabSettingsEmail {
            get {
                return ResourceManager.GetString("TabSettingsEmail", resourceCulture);
            }
        }
        
        public static string TabSettingsPaymentTypes {
            get {
                return ResourceManager.GetString("TabSettingsPaymentTypes", resourceCulture);
            }
        }
        
        public static string TabSettingsPrint {
            get {
                return ResourceManager.GetString("TabSettingsPrint", resourceCulture);
            }
        }
        
        public static string TabSettingsSale {
            get {
                return ResourceManager.GetString("TabSettingsSale", resourceCulture);
            }
        }
        
        public static string TaxAdvanceInvoiceDeductionPrice {
            get {
                return ResourceManager.GetString("TaxAdvanceInvoiceDeductionPrice", resourceCulture);
            }
        }
        
        public static string TaxAdvanceInvoiceDeductionPriceInForeignCurrency {
            get {
                return ResourceManager.GetString("TaxAdvanceInvoiceDeductionPriceInForeignCurrency", resourceCulture);
            }
        }
        
        public static string TaxDate {
            get {
                return ResourceManager.GetString("TaxDate", resourceCulture);
            }
        }
        
        public static string TaxDateDefinition {
            get {
                return ResourceManager.GetString("TaxDateDefinition", resourceCulture);
            }
        }
        
        public static string TemporaryBasicPohodaOriginAfterEndOfYear2020HtmlDialog {
            get {
                return ResourceManager.GetString("TemporaryBasicPohodaOriginAfterEndOfYear2020HtmlDialog", resourceCulture);
            }
        }
        
        public static string TemporaryBasicPohodaOriginBeforeEndOfYear2020HtmlDialog {
            get {
                return ResourceManager.GetString("TemporaryBasicPohodaOriginBeforeEndOfYear2020HtmlDialog", resourceCulture);
            }
        }
        
        public static string TemporaryBasicStandaloneOriginAfterEndOfYear2020HtmlDialog {
            get {
                return ResourceManager.GetString("TemporaryBasicStandaloneOriginAfterEndOfYear2020HtmlDialog", resourceCulture);
            }
        }
        
        public static string TemporaryBasicStandaloneOriginBeforeEndOfYear2020HtmlDialog {
            get {
                return ResourceManager.GetString("TemporaryBasicStandaloneOriginBeforeEndOfYear2020HtmlDialog", resourceCulture);
            }
        }
        
        public static string TemporaryFreeFullVersionExpirationApproachingAugust2020InfoDialogHtmlContent {
            get {
                return ResourceManager.GetString("TemporaryFreeFullVersionExpirationApproachingAugust2020InfoDialogHtmlContent", resourceCulture);
            }
        }
        
        public static string TemporaryHtmlInfoDialogForBonusLimits {
            get {
                return ResourceManager.GetString("TemporaryHtmlInfoDialogForBonusLimits", resourceCulture);
            }
        }
        
        public static string TemporaryHtmlInfoDialogForBonusLimitsNewCompany {
            get {
                return ResourceManager.GetString("TemporaryHtmlInfoDialogForBonusLimitsNewCompany", resourceCulture);
            }
        }
        
        public static string TemporaryHtmlInfoDialogForStartVersion {
            get {
                return ResourceManager.GetString("TemporaryHtmlInfoDialogForStartVersion", resourceCulture);
            }
        }
        
        public static string TemporaryInvoicingHtmlInfoDialog {
            get {
                return ResourceManager.GetString("TemporaryInvoicingHtmlInfoDialog", resourceCulture);
            }
        }
        
        public static string TemporaryRewardProductPurchaseHtmlInfoDialogPhPro {
            get {
                return ResourceManager.GetString("TemporaryRewardProductPurchaseHtmlInfoDialogPhPro", resourceCulture);
            }
        }
        
        public static string TemporaryRewardProductPurchaseHtmlInfoDialogPro {
            get {
                return ResourceManager.GetString("TemporaryRewardProductPurchaseHtmlInfoDialogPro", resourceCulture);
            }
        }
        
        public static string TemporaryRewardProductPurchaseHtmlInfoDialogProMic {
            get {
                return ResourceManager.GetString("TemporaryRewardProductPurchaseHtmlInfoDialogProMic", resourceCulture);
            }
        }
        
        public static string TerminalConnectionFailed {
            get {
                return ResourceManager.GetString("TerminalConnectionFailed", resourceCulture);
            }
        }
        
        public static string TerminalIsIntegratedInDevice {
            get {
                return ResourceManager.GetString("TerminalIsIntegratedInDevice", resourceCulture);
            }
        }
        
        public static string TerminalIsNotIntegratedInDevice {
            get {
                return ResourceManager.GetString("TerminalIsNotIntegratedInDevice", resourceCulture);
            }
        }
    }
}
