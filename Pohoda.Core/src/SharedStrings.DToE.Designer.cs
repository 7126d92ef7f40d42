namespace Pohoda.Core {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class SharedStrings {
        
        public static string DocHeaderTitle {
            get {
                return ResourceManager.GetString("DocHeaderTitle", resourceCulture);
            }
        }
        
        public static string DocHeaderVATDate {
            get {
                return ResourceManager.GetString("DocHeaderVATDate", resourceCulture);
            }
        }
        
        public static string DocItemsValidationError {
            get {
                return ResourceManager.GetString("DocItemsValidationError", resourceCulture);
            }
        }
        
        public static string DocKS {
            get {
                return ResourceManager.GetString("DocKS", resourceCulture);
            }
        }
        
        public static string DocLiquidationsTitle {
            get {
                return ResourceManager.GetString("DocLiquidationsTitle", resourceCulture);
            }
        }
        
        public static string DocOpenDeleted {
            get {
                return ResourceManager.GetString("DocOpenDeleted", resourceCulture);
            }
        }
        
        public static string DocOrderDate {
            get {
                return ResourceManager.GetString("DocOrderDate", resourceCulture);
            }
        }
        
        public static string DocOrderNumber {
            get {
                return ResourceManager.GetString("DocOrderNumber", resourceCulture);
            }
        }
        
        public static string DocPaymentType {
            get {
                return ResourceManager.GetString("DocPaymentType", resourceCulture);
            }
        }
        
        public static string DocRestToPay {
            get {
                return ResourceManager.GetString("DocRestToPay", resourceCulture);
            }
        }
        
        public static string DocSellingPrice {
            get {
                return ResourceManager.GetString("DocSellingPrice", resourceCulture);
            }
        }
        
        public static string DocSend {
            get {
                return ResourceManager.GetString("DocSend", resourceCulture);
            }
        }
        
        public static string DocShowFV {
            get {
                return ResourceManager.GetString("DocShowFV", resourceCulture);
            }
        }
        
        public static string DocShowSaleVoucher {
            get {
                return ResourceManager.GetString("DocShowSaleVoucher", resourceCulture);
            }
        }
        
        public static string DocSS {
            get {
                return ResourceManager.GetString("DocSS", resourceCulture);
            }
        }
        
        public static string DocTitleReceivedAmount {
            get {
                return ResourceManager.GetString("DocTitleReceivedAmount", resourceCulture);
            }
        }
        
        public static string DocTitleReturned {
            get {
                return ResourceManager.GetString("DocTitleReturned", resourceCulture);
            }
        }
        
        public static string DocTotalPrice {
            get {
                return ResourceManager.GetString("DocTotalPrice", resourceCulture);
            }
        }
        
        public static string DocumenItems {
            get {
                return ResourceManager.GetString("DocumenItems", resourceCulture);
            }
        }
        
        public static string DocumentAddDeductionLoading {
            get {
                return ResourceManager.GetString("DocumentAddDeductionLoading", resourceCulture);
            }
        }
        
        public static string DocumentAll {
            get {
                return ResourceManager.GetString("DocumentAll", resourceCulture);
            }
        }
        
        public static string DocumentAlreadyPaid {
            get {
                return ResourceManager.GetString("DocumentAlreadyPaid", resourceCulture);
            }
        }
        
        public static string DocumentAmountsWereRecalculatedUsingExactCoefficientVatCalculationMethod {
            get {
                return ResourceManager.GetString("DocumentAmountsWereRecalculatedUsingExactCoefficientVatCalculationMethod", resourceCulture);
            }
        }
        
        public static string DocumentAmountsWereRecalculatedUsingRoundedCoefficientVatCalculationMethod {
            get {
                return ResourceManager.GetString("DocumentAmountsWereRecalculatedUsingRoundedCoefficientVatCalculationMethod", resourceCulture);
            }
        }
        
        public static string DocumentBusinessPartnerSupplierTitle {
            get {
                return ResourceManager.GetString("DocumentBusinessPartnerSupplierTitle", resourceCulture);
            }
        }
        
        public static string DocumentCannotBeDeletedDueToSufficientPermissions {
            get {
                return ResourceManager.GetString("DocumentCannotBeDeletedDueToSufficientPermissions", resourceCulture);
            }
        }
        
        public static string DocumentCannotBeEdited {
            get {
                return ResourceManager.GetString("DocumentCannotBeEdited", resourceCulture);
            }
        }
        
        public static string DocumentCannotBeEditedDueToSufficientPermissions {
            get {
                return ResourceManager.GetString("DocumentCannotBeEditedDueToSufficientPermissions", resourceCulture);
            }
        }
        
        public static string DocumentChangedByBusinessPartner {
            get {
                return ResourceManager.GetString("DocumentChangedByBusinessPartner", resourceCulture);
            }
        }
        
        public static string DocumentCloneFinished {
            get {
                return ResourceManager.GetString("DocumentCloneFinished", resourceCulture);
            }
        }
        
        public static string DocumentCopyDialog {
            get {
                return ResourceManager.GetString("DocumentCopyDialog", resourceCulture);
            }
        }
        
        public static string DocumentCopyLoading {
            get {
                return ResourceManager.GetString("DocumentCopyLoading", resourceCulture);
            }
        }
        
        public static string DocumentCopyOpenButton {
            get {
                return ResourceManager.GetString("DocumentCopyOpenButton", resourceCulture);
            }
        }
        
        public static string DocumentCreateTitle {
            get {
                return ResourceManager.GetString("DocumentCreateTitle", resourceCulture);
            }
        }
        
        public static string DocumentCurrencyGuid {
            get {
                return ResourceManager.GetString("DocumentCurrencyGuid", resourceCulture);
            }
        }
        
        public static string DocumentDeleteOnline {
            get {
                return ResourceManager.GetString("DocumentDeleteOnline", resourceCulture);
            }
        }
        
        public static string DocumentEkasaId {
            get {
                return ResourceManager.GetString("DocumentEkasaId", resourceCulture);
            }
        }
        
        public static string DocumentErrorNoItems {
            get {
                return ResourceManager.GetString("DocumentErrorNoItems", resourceCulture);
            }
        }
        
        public static string DocumentExchangeRate {
            get {
                return ResourceManager.GetString("DocumentExchangeRate", resourceCulture);
            }
        }
        
        public static string DocumentExchangeRateQuantity {
            get {
                return ResourceManager.GetString("DocumentExchangeRateQuantity", resourceCulture);
            }
        }
        
        public static string DocumentHasAlreadyBeenPrintedOnEkasa {
            get {
                return ResourceManager.GetString("DocumentHasAlreadyBeenPrintedOnEkasa", resourceCulture);
            }
        }
        
        public static string DocumentHeaderDocumentType {
            get {
                return ResourceManager.GetString("DocumentHeaderDocumentType", resourceCulture);
            }
        }
        
        public static string DocumentHeaderTransactionType {
            get {
                return ResourceManager.GetString("DocumentHeaderTransactionType", resourceCulture);
            }
        }
        
        public static string DocumentIsDocumentSynchronizationToPhEnabledFalse {
            get {
                return ResourceManager.GetString("DocumentIsDocumentSynchronizationToPhEnabledFalse", resourceCulture);
            }
        }
        
        public static string DocumentIsDocumentSynchronizationToPhEnabledTitle {
            get {
                return ResourceManager.GetString("DocumentIsDocumentSynchronizationToPhEnabledTitle", resourceCulture);
            }
        }
        
        public static string DocumentIsDocumentSynchronizationToPhEnabledTrue {
            get {
                return ResourceManager.GetString("DocumentIsDocumentSynchronizationToPhEnabledTrue", resourceCulture);
            }
        }
        
        public static string DocumentIsNotCorrectType {
            get {
                return ResourceManager.GetString("DocumentIsNotCorrectType", resourceCulture);
            }
        }
        
        public static string DocumentItemAmountDoesNotfitAndWillBeRecalculated {
            get {
                return ResourceManager.GetString("DocumentItemAmountDoesNotfitAndWillBeRecalculated", resourceCulture);
            }
        }
        
        public static string DocumentItemDoesNotHaveNameSpecified {
            get {
                return ResourceManager.GetString("DocumentItemDoesNotHaveNameSpecified", resourceCulture);
            }
        }
        
        public static string DocumentItemEditError {
            get {
                return ResourceManager.GetString("DocumentItemEditError", resourceCulture);
            }
        }
        
        public static string DocumentItemPriceInForeignCurrency {
            get {
                return ResourceManager.GetString("DocumentItemPriceInForeignCurrency", resourceCulture);
            }
        }
        
        public static string DocumentItemPriceVatInForeignCurrency {
            get {
                return ResourceManager.GetString("DocumentItemPriceVatInForeignCurrency", resourceCulture);
            }
        }
        
        public static string DocumentItemsWithRegistrationNumbersWereTransferred {
            get {
                return ResourceManager.GetString("DocumentItemsWithRegistrationNumbersWereTransferred", resourceCulture);
            }
        }
        
        public static string DocumentItemTemplateTransferError {
            get {
                return ResourceManager.GetString("DocumentItemTemplateTransferError", resourceCulture);
            }
        }
        
        public static string DocumentItemTitle {
            get {
                return ResourceManager.GetString("DocumentItemTitle", resourceCulture);
            }
        }
        
        public static string DocumentItemUnitPriceInForeignCurrency {
            get {
                return ResourceManager.GetString("DocumentItemUnitPriceInForeignCurrency", resourceCulture);
            }
        }
        
        public static string DocumentItemVatRateIsChangedMessage {
            get {
                return ResourceManager.GetString("DocumentItemVatRateIsChangedMessage", resourceCulture);
            }
        }
        
        public static string DocumentLiquidatedAmount {
            get {
                return ResourceManager.GetString("DocumentLiquidatedAmount", resourceCulture);
            }
        }
        
        public static string DocumentLiquidationDeleting {
            get {
                return ResourceManager.GetString("DocumentLiquidationDeleting", resourceCulture);
            }
        }
        
        public static string DocumentLiquidationDetail {
            get {
                return ResourceManager.GetString("DocumentLiquidationDetail", resourceCulture);
            }
        }
        
        public static string DocumentNumericalSerieChanged {
            get {
                return ResourceManager.GetString("DocumentNumericalSerieChanged", resourceCulture);
            }
        }
        
        public static string DocumentOrderDateCannotBeNewerThanDate {
            get {
                return ResourceManager.GetString("DocumentOrderDateCannotBeNewerThanDate", resourceCulture);
            }
        }
        
        public static string DocumentPaid {
            get {
                return ResourceManager.GetString("DocumentPaid", resourceCulture);
            }
        }
        
        public static string DocumentPriceInForeignCurrency {
            get {
                return ResourceManager.GetString("DocumentPriceInForeignCurrency", resourceCulture);
            }
        }
        
        public static string DocumentRemaingAmountToLiquidate {
            get {
                return ResourceManager.GetString("DocumentRemaingAmountToLiquidate", resourceCulture);
            }
        }
        
        public static string DocumentRestToPayInForeignCurrency {
            get {
                return ResourceManager.GetString("DocumentRestToPayInForeignCurrency", resourceCulture);
            }
        }
        
        public static string DocumentReverseCharge {
            get {
                return ResourceManager.GetString("DocumentReverseCharge", resourceCulture);
            }
        }
        
        public static string DocumentReverseChargeOffSwithText {
            get {
                return ResourceManager.GetString("DocumentReverseChargeOffSwithText", resourceCulture);
            }
        }
        
        public static string DocumentReverseChargeOnSwithText {
            get {
                return ResourceManager.GetString("DocumentReverseChargeOnSwithText", resourceCulture);
            }
        }
        
        public static string DocumentReverseChargeTurnedOffDialogText {
            get {
                return ResourceManager.GetString("DocumentReverseChargeTurnedOffDialogText", resourceCulture);
            }
        }
        
        public static string DocumentReverseChargeTurnedOnDialogText {
            get {
                return ResourceManager.GetString("DocumentReverseChargeTurnedOnDialogText", resourceCulture);
            }
        }
        
        public static string DocumentRoundingAmountInForeignCurrency {
            get {
                return ResourceManager.GetString("DocumentRoundingAmountInForeignCurrency", resourceCulture);
            }
        }
        
        public static string DocumentRoundingType {
            get {
                return ResourceManager.GetString("DocumentRoundingType", resourceCulture);
            }
        }
        
        public static string DocumentRoundingTypeNameText {
            get {
                return ResourceManager.GetString("DocumentRoundingTypeNameText", resourceCulture);
            }
        }
        
        public static string DocumentRoundingWasFilled {
            get {
                return ResourceManager.GetString("DocumentRoundingWasFilled", resourceCulture);
            }
        }
        
        public static string DocumentSaveOnline {
            get {
                return ResourceManager.GetString("DocumentSaveOnline", resourceCulture);
            }
        }
        
        public static string DocumentsCannotBeCreatedFromTheTemplateBecauseThereAreNotEnoughStocksInStock {
            get {
                return ResourceManager.GetString("DocumentsCannotBeCreatedFromTheTemplateBecauseThereAreNotEnoughStocksInStock", resourceCulture);
            }
        }
        
        public static string DocumentsContainingItemsLinkedToWarehousesNeedToBeStoredOnline {
            get {
                return ResourceManager.GetString("DocumentsContainingItemsLinkedToWarehousesNeedToBeStoredOnline", resourceCulture);
            }
        }
        
        public static string DocumentsToPay {
            get {
                return ResourceManager.GetString("DocumentsToPay", resourceCulture);
            }
        }
        
        public static string DocumentTemplate {
            get {
                return ResourceManager.GetString("DocumentTemplate", resourceCulture);
            }
        }
        
        public static string DocumentTemplateAgendaTitle {
            get {
                return ResourceManager.GetString("DocumentTemplateAgendaTitle", resourceCulture);
            }
        }
        
        public static string DocumentTemplateDocumentType {
            get {
                return ResourceManager.GetString("DocumentTemplateDocumentType", resourceCulture);
            }
        }
        
        public static string DocumentTemplateExternalNoteForIssuedDocument {
            get {
                return ResourceManager.GetString("DocumentTemplateExternalNoteForIssuedDocument", resourceCulture);
            }
        }
        
        public static string DocumentTemplateHistoryNote {
            get {
                return ResourceManager.GetString("DocumentTemplateHistoryNote", resourceCulture);
            }
        }
        
        public static string DocumentTemplateInternalNoteForIssuedDocument {
            get {
                return ResourceManager.GetString("DocumentTemplateInternalNoteForIssuedDocument", resourceCulture);
            }
        }
        
        public static string DocumentTemplateMoreThanFiveBusinessPartners {
            get {
                return ResourceManager.GetString("DocumentTemplateMoreThanFiveBusinessPartners", resourceCulture);
            }
        }
        
        public static string DocumentTemplateMoreThanOneLessThanFiveBusinessPartners {
            get {
                return ResourceManager.GetString("DocumentTemplateMoreThanOneLessThanFiveBusinessPartners", resourceCulture);
            }
        }
        
        public static string DocumentTemplateName {
            get {
                return ResourceManager.GetString("DocumentTemplateName", resourceCulture);
            }
        }
        
        public static string DocumentTemplateNameText {
            get {
                return ResourceManager.GetString("DocumentTemplateNameText", resourceCulture);
            }
        }
        
        public static string DocumentTemplateNote {
            get {
                return ResourceManager.GetString("DocumentTemplateNote", resourceCulture);
            }
        }
        
        public static string DocumentTemplateWithRegistrationNumberAndMultipleBusinessPartnersNotSupported {
            get {
                return ResourceManager.GetString("DocumentTemplateWithRegistrationNumberAndMultipleBusinessPartnersNotSupported", resourceCulture);
            }
        }
        
        public static string DocumentTotalAmount {
            get {
                return ResourceManager.GetString("DocumentTotalAmount", resourceCulture);
            }
        }
        
        public static string DocumentTotalPriceWithVatInForeignCurrency {
            get {
                return ResourceManager.GetString("DocumentTotalPriceWithVatInForeignCurrency", resourceCulture);
            }
        }
        
        public static string DocumentUnpaid {
            get {
                return ResourceManager.GetString("DocumentUnpaid", resourceCulture);
            }
        }
        
        public static string DocumentVatBasicVat {
            get {
                return ResourceManager.GetString("DocumentVatBasicVat", resourceCulture);
            }
        }
        
        public static string DocumentVatRateVat {
            get {
                return ResourceManager.GetString("DocumentVatRateVat", resourceCulture);
            }
        }
        
        public static string DocumentVatRecapitulation {
            get {
                return ResourceManager.GetString("DocumentVatRecapitulation", resourceCulture);
            }
        }
        
        public static string DocumentVatTotalPriceWithVat {
            get {
                return ResourceManager.GetString("DocumentVatTotalPriceWithVat", resourceCulture);
            }
        }
        
        public static string DocumentVatVat {
            get {
                return ResourceManager.GetString("DocumentVatVat", resourceCulture);
            }
        }
        
        public static string DocumentVersionDoesNotMatchServerVersion {
            get {
                return ResourceManager.GetString("DocumentVersionDoesNotMatchServerVersion", resourceCulture);
            }
        }
        
        public static string DocumetDue {
            get {
                return ResourceManager.GetString("DocumetDue", resourceCulture);
            }
        }
        
        public static string DocVatTitle {
            get {
                return ResourceManager.GetString("DocVatTitle", resourceCulture);
            }
        }
        
        public static string DocVS {
            get {
                return ResourceManager.GetString("DocVS", resourceCulture);
            }
        }
        
        public static string DoNotShowAgainDialogButtonText {
            get {
                return ResourceManager.GetString("DoNotShowAgainDialogButtonText", resourceCulture);
            }
        }
        
        public static string DoNotUpdate {
            get {
                return ResourceManager.GetString("DoNotUpdate", resourceCulture);
            }
        }
        
        public static string DoNotUse {
            get {
                return ResourceManager.GetString("DoNotUse", resourceCulture);
            }
        }
        
        public static string DoNotUseTerminal {
            get {
                return ResourceManager.GetString("DoNotUseTerminal", resourceCulture);
            }
        }
        
        public static string DontShowPaymentConfirmation {
            get {
                return ResourceManager.GetString("DontShowPaymentConfirmation", resourceCulture);
            }
        }
        
        public static string DoSynchronization {
            get {
                return ResourceManager.GetString("DoSynchronization", resourceCulture);
            }
        }
        
        public static string Dots {
            get {
                return ResourceManager.GetString("Dots", resourceCulture);
            }
        }
        
        public static string DownloadingNumericalSeries {
            get {
                return ResourceManager.GetString("DownloadingNumericalSeries", resourceCulture);
            }
        }
        
        public static string DoYouStillWantToCreateInvoice {
            get {
                return ResourceManager.GetString("DoYouStillWantToCreateInvoice", resourceCulture);
            }
        }
        
        public static string DoYouWantToDeleteChildDocumentItems {
            get {
                return ResourceManager.GetString("DoYouWantToDeleteChildDocumentItems", resourceCulture);
            }
        }
        
        public static string DoYouWantToTransferReceivedOrderToIssueSlip {
            get {
                return ResourceManager.GetString("DoYouWantToTransferReceivedOrderToIssueSlip", resourceCulture);
            }
        }
        
        public static string DoYouWantToTransferReceivedOrderToSaleVoucher {
            get {
                return ResourceManager.GetString("DoYouWantToTransferReceivedOrderToSaleVoucher", resourceCulture);
            }
        }
        
        public static string DoYouWantToTransferTheIssuedOfferToTheReceivedOrder {
            get {
                return ResourceManager.GetString("DoYouWantToTransferTheIssuedOfferToTheReceivedOrder", resourceCulture);
            }
        }
        
        public static string DoYouWantToTransferTheIssueSlipToTheInvoiceIssued {
            get {
                return ResourceManager.GetString("DoYouWantToTransferTheIssueSlipToTheInvoiceIssued", resourceCulture);
            }
        }
        
        public static string DoYouWantToTransferTheOrderToTheInvoiceIssued {
            get {
                return ResourceManager.GetString("DoYouWantToTransferTheOrderToTheInvoiceIssued", resourceCulture);
            }
        }
        
        public static string DoYouWantToTransferTheOrderToTheIssueSlip {
            get {
                return ResourceManager.GetString("DoYouWantToTransferTheOrderToTheIssueSlip", resourceCulture);
            }
        }
        
        public static string DoYouWishToCancelBookingAndChangeOrderStatus {
            get {
                return ResourceManager.GetString("DoYouWishToCancelBookingAndChangeOrderStatus", resourceCulture);
            }
        }
        
        public static string DueDateCanBeCalculatedOnlyForInvoiceOrAdvanceInvoice {
            get {
                return ResourceManager.GetString("DueDateCanBeCalculatedOnlyForInvoiceOrAdvanceInvoice", resourceCulture);
            }
        }
        
        public static string DueDateCannotBeNewerThanDate {
            get {
                return ResourceManager.GetString("DueDateCannotBeNewerThanDate", resourceCulture);
            }
        }
        
        public static string DueDateLimit {
            get {
                return ResourceManager.GetString("DueDateLimit", resourceCulture);
            }
        }
        
        public static string DueDateLimitHasToBeInRange {
            get {
                return ResourceManager.GetString("DueDateLimitHasToBeInRange", resourceCulture);
            }
        }
        
        public static string EconomicAndInformationSystemPOHODA {
            get {
                return ResourceManager.GetString("EconomicAndInformationSystemPOHODA", resourceCulture);
            }
        }
        
        public static string Edited {
            get {
                return ResourceManager.GetString("Edited", resourceCulture);
            }
        }
        
        public static string EkasaBusinessVerificationCode {
            get {
                return ResourceManager.GetString("EkasaBusinessVerificationCode", resourceCulture);
            }
        }
        
        public static string EkasaDeviceType {
            get {
                return ResourceManager.GetString("EkasaDeviceType", resourceCulture);
            }
        }
        
        public static string EkasaDocumentMergeNote {
            get {
                return ResourceManager.GetString("EkasaDocumentMergeNote", resourceCulture);
            }
        }
        
        public static string EkasaDocumentMergeNoteNoDataLost {
            get {
                return ResourceManager.GetString("EkasaDocumentMergeNoteNoDataLost", resourceCulture);
            }
        }
        
        public static string EkasaDocumentStatus {
            get {
                return ResourceManager.GetString("EkasaDocumentStatus", resourceCulture);
            }
        }
        
        public static string EkasaDocumentTabTitle {
            get {
                return ResourceManager.GetString("EkasaDocumentTabTitle", resourceCulture);
            }
        }
        
        public static string EkasaDocumentUuid {
            get {
                return ResourceManager.GetString("EkasaDocumentUuid", resourceCulture);
            }
        }
        
        public static string EkasaErrorCode {
            get {
                return ResourceManager.GetString("EkasaErrorCode", resourceCulture);
            }
        }
        
        public static string EkasaErrorPrinting {
            get {
                return ResourceManager.GetString("EkasaErrorPrinting", resourceCulture);
            }
        }
        
        public static string EkasaIsCurrentlyNotBlockedByDocument {
            get {
                return ResourceManager.GetString("EkasaIsCurrentlyNotBlockedByDocument", resourceCulture);
            }
        }
        
        public static string EkasaItemEkasaRefId {
            get {
                return ResourceManager.GetString("EkasaItemEkasaRefId", resourceCulture);
            }
        }
        
        public static string EkasaItemReturnTypeNone {
            get {
                return ResourceManager.GetString("EkasaItemReturnTypeNone", resourceCulture);
            }
        }
        
        public static string EkasaItemReturnTypePackageReturn {
            get {
                return ResourceManager.GetString("EkasaItemReturnTypePackageReturn", resourceCulture);
            }
        }
        
        public static string EkasaItemReturnTypeTitle {
            get {
                return ResourceManager.GetString("EkasaItemReturnTypeTitle", resourceCulture);
            }
        }
        
        public static string EkasaItemReturnTypeVoucherReturn {
            get {
                return ResourceManager.GetString("EkasaItemReturnTypeVoucherReturn", resourceCulture);
            }
        }
        
        public static string EkasaPaymentTypeGeneralPaymentType {
            get {
                return ResourceManager.GetString("EkasaPaymentTypeGeneralPaymentType", resourceCulture);
            }
        }
        
        public static string EkasaPrintedBy {
            get {
                return ResourceManager.GetString("EkasaPrintedBy", resourceCulture);
            }
        }
        
        public static string EkasaPrintedDate {
            get {
                return ResourceManager.GetString("EkasaPrintedDate", resourceCulture);
            }
        }
        
        public static string EkasaPrinterErrorMessage {
            get {
                return ResourceManager.GetString("EkasaPrinterErrorMessage", resourceCulture);
            }
        }
        
        public static string EkasaPrinterThirdVatRateNotSupportedMessage {
            get {
                return ResourceManager.GetString("EkasaPrinterThirdVatRateNotSupportedMessage", resourceCulture);
            }
        }
        
        public static string EkasaRegistrationStartDate {
            get {
                return ResourceManager.GetString("EkasaRegistrationStartDate", resourceCulture);
            }
        }
        
        public static string EkasaRegistrationStartDateCannotBeNullWhenEkasaEnabled {
            get {
                return ResourceManager.GetString("EkasaRegistrationStartDateCannotBeNullWhenEkasaEnabled", resourceCulture);
            }
        }
        
        public static string EkasaRegistrationStartDateDocumentValidation {
            get {
                return ResourceManager.GetString("EkasaRegistrationStartDateDocumentValidation", resourceCulture);
            }
        }
        
        public static string EkasaRegistrationStartDateInfoMessageWhenEkasaEnabled {
            get {
                return ResourceManager.GetString("EkasaRegistrationStartDateInfoMessageWhenEkasaEnabled", resourceCulture);
            }
        }
        
        public static string EkasaRegistrationStartDateIsNullDocumentValidation {
            get {
                return ResourceManager.GetString("EkasaRegistrationStartDateIsNullDocumentValidation", resourceCulture);
            }
        }
        
        public static string EkasaWasNotPrinted {
            get {
                return ResourceManager.GetString("EkasaWasNotPrinted", resourceCulture);
            }
        }
        
        public static string EkasaWasPrinted {
            get {
                return ResourceManager.GetString("EkasaWasPrinted", resourceCulture);
            }
        }
        
        public static string EmailClientUnavailable {
            get {
                return ResourceManager.GetString("EmailClientUnavailable", resourceCulture);
            }
        }
        
        public static string EmailSendingSucceeded {
            get {
                return ResourceManager.GetString("EmailSendingSucceeded", resourceCulture);
            }
        }
        
        public static string EmailSignature {
            get {
                return ResourceManager.GetString("EmailSignature", resourceCulture);
            }
        }
        
        public static string EmailSignatureExample {
            get {
                return ResourceManager.GetString("EmailSignatureExample", resourceCulture);
            }
        }
        
        public static string EmailSignatureInfo {
            get {
                return ResourceManager.GetString("EmailSignatureInfo", resourceCulture);
            }
        }
        
        public static string EmailTextAmountToPay {
            get {
                return ResourceManager.GetString("EmailTextAmountToPay", resourceCulture);
            }
        }
        
        public static string EmailTextBankAccountNumber {
            get {
                return ResourceManager.GetString("EmailTextBankAccountNumber", resourceCulture);
            }
        }
        
        public static string EmailTextQrCodeInAttached {
            get {
                return ResourceManager.GetString("EmailTextQrCodeInAttached", resourceCulture);
            }
        }
        
        public static string EmailTextQrCodeInBody {
            get {
                return ResourceManager.GetString("EmailTextQrCodeInBody", resourceCulture);
            }
        }
        
        public static string EmailTextVariableSymbol {
            get {
                return ResourceManager.GetString("EmailTextVariableSymbol", resourceCulture);
            }
        }
        
        public static string EmailUnsupported {
            get {
                return ResourceManager.GetString("EmailUnsupported", resourceCulture);
            }
        }
        
        public static string EmptyRegistrationNumber {
            get {
                return ResourceManager.GetString("EmptyRegistrationNumber", resourceCulture);
            }
        }
        
        public static string EmptyValue {
            get {
                return ResourceManager.GetString("EmptyValue", resourceCulture);
            }
        }
        
        public static string EmptyWarehouses {
            get {
                return ResourceManager.GetString("EmptyWarehouses", resourceCulture);
            }
        }
        
        public static string EndOfValidity {
            get {
                return ResourceManager.GetString("EndOfValidity", resourceCulture);
            }
        }
        
        public static string EnterVariableSymbolOrDocumentNumber {
            get {
                return ResourceManager.GetString("EnterVariableSymbolOrDocumentNumber", resourceCulture);
            }
        }
        
        public static string EntryDate {
            get {
                return ResourceManager.GetString("EntryDate", resourceCulture);
            }
        }
        
        public static string EnumOutOfRange {
            get {
                return ResourceManager.GetString("EnumOutOfRange", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string ErrorBrowserOpenFailed {
            get {
                return ResourceManager.GetString("ErrorBrowserOpenFailed", resourceCulture);
            }
        }
        
        public static string ErrorCantCalculate {
            get {
                return ResourceManager.GetString("ErrorCantCalculate", resourceCulture);
            }
        }
        
        public static string ErrorCantChangeCompany {
            get {
                return ResourceManager.GetString("ErrorCantChangeCompany", resourceCulture);
            }
        }
        
        public static string ErrorChangeCompany {
            get {
                return ResourceManager.GetString("ErrorChangeCompany", resourceCulture);
            }
        }
        
        public static string ErrorChangeCompanySyncInProgress {
            get {
                return ResourceManager.GetString("ErrorChangeCompanySyncInProgress", resourceCulture);
            }
        }
        
        public static string ErrorCompanyChangeCancelled {
            get {
                return ResourceManager.GetString("ErrorCompanyChangeCancelled", resourceCulture);
            }
        }
        
        public static string ErrorCompanyChangeNoInternetConnection {
            get {
                return ResourceManager.GetString("ErrorCompanyChangeNoInternetConnection", resourceCulture);
            }
        }
        
        public static string ErrorCustomApiUrlCannotBeUsed {
            get {
                return ResourceManager.GetString("ErrorCustomApiUrlCannotBeUsed", resourceCulture);
            }
        }
        
        public static string ErrorCustomApiUrlHasToBeFilled {
            get {
                return ResourceManager.GetString("ErrorCustomApiUrlHasToBeFilled", resourceCulture);
            }
        }
        
        public static string ErrorCustomApiUrlInvalid {
            get {
                return ResourceManager.GetString("ErrorCustomApiUrlInvalid", resourceCulture);
            }
        }
        
        public static string ErrorDatabase {
            get {
                return ResourceManager.GetString("ErrorDatabase", resourceCulture);
            }
        }
        
        public static string ErrorDataNoCountries {
            get {
                return ResourceManager.GetString("ErrorDataNoCountries", resourceCulture);
            }
        }
        
        public static string ErrorDeviceDoesNotSupportCertificateSelection {
            get {
                return ResourceManager.GetString("ErrorDeviceDoesNotSupportCertificateSelection", resourceCulture);
            }
        }
        
        public static string ErrorLoadingData {
            get {
                return ResourceManager.GetString("ErrorLoadingData", resourceCulture);
            }
        }
        
        public static string ErrorLoadingDocumentsToLiquidate {
            get {
                return ResourceManager.GetString("ErrorLoadingDocumentsToLiquidate", resourceCulture);
            }
        }
        
        public static string ErrorLoadingItemTemplateChildren {
            get {
                return ResourceManager.GetString("ErrorLoadingItemTemplateChildren", resourceCulture);
            }
        }
        
        public static string ErrorLoadingNumericalSeriesConfirmRetry {
            get {
                return ResourceManager.GetString("ErrorLoadingNumericalSeriesConfirmRetry", resourceCulture);
            }
        }
        
        public static string ErrorLoginCompanyFailed {
            get {
                return ResourceManager.GetString("ErrorLoginCompanyFailed", resourceCulture);
            }
        }
        
        public static string ErrorLoginDatabase {
            get {
                return ResourceManager.GetString("ErrorLoginDatabase", resourceCulture);
            }
        }
        
        public static string ErrorLoginNoCompanies {
            get {
                return ResourceManager.GetString("ErrorLoginNoCompanies", resourceCulture);
            }
        }
        
        public static string ErrorLoginNoConnection {
            get {
                return ResourceManager.GetString("ErrorLoginNoConnection", resourceCulture);
            }
        }
        
        public static string ErrorNoCode {
            get {
                return ResourceManager.GetString("ErrorNoCode", resourceCulture);
            }
        }
        
        public static string ErrorNoConnectionWhenLoadingNumericalSeriesConfirmRetry {
            get {
                return ResourceManager.GetString("ErrorNoConnectionWhenLoadingNumericalSeriesConfirmRetry", resourceCulture);
            }
        }
        
        public static string ErrorNoLogin {
            get {
                return ResourceManager.GetString("ErrorNoLogin", resourceCulture);
            }
        }
    }
}
