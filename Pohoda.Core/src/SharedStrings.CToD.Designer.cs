namespace Pohoda.Core {
    public partial class SharedStrings {
        
        public static string CannotDeleteLiquidatedInvoice {
            get {
                return ResourceManager.GetString("CannotDeleteLiquidatedInvoice", resourceCulture);
            }
        }
        
        public static string CannotDeleteLiquidatedReceivedInvoice {
            get {
                return ResourceManager.GetString("CannotDeleteLiquidatedReceivedInvoice", resourceCulture);
            }
        }
        
        public static string CannotEditDocumentBecauseItsStatusVerificationOnApiFailed {
            get {
                return ResourceManager.GetString("CannotEditDocumentBecauseItsStatusVerificationOnApiFailed", resourceCulture);
            }
        }
        
        public static string CannotEnterMoreSamePaymentsNotSuccessfullySentToTerminal {
            get {
                return ResourceManager.GetString("CannotEnterMoreSamePaymentsNotSuccessfullySentToTerminal", resourceCulture);
            }
        }
        
        public static string CanNotFindAssociatedDocumentOrHaveRestrictedAccessToThatRecord {
            get {
                return ResourceManager.GetString("CanNotFindAssociatedDocumentOrHaveRestrictedAccessToThatRecord", resourceCulture);
            }
        }
        
        public static string CannotMakeVideoCallPemissionDenied {
            get {
                return ResourceManager.GetString("CannotMakeVideoCallPemissionDenied", resourceCulture);
            }
        }
        
        public static string CannotOpenRegistrationNumberTransferAgendaDueToDeletedItemTemplate {
            get {
                return ResourceManager.GetString("CannotOpenRegistrationNumberTransferAgendaDueToDeletedItemTemplate", resourceCulture);
            }
        }
        
        public static string CanNotPerformRequestedOperationBecauseSynchronizationIsInProgress {
            get {
                return ResourceManager.GetString("CanNotPerformRequestedOperationBecauseSynchronizationIsInProgress", resourceCulture);
            }
        }
        
        public static string CannotPrintToEkasaPrinterBecauseItWasExportedToPohoda {
            get {
                return ResourceManager.GetString("CannotPrintToEkasaPrinterBecauseItWasExportedToPohoda", resourceCulture);
            }
        }
        
        public static string CannotSaveDocumentBecauseCannotDetermineNumericalSeries {
            get {
                return ResourceManager.GetString("CannotSaveDocumentBecauseCannotDetermineNumericalSeries", resourceCulture);
            }
        }
        
        public static string CannotShowDeductedInvoiceBecauseNotImported {
            get {
                return ResourceManager.GetString("CannotShowDeductedInvoiceBecauseNotImported", resourceCulture);
            }
        }
        
        public static string CannotTransferNumericalSeriesNoInternetConnection {
            get {
                return ResourceManager.GetString("CannotTransferNumericalSeriesNoInternetConnection", resourceCulture);
            }
        }
        
        public static string CannotTransferUnsynchronizedIssuedOfferToReceivedOrder {
            get {
                return ResourceManager.GetString("CannotTransferUnsynchronizedIssuedOfferToReceivedOrder", resourceCulture);
            }
        }
        
        public static string CannotTransferUnsynchronizedIssueSlipToInvoice {
            get {
                return ResourceManager.GetString("CannotTransferUnsynchronizedIssueSlipToInvoice", resourceCulture);
            }
        }
        
        public static string CannotTransferUnsynchronizedOrderToInvoice {
            get {
                return ResourceManager.GetString("CannotTransferUnsynchronizedOrderToInvoice", resourceCulture);
            }
        }
        
        public static string CannotTransferUnsynchronizedReceivedOrderToIssueSlip {
            get {
                return ResourceManager.GetString("CannotTransferUnsynchronizedReceivedOrderToIssueSlip", resourceCulture);
            }
        }
        
        public static string CannotTransferUnsynchronizedReceivedOrderToSaleVoucher {
            get {
                return ResourceManager.GetString("CannotTransferUnsynchronizedReceivedOrderToSaleVoucher", resourceCulture);
            }
        }
        
        public static string CannotVerifyStockLevelNoInternetConnection {
            get {
                return ResourceManager.GetString("CannotVerifyStockLevelNoInternetConnection", resourceCulture);
            }
        }
        
        public static string CannotVerifyStockLevelNoInternetConnectionDuringCopying {
            get {
                return ResourceManager.GetString("CannotVerifyStockLevelNoInternetConnectionDuringCopying", resourceCulture);
            }
        }
        
        public static string CannotVerifyStockLevelNoInternetConnectionDuringDelete {
            get {
                return ResourceManager.GetString("CannotVerifyStockLevelNoInternetConnectionDuringDelete", resourceCulture);
            }
        }
        
        public static string CashOnDelivery {
            get {
                return ResourceManager.GetString("CashOnDelivery", resourceCulture);
            }
        }
        
        public static string CashRegister {
            get {
                return ResourceManager.GetString("CashRegister", resourceCulture);
            }
        }
        
        public static string CashRegisterActivityTitle {
            get {
                return ResourceManager.GetString("CashRegisterActivityTitle", resourceCulture);
            }
        }
        
        public static string CashRegisterCancellationDate {
            get {
                return ResourceManager.GetString("CashRegisterCancellationDate", resourceCulture);
            }
        }
        
        public static string CashRegisterCode {
            get {
                return ResourceManager.GetString("CashRegisterCode", resourceCulture);
            }
        }
        
        public static string CashRegisterDefault {
            get {
                return ResourceManager.GetString("CashRegisterDefault", resourceCulture);
            }
        }
        
        public static string CashRegisterDefaultLong {
            get {
                return ResourceManager.GetString("CashRegisterDefaultLong", resourceCulture);
            }
        }
        
        public static string CashRegisterOffer {
            get {
                return ResourceManager.GetString("CashRegisterOffer", resourceCulture);
            }
        }
        
        public static string CashRegisterOfferLong {
            get {
                return ResourceManager.GetString("CashRegisterOfferLong", resourceCulture);
            }
        }
        
        public static string CashRegisterTitle {
            get {
                return ResourceManager.GetString("CashRegisterTitle", resourceCulture);
            }
        }
        
        public static string CashTransaction {
            get {
                return ResourceManager.GetString("CashTransaction", resourceCulture);
            }
        }
        
        public static string CashTransactionAddInvoiceLiquidation {
            get {
                return ResourceManager.GetString("CashTransactionAddInvoiceLiquidation", resourceCulture);
            }
        }
        
        public static string CashTransactionDocumentNumber {
            get {
                return ResourceManager.GetString("CashTransactionDocumentNumber", resourceCulture);
            }
        }
        
        public static string CashTransactionInvoicePickerDialogAmountToPay {
            get {
                return ResourceManager.GetString("CashTransactionInvoicePickerDialogAmountToPay", resourceCulture);
            }
        }
        
        public static string CashTransactionInvoicePickerDialogCurrency {
            get {
                return ResourceManager.GetString("CashTransactionInvoicePickerDialogCurrency", resourceCulture);
            }
        }
        
        public static string CashTransactionInvoicePickerDialogForPay {
            get {
                return ResourceManager.GetString("CashTransactionInvoicePickerDialogForPay", resourceCulture);
            }
        }
        
        public static string CashTransactionInvoicePickerDialogRemainingAmount {
            get {
                return ResourceManager.GetString("CashTransactionInvoicePickerDialogRemainingAmount", resourceCulture);
            }
        }
        
        public static string CashTransactionInvoicePickerDialogTotalAmount {
            get {
                return ResourceManager.GetString("CashTransactionInvoicePickerDialogTotalAmount", resourceCulture);
            }
        }
        
        public static string CashTransactionTextDelete {
            get {
                return ResourceManager.GetString("CashTransactionTextDelete", resourceCulture);
            }
        }
        
        public static string CashTransactionTitle {
            get {
                return ResourceManager.GetString("CashTransactionTitle", resourceCulture);
            }
        }
        
        public static string Centre {
            get {
                return ResourceManager.GetString("Centre", resourceCulture);
            }
        }
        
        public static string CentreAndActivitySetDialogTitle {
            get {
                return ResourceManager.GetString("CentreAndActivitySetDialogTitle", resourceCulture);
            }
        }
        
        public static string CentreOrActivityDiffers {
            get {
                return ResourceManager.GetString("CentreOrActivityDiffers", resourceCulture);
            }
        }
        
        public static string CertificateNotSelected {
            get {
                return ResourceManager.GetString("CertificateNotSelected", resourceCulture);
            }
        }
        
        public static string ChangeCompanyDialogText {
            get {
                return ResourceManager.GetString("ChangeCompanyDialogText", resourceCulture);
            }
        }
        
        public static string ChooseDocumentsWithSameBusinessPartner {
            get {
                return ResourceManager.GetString("ChooseDocumentsWithSameBusinessPartner", resourceCulture);
            }
        }
        
        public static string ChooseDocumentsWithSameSupplier {
            get {
                return ResourceManager.GetString("ChooseDocumentsWithSameSupplier", resourceCulture);
            }
        }
        
        public static string ChooseLiquidationType {
            get {
                return ResourceManager.GetString("ChooseLiquidationType", resourceCulture);
            }
        }
        
        public static string CloneOnlineError {
            get {
                return ResourceManager.GetString("CloneOnlineError", resourceCulture);
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        public static string CloseApplication {
            get {
                return ResourceManager.GetString("CloseApplication", resourceCulture);
            }
        }
        
        public static string CodeEanPlu {
            get {
                return ResourceManager.GetString("CodeEanPlu", resourceCulture);
            }
        }
        
        public static string CommunicationSettingsWithPaymentTerminal {
            get {
                return ResourceManager.GetString("CommunicationSettingsWithPaymentTerminal", resourceCulture);
            }
        }
        
        public static string CommunicationWithServerFailed {
            get {
                return ResourceManager.GetString("CommunicationWithServerFailed", resourceCulture);
            }
        }
        
        public static string CommunicationWithServerFailedCheckYourInternetConnectionAndTryAgain {
            get {
                return ResourceManager.GetString("CommunicationWithServerFailedCheckYourInternetConnectionAndTryAgain", resourceCulture);
            }
        }
        
        public static string CompanyDeleted {
            get {
                return ResourceManager.GetString("CompanyDeleted", resourceCulture);
            }
        }
        
        public static string CompanyLoginError {
            get {
                return ResourceManager.GetString("CompanyLoginError", resourceCulture);
            }
        }
        
        public static string CompanyNoNumericalSerie {
            get {
                return ResourceManager.GetString("CompanyNoNumericalSerie", resourceCulture);
            }
        }
        
        public static string CompanyNotFound {
            get {
                return ResourceManager.GetString("CompanyNotFound", resourceCulture);
            }
        }
        
        public static string CompanyNotFoundYouWillBeAutomaticallyLoggedOut {
            get {
                return ResourceManager.GetString("CompanyNotFoundYouWillBeAutomaticallyLoggedOut", resourceCulture);
            }
        }
        
        public static string CompanySelect {
            get {
                return ResourceManager.GetString("CompanySelect", resourceCulture);
            }
        }
        
        public static string Complained {
            get {
                return ResourceManager.GetString("Complained", resourceCulture);
            }
        }
        
        public static string ComplaintQuantity {
            get {
                return ResourceManager.GetString("ComplaintQuantity", resourceCulture);
            }
        }
        
        public static string ConfirmAndStartCompleteSynchronization {
            get {
                return ResourceManager.GetString("ConfirmAndStartCompleteSynchronization", resourceCulture);
            }
        }
        
        public static string ConfirmationPayment {
            get {
                return ResourceManager.GetString("ConfirmationPayment", resourceCulture);
            }
        }
        
        public static string ConfirmReceiptOfOrder {
            get {
                return ResourceManager.GetString("ConfirmReceiptOfOrder", resourceCulture);
            }
        }
        
        public static string ConfirmWaherouseSelection {
            get {
                return ResourceManager.GetString("ConfirmWaherouseSelection", resourceCulture);
            }
        }
        
        public static string ConnectionTest {
            get {
                return ResourceManager.GetString("ConnectionTest", resourceCulture);
            }
        }
        
        public static string ConnectionTimedOut {
            get {
                return ResourceManager.GetString("ConnectionTimedOut", resourceCulture);
            }
        }
        
        public static string ConsentToSend {
            get {
                return ResourceManager.GetString("ConsentToSend", resourceCulture);
            }
        }
        
        public static string Continue {
            get {
                return ResourceManager.GetString("Continue", resourceCulture);
            }
        }
        
        public static string Contract {
            get {
                return ResourceManager.GetString("Contract", resourceCulture);
            }
        }
        
        public static string CopyDocumentCannotLoadNumericalSeries {
            get {
                return ResourceManager.GetString("CopyDocumentCannotLoadNumericalSeries", resourceCulture);
            }
        }
        
        public static string CopyDocumentNoInternet {
            get {
                return ResourceManager.GetString("CopyDocumentNoInternet", resourceCulture);
            }
        }
        
        public static string CopyDocumentNoNumericalSerieNoInternet {
            get {
                return ResourceManager.GetString("CopyDocumentNoNumericalSerieNoInternet", resourceCulture);
            }
        }
        
        public static string CopyInfoNeeded {
            get {
                return ResourceManager.GetString("CopyInfoNeeded", resourceCulture);
            }
        }
        
        public static string CorrectedDocumentGuid {
            get {
                return ResourceManager.GetString("CorrectedDocumentGuid", resourceCulture);
            }
        }
        
        public static string CouldNotVerifyLicenseBecauseOfDateShiftedBack {
            get {
                return ResourceManager.GetString("CouldNotVerifyLicenseBecauseOfDateShiftedBack", resourceCulture);
            }
        }
        
        public static string CouldNotVerifyLicenseFromApi {
            get {
                return ResourceManager.GetString("CouldNotVerifyLicenseFromApi", resourceCulture);
            }
        }
        
        public static string Coupon {
            get {
                return ResourceManager.GetString("Coupon", resourceCulture);
            }
        }
        
        public static string CreateAdvanceInvoiceTaxDocumentForPaymentDisabled {
            get {
                return ResourceManager.GetString("CreateAdvanceInvoiceTaxDocumentForPaymentDisabled", resourceCulture);
            }
        }
        
        public static string CreateAdvanceInvoiceTaxDocumentForPaymentEnabled {
            get {
                return ResourceManager.GetString("CreateAdvanceInvoiceTaxDocumentForPaymentEnabled", resourceCulture);
            }
        }
        
        public static string Created {
            get {
                return ResourceManager.GetString("Created", resourceCulture);
            }
        }
        
        public static string CreateInvoice {
            get {
                return ResourceManager.GetString("CreateInvoice", resourceCulture);
            }
        }
        
        public static string CreateInvoiceButton {
            get {
                return ResourceManager.GetString("CreateInvoiceButton", resourceCulture);
            }
        }
        
        public static string CreatesAdvanceInvoice {
            get {
                return ResourceManager.GetString("CreatesAdvanceInvoice", resourceCulture);
            }
        }
        
        public static string CreatesIssuedInvoice {
            get {
                return ResourceManager.GetString("CreatesIssuedInvoice", resourceCulture);
            }
        }
        
        public static string CreatingInvoicesFromTemplate {
            get {
                return ResourceManager.GetString("CreatingInvoicesFromTemplate", resourceCulture);
            }
        }
        
        public static string CTItemShowInvoice {
            get {
                return ResourceManager.GetString("CTItemShowInvoice", resourceCulture);
            }
        }
        
        public static string CTPayAddInfo {
            get {
                return ResourceManager.GetString("CTPayAddInfo", resourceCulture);
            }
        }
        
        public static string CTPayClose {
            get {
                return ResourceManager.GetString("CTPayClose", resourceCulture);
            }
        }
        
        public static string CTPayDocInfoNeeded {
            get {
                return ResourceManager.GetString("CTPayDocInfoNeeded", resourceCulture);
            }
        }
        
        public static string CTPayDocNotValid {
            get {
                return ResourceManager.GetString("CTPayDocNotValid", resourceCulture);
            }
        }
        
        public static string CTPayFinished {
            get {
                return ResourceManager.GetString("CTPayFinished", resourceCulture);
            }
        }
        
        public static string Currency {
            get {
                return ResourceManager.GetString("Currency", resourceCulture);
            }
        }
        
        public static string CurrencyExchangeRate {
            get {
                return ResourceManager.GetString("CurrencyExchangeRate", resourceCulture);
            }
        }
        
        public static string CurrencyExchangeRateQuantity {
            get {
                return ResourceManager.GetString("CurrencyExchangeRateQuantity", resourceCulture);
            }
        }
        
        public static string CurrencyTableIsEmpty {
            get {
                return ResourceManager.GetString("CurrencyTableIsEmpty", resourceCulture);
            }
        }
        
        public static string CurrencyTableIsEmptyDocumentDetail {
            get {
                return ResourceManager.GetString("CurrencyTableIsEmptyDocumentDetail", resourceCulture);
            }
        }
        
        public static string CurrentAuthenticationExpiredYouWillBeLoggedOut {
            get {
                return ResourceManager.GetString("CurrentAuthenticationExpiredYouWillBeLoggedOut", resourceCulture);
            }
        }
        
        public static string CurrentYear {
            get {
                return ResourceManager.GetString("CurrentYear", resourceCulture);
            }
        }
        
        public static string CustomApiUrl {
            get {
                return ResourceManager.GetString("CustomApiUrl", resourceCulture);
            }
        }
        
        public static string CustomerId {
            get {
                return ResourceManager.GetString("CustomerId", resourceCulture);
            }
        }
        
        public static string CustomerSupport {
            get {
                return ResourceManager.GetString("CustomerSupport", resourceCulture);
            }
        }
        
        public static string CustomerSupportCaption {
            get {
                return ResourceManager.GetString("CustomerSupportCaption", resourceCulture);
            }
        }
        
        public static string CustomerSupportPhone {
            get {
                return ResourceManager.GetString("CustomerSupportPhone", resourceCulture);
            }
        }
        
        public static string CustomLimits {
            get {
                return ResourceManager.GetString("CustomLimits", resourceCulture);
            }
        }
        
        public static string DailyClosing {
            get {
                return ResourceManager.GetString("DailyClosing", resourceCulture);
            }
        }
        
        public static string DailyClosingIsRequired {
            get {
                return ResourceManager.GetString("DailyClosingIsRequired", resourceCulture);
            }
        }
        
        public static string DailyClosingReportForDayHasAlreadyBeenPerformed {
            get {
                return ResourceManager.GetString("DailyClosingReportForDayHasAlreadyBeenPerformed", resourceCulture);
            }
        }
        
        public static string DailyContinuousClosing {
            get {
                return ResourceManager.GetString("DailyContinuousClosing", resourceCulture);
            }
        }
        
        public static string DailyExchangeRate {
            get {
                return ResourceManager.GetString("DailyExchangeRate", resourceCulture);
            }
        }
        
        public static string DailyReportForDayHasNotBeenPrintedYetDoYouWantToPrintIt {
            get {
                return ResourceManager.GetString("DailyReportForDayHasNotBeenPrintedYetDoYouWantToPrintIt", resourceCulture);
            }
        }
        
        public static string DataOnSubjectWithdrawnFromSystemIsDifferentFromThoseAlreadyEntered {
            get {
                return ResourceManager.GetString("DataOnSubjectWithdrawnFromSystemIsDifferentFromThoseAlreadyEntered", resourceCulture);
            }
        }
        
        public static string DateDue {
            get {
                return ResourceManager.GetString("DateDue", resourceCulture);
            }
        }
        
        public static string DateDueTitle {
            get {
                return ResourceManager.GetString("DateDueTitle", resourceCulture);
            }
        }
        
        public static string DateOfRegistrationTitle {
            get {
                return ResourceManager.GetString("DateOfRegistrationTitle", resourceCulture);
            }
        }
        
        public static string DateToCanNotBeLessThanDateFrom {
            get {
                return ResourceManager.GetString("DateToCanNotBeLessThanDateFrom", resourceCulture);
            }
        }
        
        public static string Day {
            get {
                return ResourceManager.GetString("Day", resourceCulture);
            }
        }
        
        public static string DaysMoreThanFive {
            get {
                return ResourceManager.GetString("DaysMoreThanFive", resourceCulture);
            }
        }
        
        public static string DaysMoreThanOneLessThanFive {
            get {
                return ResourceManager.GetString("DaysMoreThanOneLessThanFive", resourceCulture);
            }
        }
        
        public static string DbMigrationFailed {
            get {
                return ResourceManager.GetString("DbMigrationFailed", resourceCulture);
            }
        }
        
        public static string Deactivate {
            get {
                return ResourceManager.GetString("Deactivate", resourceCulture);
            }
        }
        
        public static string December {
            get {
                return ResourceManager.GetString("December", resourceCulture);
            }
        }
        
        public static string DeductionDeliveryDateTitle {
            get {
                return ResourceManager.GetString("DeductionDeliveryDateTitle", resourceCulture);
            }
        }
        
        public static string DeductionDone {
            get {
                return ResourceManager.GetString("DeductionDone", resourceCulture);
            }
        }
        
        public static string DeductionExist {
            get {
                return ResourceManager.GetString("DeductionExist", resourceCulture);
            }
        }
        
        public static string DeductionExistDownloadFailed {
            get {
                return ResourceManager.GetString("DeductionExistDownloadFailed", resourceCulture);
            }
        }
        
        public static string DeductionLiquidation {
            get {
                return ResourceManager.GetString("DeductionLiquidation", resourceCulture);
            }
        }
        
        public static string DeductionNoInternet {
            get {
                return ResourceManager.GetString("DeductionNoInternet", resourceCulture);
            }
        }
        
        public static string DeductionRemoved {
            get {
                return ResourceManager.GetString("DeductionRemoved", resourceCulture);
            }
        }
        
        public static string DeductionTitleDefault {
            get {
                return ResourceManager.GetString("DeductionTitleDefault", resourceCulture);
            }
        }
        
        public static string DefaultCashTransactionText {
            get {
                return ResourceManager.GetString("DefaultCashTransactionText", resourceCulture);
            }
        }
        
        public static string DefaultCurrencyCode {
            get {
                return ResourceManager.GetString("DefaultCurrencyCode", resourceCulture);
            }
        }
        
        public static string DeleteCashTransactionNoInternetConnection {
            get {
                return ResourceManager.GetString("DeleteCashTransactionNoInternetConnection", resourceCulture);
            }
        }
        
        public static string DeletionInProgress {
            get {
                return ResourceManager.GetString("DeletionInProgress", resourceCulture);
            }
        }
        
        public static string DeliveryAddressDefault {
            get {
                return ResourceManager.GetString("DeliveryAddressDefault", resourceCulture);
            }
        }
        
        public static string DeliveryAddressDefaultLong {
            get {
                return ResourceManager.GetString("DeliveryAddressDefaultLong", resourceCulture);
            }
        }
        
        public static string DemandForPayment {
            get {
                return ResourceManager.GetString("DemandForPayment", resourceCulture);
            }
        }
        
        public static string DestinationDocumentTypeNameText {
            get {
                return ResourceManager.GetString("DestinationDocumentTypeNameText", resourceCulture);
            }
        }
        
        public static string DetailedDescription {
            get {
                return ResourceManager.GetString("DetailedDescription", resourceCulture);
            }
        }
        
        public static string DetailedDescriptionInEnglish {
            get {
                return ResourceManager.GetString("DetailedDescriptionInEnglish", resourceCulture);
            }
        }
        
        public static string DeviceNumericalSeriesInfoLoading {
            get {
                return ResourceManager.GetString("DeviceNumericalSeriesInfoLoading", resourceCulture);
            }
        }
        
        public static string DeviceNumericalSeriesList {
            get {
                return ResourceManager.GetString("DeviceNumericalSeriesList", resourceCulture);
            }
        }
        
        public static string DialogCancelButton {
            get {
                return ResourceManager.GetString("DialogCancelButton", resourceCulture);
            }
        }
        
        public static string DialogCancelCurrencyChange {
            get {
                return ResourceManager.GetString("DialogCancelCurrencyChange", resourceCulture);
            }
        }
        
        public static string DialogCancelDiscard {
            get {
                return ResourceManager.GetString("DialogCancelDiscard", resourceCulture);
            }
        }
        
        public static string DialogCancelTransferIssuedInvoiceToIssuedInvoiceCorrectiveTaxDocument {
            get {
                return ResourceManager.GetString("DialogCancelTransferIssuedInvoiceToIssuedInvoiceCorrectiveTaxDocument", resourceCulture);
            }
        }
        
        public static string DialogChooseActionText {
            get {
                return ResourceManager.GetString("DialogChooseActionText", resourceCulture);
            }
        }
        
        public static string DialogClose {
            get {
                return ResourceManager.GetString("DialogClose", resourceCulture);
            }
        }
        
        public static string DialogConfirmCurrencyChange {
            get {
                return ResourceManager.GetString("DialogConfirmCurrencyChange", resourceCulture);
            }
        }
        
        public static string DialogConfirmDiscard {
            get {
                return ResourceManager.GetString("DialogConfirmDiscard", resourceCulture);
            }
        }
        
        public static string DialogCtNotExits {
            get {
                return ResourceManager.GetString("DialogCtNotExits", resourceCulture);
            }
        }
        
        public static string DialogDeleteDeliveryAddress {
            get {
                return ResourceManager.GetString("DialogDeleteDeliveryAddress", resourceCulture);
            }
        }
        
        public static string DialogDeleteDocument {
            get {
                return ResourceManager.GetString("DialogDeleteDocument", resourceCulture);
            }
        }
        
        public static string DialogDeleteText {
            get {
                return ResourceManager.GetString("DialogDeleteText", resourceCulture);
            }
        }
        
        public static string DialogDeleteTextForRefundedSaleVoucherWhichHasRefundedDocumentItemWithSerialNumber {
            get {
                return ResourceManager.GetString("DialogDeleteTextForRefundedSaleVoucherWhichHasRefundedDocumentItemWithSerialNumber", resourceCulture);
            }
        }
        
        public static string DialogDeleteTitle {
            get {
                return ResourceManager.GetString("DialogDeleteTitle", resourceCulture);
            }
        }
        
        public static string DialogEditTitle {
            get {
                return ResourceManager.GetString("DialogEditTitle", resourceCulture);
            }
        }
        
        public static string DialogItemDelete {
            get {
                return ResourceManager.GetString("DialogItemDelete", resourceCulture);
            }
        }
        
        public static string DialogItemDeleteWithoutText {
            get {
                return ResourceManager.GetString("DialogItemDeleteWithoutText", resourceCulture);
            }
        }
        
        public static string DialogMessageCurrencyChange {
            get {
                return ResourceManager.GetString("DialogMessageCurrencyChange", resourceCulture);
            }
        }
        
        public static string DialogNegativeButton {
            get {
                return ResourceManager.GetString("DialogNegativeButton", resourceCulture);
            }
        }
        
        public static string DialogOkButton {
            get {
                return ResourceManager.GetString("DialogOkButton", resourceCulture);
            }
        }
        
        public static string DialogPositiveButton {
            get {
                return ResourceManager.GetString("DialogPositiveButton", resourceCulture);
            }
        }
        
        public static string DialogStopChangeCompany {
            get {
                return ResourceManager.GetString("DialogStopChangeCompany", resourceCulture);
            }
        }
        
        public static string DialogStopChangeCompanyNo {
            get {
                return ResourceManager.GetString("DialogStopChangeCompanyNo", resourceCulture);
            }
        }
        
        public static string DialogStopChangeCompanyYes {
            get {
                return ResourceManager.GetString("DialogStopChangeCompanyYes", resourceCulture);
            }
        }
        
        public static string DialogTitleCurrencyChange {
            get {
                return ResourceManager.GetString("DialogTitleCurrencyChange", resourceCulture);
            }
        }
        
        public static string DialogTitleEmail {
            get {
                return ResourceManager.GetString("DialogTitleEmail", resourceCulture);
            }
        }
        
        public static string DialogZFDelete {
            get {
                return ResourceManager.GetString("DialogZFDelete", resourceCulture);
            }
        }
        
        public static string DialogZFLiquidation {
            get {
                return ResourceManager.GetString("DialogZFLiquidation", resourceCulture);
            }
        }
        
        public static string DialogZFLiquidationNo {
            get {
                return ResourceManager.GetString("DialogZFLiquidationNo", resourceCulture);
            }
        }
        
        public static string DialogZFLiquidationYes {
            get {
                return ResourceManager.GetString("DialogZFLiquidationYes", resourceCulture);
            }
        }
        
        public static string DialogZFNotExist {
            get {
                return ResourceManager.GetString("DialogZFNotExist", resourceCulture);
            }
        }
        
        public static string Display {
            get {
                return ResourceManager.GetString("Display", resourceCulture);
            }
        }
        
        public static string DisplayRegistrationNumberInStock {
            get {
                return ResourceManager.GetString("DisplayRegistrationNumberInStock", resourceCulture);
            }
        }
        
        public static string DocAddItem {
            get {
                return ResourceManager.GetString("DocAddItem", resourceCulture);
            }
        }
        
        public static string DocAddItemTemplate {
            get {
                return ResourceManager.GetString("DocAddItemTemplate", resourceCulture);
            }
        }
        
        public static string DocAddLiqudationCashTransaction {
            get {
                return ResourceManager.GetString("DocAddLiqudationCashTransaction", resourceCulture);
            }
        }
        
        public static string DocAddLiquidation {
            get {
                return ResourceManager.GetString("DocAddLiquidation", resourceCulture);
            }
        }
        
        public static string DocAddOdpocet {
            get {
                return ResourceManager.GetString("DocAddOdpocet", resourceCulture);
            }
        }
        
        public static string DocAdvanceDeduction {
            get {
                return ResourceManager.GetString("DocAdvanceDeduction", resourceCulture);
            }
        }
        
        public static string DocBankAccount {
            get {
                return ResourceManager.GetString("DocBankAccount", resourceCulture);
            }
        }
        
        public static string DocCashRegister {
            get {
                return ResourceManager.GetString("DocCashRegister", resourceCulture);
            }
        }
        
        public static string DocContractNumber {
            get {
                return ResourceManager.GetString("DocContractNumber", resourceCulture);
            }
        }
        
        public static string DocDateDueError {
            get {
                return ResourceManager.GetString("DocDateDueError", resourceCulture);
            }
        }
        
        public static string DocDateOrderError {
            get {
                return ResourceManager.GetString("DocDateOrderError", resourceCulture);
            }
        }
        
        public static string DocDatePayError {
            get {
                return ResourceManager.GetString("DocDatePayError", resourceCulture);
            }
        }
        
        public static string DocDatePayment {
            get {
                return ResourceManager.GetString("DocDatePayment", resourceCulture);
            }
        }
        
        public static string DocDateTax {
            get {
                return ResourceManager.GetString("DocDateTax", resourceCulture);
            }
        }
        
        public static string DocDefaultValues {
            get {
                return ResourceManager.GetString("DocDefaultValues", resourceCulture);
            }
        }
        
        public static string DocDeleteConfirm {
            get {
                return ResourceManager.GetString("DocDeleteConfirm", resourceCulture);
            }
        }
        
        public static string DocDeliverySame {
            get {
                return ResourceManager.GetString("DocDeliverySame", resourceCulture);
            }
        }
        
        public static string DocDetailItems {
            get {
                return ResourceManager.GetString("DocDetailItems", resourceCulture);
            }
        }
        
        public static string DocDetailTitle {
            get {
                return ResourceManager.GetString("DocDetailTitle", resourceCulture);
            }
        }
        
        public static string DocDocumentNumber {
            get {
                return ResourceManager.GetString("DocDocumentNumber", resourceCulture);
            }
        }
        
        public static string DocEdit {
            get {
                return ResourceManager.GetString("DocEdit", resourceCulture);
            }
        }
        
        public static string DocEditConfirm {
            get {
                return ResourceManager.GetString("DocEditConfirm", resourceCulture);
            }
        }
        
        public static string DocErrorNoBankAccount {
            get {
                return ResourceManager.GetString("DocErrorNoBankAccount", resourceCulture);
            }
        }
        
        public static string DocErrorNoCashRegister {
            get {
                return ResourceManager.GetString("DocErrorNoCashRegister", resourceCulture);
            }
        }
        
        public static string DocHeaderBP {
            get {
                return ResourceManager.GetString("DocHeaderBP", resourceCulture);
            }
        }
        
        public static string DocHeaderDate {
            get {
                return ResourceManager.GetString("DocHeaderDate", resourceCulture);
            }
        }
        
        public static string DocHeaderDateDue {
            get {
                return ResourceManager.GetString("DocHeaderDateDue", resourceCulture);
            }
        }
        
        public static string DocHeaderDatePay {
            get {
                return ResourceManager.GetString("DocHeaderDatePay", resourceCulture);
            }
        }
        
        public static string DocHeaderText {
            get {
                return ResourceManager.GetString("DocHeaderText", resourceCulture);
            }
        }
    }
}
