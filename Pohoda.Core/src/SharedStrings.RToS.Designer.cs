namespace Pohoda.Core
{
    public partial class SharedStrings {
        
        public static string RegistrationNumberSerialNumberTypeShort {
            get {
                return ResourceManager.GetString("RegistrationNumberSerialNumberTypeShort", resourceCulture);
            }
        }
        
        public static string RegistrationNumberShort {
            get {
                return ResourceManager.GetString("RegistrationNumberShort", resourceCulture);
            }
        }
        
        public static string RegistrationNumberTransferTitle {
            get {
                return ResourceManager.GetString("RegistrationNumberTransferTitle", resourceCulture);
            }
        }
        
        public static string RegistrationNumberTypeBatch {
            get {
                return ResourceManager.GetString("RegistrationNumberTypeBatch", resourceCulture);
            }
        }
        
        public static string RegistrationNumberTypeNone {
            get {
                return ResourceManager.GetString("RegistrationNumberTypeNone", resourceCulture);
            }
        }
        
        public static string RegistrationNumberTypeSerialNumber {
            get {
                return ResourceManager.GetString("RegistrationNumberTypeSerialNumber", resourceCulture);
            }
        }
        
        public static string RegistrationNumberTypeType {
            get {
                return ResourceManager.GetString("RegistrationNumberTypeType", resourceCulture);
            }
        }
        
        public static string RegistrationNumberWasNotTransferred {
            get {
                return ResourceManager.GetString("RegistrationNumberWasNotTransferred", resourceCulture);
            }
        }
        
        public static string RelatedDocumentNotFound {
            get {
                return ResourceManager.GetString("RelatedDocumentNotFound", resourceCulture);
            }
        }
        
        public static string RelatedIssuedInvoiceWasNotFound {
            get {
                return ResourceManager.GetString("RelatedIssuedInvoiceWasNotFound", resourceCulture);
            }
        }
        
        public static string ReplaceAll {
            get {
                return ResourceManager.GetString("ReplaceAll", resourceCulture);
            }
        }
        
        public static string ReportFormPohodaCustomerSupport {
            get {
                return ResourceManager.GetString("ReportFormPohodaCustomerSupport", resourceCulture);
            }
        }
        
        public static string RequiredField {
            get {
                return ResourceManager.GetString("RequiredField", resourceCulture);
            }
        }
        
        public static string RequiredMandatoryKeys {
            get {
                return ResourceManager.GetString("RequiredMandatoryKeys", resourceCulture);
            }
        }
        
        public static string RequiredQuantityOfSomeItemTemplateIsNotAvailable {
            get {
                return ResourceManager.GetString("RequiredQuantityOfSomeItemTemplateIsNotAvailable", resourceCulture);
            }
        }
        
        public static string Reserved {
            get {
                return ResourceManager.GetString("Reserved", resourceCulture);
            }
        }
        
        public static string RestPayText {
            get {
                return ResourceManager.GetString("RestPayText", resourceCulture);
            }
        }
        
        public static string RetryLoggingIntoCompany {
            get {
                return ResourceManager.GetString("RetryLoggingIntoCompany", resourceCulture);
            }
        }
        
        public static string Sale {
            get {
                return ResourceManager.GetString("Sale", resourceCulture);
            }
        }
        
        public static string SaleRegistration {
            get {
                return ResourceManager.GetString("SaleRegistration", resourceCulture);
            }
        }
        
        public static string SaleRegistrationDisablingQuestion {
            get {
                return ResourceManager.GetString("SaleRegistrationDisablingQuestion", resourceCulture);
            }
        }
        
        public static string SalesOverviewForPeriod {
            get {
                return ResourceManager.GetString("SalesOverviewForPeriod", resourceCulture);
            }
        }
        
        public static string SaleVoucher {
            get {
                return ResourceManager.GetString("SaleVoucher", resourceCulture);
            }
        }
        
        public static string SaleVoucherEkasaPrintSettingsInfo {
            get {
                return ResourceManager.GetString("SaleVoucherEkasaPrintSettingsInfo", resourceCulture);
            }
        }
        
        public static string SaleVoucherInEnglish {
            get {
                return ResourceManager.GetString("SaleVoucherInEnglish", resourceCulture);
            }
        }
        
        public static string SaleVoucherNumberOf {
            get {
                return ResourceManager.GetString("SaleVoucherNumberOf", resourceCulture);
            }
        }
        
        public static string SaleVoucherPartiallyRefundedDocument {
            get {
                return ResourceManager.GetString("SaleVoucherPartiallyRefundedDocument", resourceCulture);
            }
        }
        
        public static string SaleVoucherPaymentEditError {
            get {
                return ResourceManager.GetString("SaleVoucherPaymentEditError", resourceCulture);
            }
        }
        
        public static string SaleVoucherRefund {
            get {
                return ResourceManager.GetString("SaleVoucherRefund", resourceCulture);
            }
        }
        
        public static string SaleVoucherRefundedDocument {
            get {
                return ResourceManager.GetString("SaleVoucherRefundedDocument", resourceCulture);
            }
        }
        
        public static string SaleVoucherRefunding {
            get {
                return ResourceManager.GetString("SaleVoucherRefunding", resourceCulture);
            }
        }
        
        public static string SaleVoucherRefundingDocument {
            get {
                return ResourceManager.GetString("SaleVoucherRefundingDocument", resourceCulture);
            }
        }
        
        public static string SaleVoucherRefundingDocumentWithoutBinding {
            get {
                return ResourceManager.GetString("SaleVoucherRefundingDocumentWithoutBinding", resourceCulture);
            }
        }
        
        public static string SaleVoucherRefundingInProgress {
            get {
                return ResourceManager.GetString("SaleVoucherRefundingInProgress", resourceCulture);
            }
        }
        
        public static string SaleVoucherTextDelete {
            get {
                return ResourceManager.GetString("SaleVoucherTextDelete", resourceCulture);
            }
        }
        
        public static string SaleVoucherTicketValue {
            get {
                return ResourceManager.GetString("SaleVoucherTicketValue", resourceCulture);
            }
        }
        
        public static string SaleVoucherTitle {
            get {
                return ResourceManager.GetString("SaleVoucherTitle", resourceCulture);
            }
        }
        
        public static string SaleVoucherType {
            get {
                return ResourceManager.GetString("SaleVoucherType", resourceCulture);
            }
        }
        
        public static string SaleVoucherType_Deposit {
            get {
                return ResourceManager.GetString("SaleVoucherType_Deposit", resourceCulture);
            }
        }
        
        public static string SaleVoucherType_SaleVoucher {
            get {
                return ResourceManager.GetString("SaleVoucherType_SaleVoucher", resourceCulture);
            }
        }
        
        public static string SaleVoucherType_Withdrawal {
            get {
                return ResourceManager.GetString("SaleVoucherType_Withdrawal", resourceCulture);
            }
        }
        
        public static string SaveTheDocument {
            get {
                return ResourceManager.GetString("SaveTheDocument", resourceCulture);
            }
        }
        
        public static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        public static string SearchedDocuments {
            get {
                return ResourceManager.GetString("SearchedDocuments", resourceCulture);
            }
        }
        
        public static string SearchedItems {
            get {
                return ResourceManager.GetString("SearchedItems", resourceCulture);
            }
        }
        
        public static string SelectAtLeastOneItemTemplateType {
            get {
                return ResourceManager.GetString("SelectAtLeastOneItemTemplateType", resourceCulture);
            }
        }
        
        public static string SelectAtLeastOneSyncState {
            get {
                return ResourceManager.GetString("SelectAtLeastOneSyncState", resourceCulture);
            }
        }
        
        public static string SelectAtLeastOneValueCodeEanPlu {
            get {
                return ResourceManager.GetString("SelectAtLeastOneValueCodeEanPlu", resourceCulture);
            }
        }
        
        public static string SelectAtLeastOneValueInBlockedItemTemplateSection {
            get {
                return ResourceManager.GetString("SelectAtLeastOneValueInBlockedItemTemplateSection", resourceCulture);
            }
        }
        
        public static string SelectAtLeastOneValueSerialNumberOrBatch {
            get {
                return ResourceManager.GetString("SelectAtLeastOneValueSerialNumberOrBatch", resourceCulture);
            }
        }
        
        public static string SelectAtLeastOneValueSerialNumberOrBatchOrWithoutSerialNumber {
            get {
                return ResourceManager.GetString("SelectAtLeastOneValueSerialNumberOrBatchOrWithoutSerialNumber", resourceCulture);
            }
        }
        
        public static string SelectBankAccountDeduction {
            get {
                return ResourceManager.GetString("SelectBankAccountDeduction", resourceCulture);
            }
        }
        
        public static string SelectCashTransactionCashRegister {
            get {
                return ResourceManager.GetString("SelectCashTransactionCashRegister", resourceCulture);
            }
        }
        
        public static string SelectedDocuments {
            get {
                return ResourceManager.GetString("SelectedDocuments", resourceCulture);
            }
        }
        
        public static string SelectedDocumentsWithCount {
            get {
                return ResourceManager.GetString("SelectedDocumentsWithCount", resourceCulture);
            }
        }
        
        public static string SelectedItems {
            get {
                return ResourceManager.GetString("SelectedItems", resourceCulture);
            }
        }
        
        public static string SelectingTheCameraScannerResolution {
            get {
                return ResourceManager.GetString("SelectingTheCameraScannerResolution", resourceCulture);
            }
        }
        
        public static string SelectOneItem {
            get {
                return ResourceManager.GetString("SelectOneItem", resourceCulture);
            }
        }
        
        public static string SellingPrice {
            get {
                return ResourceManager.GetString("SellingPrice", resourceCulture);
            }
        }
        
        public static string SellingPriceCode {
            get {
                return ResourceManager.GetString("SellingPriceCode", resourceCulture);
            }
        }
        
        public static string SellingPriceCurrency {
            get {
                return ResourceManager.GetString("SellingPriceCurrency", resourceCulture);
            }
        }
        
        public static string SellingPriceDiscount {
            get {
                return ResourceManager.GetString("SellingPriceDiscount", resourceCulture);
            }
        }
        
        public static string SellingPriceExchangeRate {
            get {
                return ResourceManager.GetString("SellingPriceExchangeRate", resourceCulture);
            }
        }
        
        public static string SellingPriceIsVatIncluded {
            get {
                return ResourceManager.GetString("SellingPriceIsVatIncluded", resourceCulture);
            }
        }
        
        public static string SellingPriceMargin {
            get {
                return ResourceManager.GetString("SellingPriceMargin", resourceCulture);
            }
        }
        
        public static string SellingPriceMissSynchronizedItemTemplate {
            get {
                return ResourceManager.GetString("SellingPriceMissSynchronizedItemTemplate", resourceCulture);
            }
        }
        
        public static string SellingPriceName {
            get {
                return ResourceManager.GetString("SellingPriceName", resourceCulture);
            }
        }
        
        public static string SellingPriceRebate {
            get {
                return ResourceManager.GetString("SellingPriceRebate", resourceCulture);
            }
        }
        
        public static string SellingPriceRounding {
            get {
                return ResourceManager.GetString("SellingPriceRounding", resourceCulture);
            }
        }
        
        public static string SellingPriceType {
            get {
                return ResourceManager.GetString("SellingPriceType", resourceCulture);
            }
        }
        
        public static string SellingPriceValidFrom {
            get {
                return ResourceManager.GetString("SellingPriceValidFrom", resourceCulture);
            }
        }
        
        public static string SellingPriceValidityType {
            get {
                return ResourceManager.GetString("SellingPriceValidityType", resourceCulture);
            }
        }
        
        public static string SellingPriceValidTo {
            get {
                return ResourceManager.GetString("SellingPriceValidTo", resourceCulture);
            }
        }
        
        public static string Send {
            get {
                return ResourceManager.GetString("Send", resourceCulture);
            }
        }
        
        public static string SendIncludingDatabase {
            get {
                return ResourceManager.GetString("SendIncludingDatabase", resourceCulture);
            }
        }
        
        public static string SendingDatabase {
            get {
                return ResourceManager.GetString("SendingDatabase", resourceCulture);
            }
        }
        
        public static string SendingFeatureSuggestion {
            get {
                return ResourceManager.GetString("SendingFeatureSuggestion", resourceCulture);
            }
        }
        
        public static string SendingPaymentToPaymentTerminal {
            get {
                return ResourceManager.GetString("SendingPaymentToPaymentTerminal", resourceCulture);
            }
        }
        
        public static string SendingTopic {
            get {
                return ResourceManager.GetString("SendingTopic", resourceCulture);
            }
        }
        
        public static string SendingToServiceBox {
            get {
                return ResourceManager.GetString("SendingToServiceBox", resourceCulture);
            }
        }
        
        public static string SendWithoutDatabase {
            get {
                return ResourceManager.GetString("SendWithoutDatabase", resourceCulture);
            }
        }
        
        public static string September {
            get {
                return ResourceManager.GetString("September", resourceCulture);
            }
        }
        
        public static string ServeIsUnavailableMessage {
            get {
                return ResourceManager.GetString("ServeIsUnavailableMessage", resourceCulture);
            }
        }
        
        public static string ServerForSendingMessageIsUnavailable {
            get {
                return ResourceManager.GetString("ServerForSendingMessageIsUnavailable", resourceCulture);
            }
        }
        
        public static string ServerMaintenanceMessage {
            get {
                return ResourceManager.GetString("ServerMaintenanceMessage", resourceCulture);
            }
        }
        
        public static string ServerResponse {
            get {
                return ResourceManager.GetString("ServerResponse", resourceCulture);
            }
        }
        
        public static string SetBusinessPartnerContractNumber {
            get {
                return ResourceManager.GetString("SetBusinessPartnerContractNumber", resourceCulture);
            }
        }
        
        public static string SetBusinessPartnerNumber {
            get {
                return ResourceManager.GetString("SetBusinessPartnerNumber", resourceCulture);
            }
        }
        
        public static string SettingsAccountancyType {
            get {
                return ResourceManager.GetString("SettingsAccountancyType", resourceCulture);
            }
        }
        
        public static string SettingsAccountedIn {
            get {
                return ResourceManager.GetString("SettingsAccountedIn", resourceCulture);
            }
        }
        
        public static string SettingsAccountedInMph {
            get {
                return ResourceManager.GetString("SettingsAccountedInMph", resourceCulture);
            }
        }
        
        public static string SettingsAccountedInPh {
            get {
                return ResourceManager.GetString("SettingsAccountedInPh", resourceCulture);
            }
        }
        
        public static string SettingsAdress {
            get {
                return ResourceManager.GetString("SettingsAdress", resourceCulture);
            }
        }
        
        public static string SettingsAllowAutomaticPrint {
            get {
                return ResourceManager.GetString("SettingsAllowAutomaticPrint", resourceCulture);
            }
        }
        
        public static string SettingsAreBatchesEnabledTitle {
            get {
                return ResourceManager.GetString("SettingsAreBatchesEnabledTitle", resourceCulture);
            }
        }
        
        public static string SettingsAreSerialNumbersEnabledTitle {
            get {
                return ResourceManager.GetString("SettingsAreSerialNumbersEnabledTitle", resourceCulture);
            }
        }
        
        public static string SettingsAutomaticPrint {
            get {
                return ResourceManager.GetString("SettingsAutomaticPrint", resourceCulture);
            }
        }
        
        public static string SettingsBankAccount {
            get {
                return ResourceManager.GetString("SettingsBankAccount", resourceCulture);
            }
        }
        
        public static string SettingsBasicInfo {
            get {
                return ResourceManager.GetString("SettingsBasicInfo", resourceCulture);
            }
        }
        
        public static string SettingsCashRegister {
            get {
                return ResourceManager.GetString("SettingsCashRegister", resourceCulture);
            }
        }
        
        public static string SettingsCity {
            get {
                return ResourceManager.GetString("SettingsCity", resourceCulture);
            }
        }
        
        public static string SettingsCompany {
            get {
                return ResourceManager.GetString("SettingsCompany", resourceCulture);
            }
        }
        
        public static string SettingsConstantSymbolForLiabilities {
            get {
                return ResourceManager.GetString("SettingsConstantSymbolForLiabilities", resourceCulture);
            }
        }
        
        public static string SettingsConstantSymbolForReceivables {
            get {
                return ResourceManager.GetString("SettingsConstantSymbolForReceivables", resourceCulture);
            }
        }
        
        public static string SettingsContacts {
            get {
                return ResourceManager.GetString("SettingsContacts", resourceCulture);
            }
        }
        
        public static string SettingsCountOfPrintedCharsOnRow {
            get {
                return ResourceManager.GetString("SettingsCountOfPrintedCharsOnRow", resourceCulture);
            }
        }
        
        public static string SettingsCountry {
            get {
                return ResourceManager.GetString("SettingsCountry", resourceCulture);
            }
        }
        
        public static string SettingsDefaultPrinter {
            get {
                return ResourceManager.GetString("SettingsDefaultPrinter", resourceCulture);
            }
        }
        
        public static string SettingsDIC {
            get {
                return ResourceManager.GetString("SettingsDIC", resourceCulture);
            }
        }
        
        public static string SettingsDivisionOfDocumentsTitle {
            get {
                return ResourceManager.GetString("SettingsDivisionOfDocumentsTitle", resourceCulture);
            }
        }
        
        public static string SettingsDPH {
            get {
                return ResourceManager.GetString("SettingsDPH", resourceCulture);
            }
        }
        
        public static string SettingsDueDateForLiabilities {
            get {
                return ResourceManager.GetString("SettingsDueDateForLiabilities", resourceCulture);
            }
        }
        
        public static string SettingsDueDateForReceivables {
            get {
                return ResourceManager.GetString("SettingsDueDateForReceivables", resourceCulture);
            }
        }
        
        public static string SettingsEmail {
            get {
                return ResourceManager.GetString("SettingsEmail", resourceCulture);
            }
        }
        
        public static string SettingsEmailCopy {
            get {
                return ResourceManager.GetString("SettingsEmailCopy", resourceCulture);
            }
        }
        
        public static string SettingsEmailCopyHidden {
            get {
                return ResourceManager.GetString("SettingsEmailCopyHidden", resourceCulture);
            }
        }
        
        public static string SettingsEmailText {
            get {
                return ResourceManager.GetString("SettingsEmailText", resourceCulture);
            }
        }
        
        public static string SettingsExpenseCashTransactionTitle {
            get {
                return ResourceManager.GetString("SettingsExpenseCashTransactionTitle", resourceCulture);
            }
        }
        
        public static string SettingsIC {
            get {
                return ResourceManager.GetString("SettingsIC", resourceCulture);
            }
        }
        
        public static string SettingsIsActivityUsedTitle {
            get {
                return ResourceManager.GetString("SettingsIsActivityUsedTitle", resourceCulture);
            }
        }
        
        public static string SettingsIsCentreUsedTitle {
            get {
                return ResourceManager.GetString("SettingsIsCentreUsedTitle", resourceCulture);
            }
        }
        
        public static string SettingsIsContractUsedTitle {
            get {
                return ResourceManager.GetString("SettingsIsContractUsedTitle", resourceCulture);
            }
        }
        
        public static string SettingsIsDocumentSynchronizationToPhEnabledFalse {
            get {
                return ResourceManager.GetString("SettingsIsDocumentSynchronizationToPhEnabledFalse", resourceCulture);
            }
        }
        
        public static string SettingsIsDocumentSynchronizationToPhEnabledTitle {
            get {
                return ResourceManager.GetString("SettingsIsDocumentSynchronizationToPhEnabledTitle", resourceCulture);
            }
        }
        
        public static string SettingsIsDocumentSynchronizationToPhEnabledTrue {
            get {
                return ResourceManager.GetString("SettingsIsDocumentSynchronizationToPhEnabledTrue", resourceCulture);
            }
        }
        
        public static string SettingsIsIssuedOfferSynchronizationToPhEnabledTitle {
            get {
                return ResourceManager.GetString("SettingsIsIssuedOfferSynchronizationToPhEnabledTitle", resourceCulture);
            }
        }
        
        public static string SettingsIssuedInvoiceDefaultText {
            get {
                return ResourceManager.GetString("SettingsIssuedInvoiceDefaultText", resourceCulture);
            }
        }
        
        public static string SettingsLogo {
            get {
                return ResourceManager.GetString("SettingsLogo", resourceCulture);
            }
        }
        
        public static string SettingsLogoAndStamp {
            get {
                return ResourceManager.GetString("SettingsLogoAndStamp", resourceCulture);
            }
        }
        
        public static string SettingsMobilePhone {
            get {
                return ResourceManager.GetString("SettingsMobilePhone", resourceCulture);
            }
        }
        
        public static string SettingsNoSupportedRegistrationNumberInfo {
            get {
                return ResourceManager.GetString("SettingsNoSupportedRegistrationNumberInfo", resourceCulture);
            }
        }
        
        public static string SettingsOthers {
            get {
                return ResourceManager.GetString("SettingsOthers", resourceCulture);
            }
        }
        
        public static string SettingsPayerType {
            get {
                return ResourceManager.GetString("SettingsPayerType", resourceCulture);
            }
        }
        
        public static string SettingsPayment {
            get {
                return ResourceManager.GetString("SettingsPayment", resourceCulture);
            }
        }
        
        public static string SettingsPaymentType {
            get {
                return ResourceManager.GetString("SettingsPaymentType", resourceCulture);
            }
        }
        
        public static string SettingsPaymentTypeForSaleVoucher {
            get {
                return ResourceManager.GetString("SettingsPaymentTypeForSaleVoucher", resourceCulture);
            }
        }
        
        public static string SettingsPhone {
            get {
                return ResourceManager.GetString("SettingsPhone", resourceCulture);
            }
        }
        
        public static string SettingsPrint {
            get {
                return ResourceManager.GetString("SettingsPrint", resourceCulture);
            }
        }
        
        public static string SettingsPrintCashDrawerOpening {
            get {
                return ResourceManager.GetString("SettingsPrintCashDrawerOpening", resourceCulture);
            }
        }
        
        public static string SettingsPrintCutPaper {
            get {
                return ResourceManager.GetString("SettingsPrintCutPaper", resourceCulture);
            }
        }
        
        public static string SettingsPrintDiacritics {
            get {
                return ResourceManager.GetString("SettingsPrintDiacritics", resourceCulture);
            }
        }
        
        public static string SettingsPrintDoNotCutPaper {
            get {
                return ResourceManager.GetString("SettingsPrintDoNotCutPaper", resourceCulture);
            }
        }
        
        public static string SettingsPrintDoNotOpenCashDrawer {
            get {
                return ResourceManager.GetString("SettingsPrintDoNotOpenCashDrawer", resourceCulture);
            }
        }
        
        public static string SettingsPrintEmail {
            get {
                return ResourceManager.GetString("SettingsPrintEmail", resourceCulture);
            }
        }
        
        public static string SettingsPrinterSectionTitle {
            get {
                return ResourceManager.GetString("SettingsPrinterSectionTitle", resourceCulture);
            }
        }
        
        public static string SettingsPrintIsDocumentItemNotePrinted {
            get {
                return ResourceManager.GetString("SettingsPrintIsDocumentItemNotePrinted", resourceCulture);
            }
        }
        
        public static string SettingsPrintIsItemTemplateCodePrinted {
            get {
                return ResourceManager.GetString("SettingsPrintIsItemTemplateCodePrinted", resourceCulture);
            }
        }
        
        public static string SettingsPrintIsItemTemplateDescriptionPrinted {
            get {
                return ResourceManager.GetString("SettingsPrintIsItemTemplateDescriptionPrinted", resourceCulture);
            }
        }
        
        public static string SettingsPrintItemTemplateChild {
            get {
                return ResourceManager.GetString("SettingsPrintItemTemplateChild", resourceCulture);
            }
        }
        
        public static string SettingsPrintNumberOfAppendedEmptyLines {
            get {
                return ResourceManager.GetString("SettingsPrintNumberOfAppendedEmptyLines", resourceCulture);
            }
        }
        
        public static string SettingsPrintOpenCashDrawer {
            get {
                return ResourceManager.GetString("SettingsPrintOpenCashDrawer", resourceCulture);
            }
        }
        
        public static string SettingsPrintPaperCutting {
            get {
                return ResourceManager.GetString("SettingsPrintPaperCutting", resourceCulture);
            }
        }
        
        public static string SettingsPrintQRCode {
            get {
                return ResourceManager.GetString("SettingsPrintQRCode", resourceCulture);
            }
        }
        
        public static string SettingsPrintSettingsSectionTitle {
            get {
                return ResourceManager.GetString("SettingsPrintSettingsSectionTitle", resourceCulture);
            }
        }
        
        public static string SettingsPrintTimeoutAfterPrint {
            get {
                return ResourceManager.GetString("SettingsPrintTimeoutAfterPrint", resourceCulture);
            }
        }
        
        public static string SettingsPrintWithoutDiacritics {
            get {
                return ResourceManager.GetString("SettingsPrintWithoutDiacritics", resourceCulture);
            }
        }
        
        public static string SettingsReceiptCashTransactionTitle {
            get {
                return ResourceManager.GetString("SettingsReceiptCashTransactionTitle", resourceCulture);
            }
        }
        
        public static string SettingsReceivedInvoiceDefaultText {
            get {
                return ResourceManager.GetString("SettingsReceivedInvoiceDefaultText", resourceCulture);
            }
        }
        
        public static string SettingsSaleIsDocumentItemsGroupingAllowedTitle {
            get {
                return ResourceManager.GetString("SettingsSaleIsDocumentItemsGroupingAllowedTitle", resourceCulture);
            }
        }
        
        public static string SettingsSaleRegistrationLabel {
            get {
                return ResourceManager.GetString("SettingsSaleRegistrationLabel", resourceCulture);
            }
        }
        
        public static string SettingsSaleRegistrationTitle {
            get {
                return ResourceManager.GetString("SettingsSaleRegistrationTitle", resourceCulture);
            }
        }
        
        public static string SettingsSaleStocksTitle {
            get {
                return ResourceManager.GetString("SettingsSaleStocksTitle", resourceCulture);
            }
        }
        
        public static string SettingsSetText {
            get {
                return ResourceManager.GetString("SettingsSetText", resourceCulture);
            }
        }
        
        public static string SettingsStamp {
            get {
                return ResourceManager.GetString("SettingsStamp", resourceCulture);
            }
        }
        
        public static string SettingsStreet {
            get {
                return ResourceManager.GetString("SettingsStreet", resourceCulture);
            }
        }
        
        public static string SettingsSynchronization {
            get {
                return ResourceManager.GetString("SettingsSynchronization", resourceCulture);
            }
        }
        
        public static string SettingsTextFooterForPrintTitle {
            get {
                return ResourceManager.GetString("SettingsTextFooterForPrintTitle", resourceCulture);
            }
        }
        
        public static string SettingsTextIssueSlipText {
            get {
                return ResourceManager.GetString("SettingsTextIssueSlipText", resourceCulture);
            }
        }
        
        public static string SettingsTextPR {
            get {
                return ResourceManager.GetString("SettingsTextPR", resourceCulture);
            }
        }
        
        public static string SettingsTextRegister {
            get {
                return ResourceManager.GetString("SettingsTextRegister", resourceCulture);
            }
        }
        
        public static string SettingsTextRegisterInEnglish {
            get {
                return ResourceManager.GetString("SettingsTextRegisterInEnglish", resourceCulture);
            }
        }
        
        public static string SettingsTexts {
            get {
                return ResourceManager.GetString("SettingsTexts", resourceCulture);
            }
        }
        
        public static string SettingsTextWarning {
            get {
                return ResourceManager.GetString("SettingsTextWarning", resourceCulture);
            }
        }
        
        public static string SettingsTextWarningInEnglish {
            get {
                return ResourceManager.GetString("SettingsTextWarningInEnglish", resourceCulture);
            }
        }
        
        public static string SettingsTextZaloha {
            get {
                return ResourceManager.GetString("SettingsTextZaloha", resourceCulture);
            }
        }
        
        public static string SettingsTitle {
            get {
                return ResourceManager.GetString("SettingsTitle", resourceCulture);
            }
        }
        
        public static string SettingsTransferOfItemsForAdvanceInvoiceTaxDocument {
            get {
                return ResourceManager.GetString("SettingsTransferOfItemsForAdvanceInvoiceTaxDocument", resourceCulture);
            }
        }
        
        public static string SettingsTransferOfItemsForAdvanceInvoiceTaxDocumentIsDisabled {
            get {
                return ResourceManager.GetString("SettingsTransferOfItemsForAdvanceInvoiceTaxDocumentIsDisabled", resourceCulture);
            }
        }
        
        public static string SettingsTransferOfItemsForAdvanceInvoiceTaxDocumentIsEnabled {
            get {
                return ResourceManager.GetString("SettingsTransferOfItemsForAdvanceInvoiceTaxDocumentIsEnabled", resourceCulture);
            }
        }
        
        public static string SettingsVatRate {
            get {
                return ResourceManager.GetString("SettingsVatRate", resourceCulture);
            }
        }
        
        public static string SettingsWeb {
            get {
                return ResourceManager.GetString("SettingsWeb", resourceCulture);
            }
        }
        
        public static string SettingsZalohy {
            get {
                return ResourceManager.GetString("SettingsZalohy", resourceCulture);
            }
        }
        
        public static string SettingsZIP {
            get {
                return ResourceManager.GetString("SettingsZIP", resourceCulture);
            }
        }
        
        public static string ShowAdvanceInvoiceDetail {
            get {
                return ResourceManager.GetString("ShowAdvanceInvoiceDetail", resourceCulture);
            }
        }
        
        public static string ShowInvoiceDetail {
            get {
                return ResourceManager.GetString("ShowInvoiceDetail", resourceCulture);
            }
        }
        
        public static string ShowIssuedAdvanceInvoice {
            get {
                return ResourceManager.GetString("ShowIssuedAdvanceInvoice", resourceCulture);
            }
        }
        
        public static string ShowIssuedInvoice {
            get {
                return ResourceManager.GetString("ShowIssuedInvoice", resourceCulture);
            }
        }
        
        public static string ShowIssuedOffer {
            get {
                return ResourceManager.GetString("ShowIssuedOffer", resourceCulture);
            }
        }
        
        public static string ShowIssuedOfferNumber {
            get {
                return ResourceManager.GetString("ShowIssuedOfferNumber", resourceCulture);
            }
        }
        
        public static string ShowIssueSlip {
            get {
                return ResourceManager.GetString("ShowIssueSlip", resourceCulture);
            }
        }
        
        public static string ShowIssueSlipDetailNumber {
            get {
                return ResourceManager.GetString("ShowIssueSlipDetailNumber", resourceCulture);
            }
        }
        
        public static string ShowItemTemplateInStock {
            get {
                return ResourceManager.GetString("ShowItemTemplateInStock", resourceCulture);
            }
        }
        
        public static string ShowOnlyAvailableRegistrationNumbers {
            get {
                return ResourceManager.GetString("ShowOnlyAvailableRegistrationNumbers", resourceCulture);
            }
        }
        
        public static string ShowPaymentConfirmation {
            get {
                return ResourceManager.GetString("ShowPaymentConfirmation", resourceCulture);
            }
        }
        
        public static string ShowReceivedOrder {
            get {
                return ResourceManager.GetString("ShowReceivedOrder", resourceCulture);
            }
        }
        
        public static string ShowReceivedOrderDetail {
            get {
                return ResourceManager.GetString("ShowReceivedOrderDetail", resourceCulture);
            }
        }
        
        public static string ShowReceivedOrderDetailNumber {
            get {
                return ResourceManager.GetString("ShowReceivedOrderDetailNumber", resourceCulture);
            }
        }
        
        public static string ShowRelatedInvoice {
            get {
                return ResourceManager.GetString("ShowRelatedInvoice", resourceCulture);
            }
        }
        
        public static string ShowSaleVoucher {
            get {
                return ResourceManager.GetString("ShowSaleVoucher", resourceCulture);
            }
        }
        
        public static string ShowSaleVoucherDetailNumber {
            get {
                return ResourceManager.GetString("ShowSaleVoucherDetailNumber", resourceCulture);
            }
        }
        
        public static string SomeDocumentItemsDoNotHaveCompletedQuantityAndUnitPrice {
            get {
                return ResourceManager.GetString("SomeDocumentItemsDoNotHaveCompletedQuantityAndUnitPrice", resourceCulture);
            }
        }
        
        public static string SomeDocumentsWereSyncingWithErrorTheErrorDetailCanBeFoundOnDocumentsInSynchronizationDetail {
            get {
                return ResourceManager.GetString("SomeDocumentsWereSyncingWithErrorTheErrorDetailCanBeFoundOnDocumentsInSynchronizationDetail", resourceCulture);
            }
        }
        
        public static string SomeItemsDoesNotHaveRegistrationNumberContentFilled {
            get {
                return ResourceManager.GetString("SomeItemsDoesNotHaveRegistrationNumberContentFilled", resourceCulture);
            }
        }
    }
}
