namespace Pohoda.Core {
    public partial class SharedStrings {

        /// <summary>
        ///   Looks up a localized string similar to Connection has been successfully tested.
        /// </summary>
        public static string TerminalTestConnectionSuccess {
            get {
                return ResourceManager.GetString("TerminalTestConnectionSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection could not be verified. Please make sure your payment terminal is turned on, connected to the internet, and configured correctly.
        /// </summary>
        public static string TerminalTestConnectionFailed {
            get {
                return ResourceManager.GetString("TerminalTestConnectionFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Terms of use.
        /// </summary>
        public static string TermsOfUse {
            get {
                return ResourceManager.GetString("TermsOfUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kind of text:.
        /// </summary>
        public static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kind of text:.
        /// </summary>
        public static string TextInEnglish {
            get {
                return ResourceManager.GetString("TextInEnglish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The amount paid is less than the total amount of the document. Would you like to pay the remaining amount in cash?.
        /// </summary>
        public static string TheAmountPaidIsLessThanTheTotalAmountOfTheDocumentWouldYouLikeToPayTheRemainingAmountInCash {
            get {
                return ResourceManager.GetString("TheAmountPaidIsLessThanTheTotalAmountOfTheDocumentWouldYouLikeToPayTheRemainingAmountInCash", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The form of payment does not have the specified type of payment form..
        /// </summary>
        public static string TheFormOfPaymentDoesNotHaveTheSpecifiedTypeOfPaymentForm {
            get {
                return ResourceManager.GetString("TheFormOfPaymentDoesNotHaveTheSpecifiedTypeOfPaymentForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The payment you want to delete is waiting to be sent to the payment terminal. Are you sure you want to continue?.
        /// </summary>
        public static string ThePaymentYouWantToDeleteIsWaitingToBeSentToThePaymentTerminalAreYouSureYouWantToContinue {
            get {
                return ResourceManager.GetString("ThePaymentYouWantToDeleteIsWaitingToBeSentToThePaymentTerminalAreYouSureYouWantToContinue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The payment you want to delete is waiting to be verified on payment terminal. Please complete the refund process on the payment terminal..
        /// </summary>
        public static string ThePaymentYouWishToEditHasBeenSentToThePaymentTerminalAreYouSureYouWantToContinue {
            get {
                return ResourceManager.GetString("ThePaymentYouWishToEditHasBeenSentToThePaymentTerminalAreYouSureYouWantToContinue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The printer port is not set in the settings..
        /// </summary>
        public static string ThePrinterPortIsNotSetInTheSettings {
            get {
                return ResourceManager.GetString("ThePrinterPortIsNotSetInTheSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is newer version of the sale voucher on the server. You need to sync before printing..
        /// </summary>
        public static string ThereIsNewerVersionOfTheSaleVoucherOnTheServerYouNeedToSyncBeforePrinting {
            get {
                return ResourceManager.GetString("ThereIsNewerVersionOfTheSaleVoucherOnTheServerYouNeedToSyncBeforePrinting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There were following errors when validating QR code for printing on the invoice:.
        /// </summary>
        public static string ThereWereFollowingErrorsWhenValidatingQrCodeForPrintingOnTheInvoice {
            get {
                return ResourceManager.GetString("ThereWereFollowingErrorsWhenValidatingQrCodeForPrintingOnTheInvoice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This month.
        /// </summary>
        public static string ThisMonth {
            get {
                return ResourceManager.GetString("ThisMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This type of retailer does not have supported print eet printers..
        /// </summary>
        public static string ThisTypeOfRetailerDoesNotHaveSupportedPrintEkasaPrinters {
            get {
                return ResourceManager.GetString("ThisTypeOfRetailerDoesNotHaveSupportedPrintEkasaPrinters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This week.
        /// </summary>
        public static string ThisWeek {
            get {
                return ResourceManager.GetString("ThisWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timed out to send message.
        /// </summary>
        public static string TimedOutToSendMessage {
            get {
                return ResourceManager.GetString("TimedOutToSendMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum timeout after printout is 60 seconds..
        /// </summary>
        public static string TimeoutAfterPrintOutOfRange {
            get {
                return ResourceManager.GetString("TimeoutAfterPrintOutOfRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To.
        /// </summary>
        public static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today.
        /// </summary>
        public static string Today {
            get {
                return ResourceManager.GetString("Today", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To load the camera scanner resolution list. The reader will be started for a while..
        /// </summary>
        public static string ToLoadTheCameraScannerResolutionListTheReaderWillBeStartedForWhile {
            get {
                return ResourceManager.GetString("ToLoadTheCameraScannerResolutionListTheReaderWillBeStartedForWhile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Too long string.
        /// </summary>
        public static string TooLongString {
            get {
                return ResourceManager.GetString("TooLongString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To print document on EKASA it is necessary to enter name for all document items..
        /// </summary>
        public static string ToPrintDocumentOnEkasaItIsNecessaryToEnterNameForAllDocumentIems {
            get {
                return ResourceManager.GetString("ToPrintDocumentOnEkasaItIsNecessaryToEnterNameForAllDocumentIems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To print document on eCash it is necessary to provide name of all items and Pohoda Ref Id or return type for return items.
        /// </summary>
        public static string ToPrintDocumentOnEkasaItIsNecessaryToProvideNameOfAllItemsAndEkasaRefIdOrReturnTypeForReturnItems {
            get {
                return ResourceManager.GetString("ToPrintDocumentOnEkasaItIsNecessaryToProvideNameOfAllItemsAndEkasaRefIdOrReturnTypeFo" +
                        "rReturnItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To print document on EKASA it is necessary to specify Ekasa Ref Id or return type for EKASA return item.
        /// </summary>
        public static string ToPrintDocumentOnEkasaMustSpecifyRefIdOrReturnTypeForEkasReturnItems {
            get {
                return ResourceManager.GetString("ToPrintDocumentOnEkasaMustSpecifyRefIdOrReturnTypeForEkasReturnItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TOTAL AMOUNT ADEPOSIT.
        /// </summary>
        public static string TotalAmountDeposit {
            get {
                return ResourceManager.GetString("TotalAmountDeposit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TOTAL AMOUNT WITHDRAWAL.
        /// </summary>
        public static string TotalAmountWithdrawal {
            get {
                return ResourceManager.GetString("TotalAmountWithdrawal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total in {0} {1}.
        /// </summary>
        public static string TotalIn {
            get {
                return ResourceManager.GetString("TotalIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total in {0} {1} (based on selected sale vouchers).
        /// </summary>
        public static string TotalInSaleVoucher {
            get {
                return ResourceManager.GetString("TotalInSaleVoucher", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total issue in {0} {1}.
        /// </summary>
        public static string TotalIssueIn {
            get {
                return ResourceManager.GetString("TotalIssueIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total for payment:.
        /// </summary>
        public static string TotalPayText {
            get {
                return ResourceManager.GetString("TotalPayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total price.
        /// </summary>
        public static string TotalPrice {
            get {
                return ResourceManager.GetString("TotalPrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total receipt in {0} {1}.
        /// </summary>
        public static string TotalReceiptIn {
            get {
                return ResourceManager.GetString("TotalReceiptIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total to be paid in {0} {1}.
        /// </summary>
        public static string TotalToBePaidIn {
            get {
                return ResourceManager.GetString("TotalToBePaidIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total VAT in {0} {1}.
        /// </summary>
        public static string TotalVatIn {
            get {
                return ResourceManager.GetString("TotalVatIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total without VAT in {0} {1}.
        /// </summary>
        public static string TotalWithoutVatIn {
            get {
                return ResourceManager.GetString("TotalWithoutVatIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payments.
        /// </summary>
        public static string TransactionType_Expense {
            get {
                return ResourceManager.GetString("TransactionType_Expense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Receipts.
        /// </summary>
        public static string TransactionType_Receipt {
            get {
                return ResourceManager.GetString("TransactionType_Receipt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tax document.
        /// </summary>
        public static string TransferAdvanceInvoiceTaxDocument {
            get {
                return ResourceManager.GetString("TransferAdvanceInvoiceTaxDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer document.
        /// </summary>
        public static string TransferDocument {
            get {
                return ResourceManager.GetString("TransferDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tax document.
        /// </summary>
        public static string TransferInvoiceCorrectiveTaxDocument {
            get {
                return ResourceManager.GetString("TransferInvoiceCorrectiveTaxDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use item templates .
        /// </summary>
        public static string TransferIssuedInvoiceToIssuedInvoiceCorrectiveTaxDocument_ChoiceInsertAsItemTemplate {
            get {
                return ResourceManager.GetString("TransferIssuedInvoiceToIssuedInvoiceCorrectiveTaxDocument_ChoiceInsertAsItemTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use text only.
        /// </summary>
        public static string TransferIssuedInvoiceToIssuedInvoiceCorrectiveTaxDocument_ChoiceInsertAsTextItem {
            get {
                return ResourceManager.GetString("TransferIssuedInvoiceToIssuedInvoiceCorrectiveTaxDocument_ChoiceInsertAsTextItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If you agree we will transfer the selected items. If you want to keep the selected items, select &quot;Use Text Only&quot; to insert the information as a text item..
        /// </summary>
        public static string TransferIssuedInvoiceToIssuedInvoiceCorrectiveTaxDocumentQuestion {
            get {
                return ResourceManager.GetString("TransferIssuedInvoiceToIssuedInvoiceCorrectiveTaxDocumentQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer items to the tax document.
        /// </summary>
        public static string TransferIssuedInvoiceToIssuedInvoiceCorrectiveTaxDocumentTitle {
            get {
                return ResourceManager.GetString("TransferIssuedInvoiceToIssuedInvoiceCorrectiveTaxDocumentTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Issued offer.
        /// </summary>
        public static string TransferIssuedOffer {
            get {
                return ResourceManager.GetString("TransferIssuedOffer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Issue slip.
        /// </summary>
        public static string TransferIssueSlip {
            get {
                return ResourceManager.GetString("TransferIssueSlip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer issue slips.
        /// </summary>
        public static string TransferIssueSlips {
            get {
                return ResourceManager.GetString("TransferIssueSlips", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer order to issued invoice.
        /// </summary>
        public static string TransferOrderToIssuedInvoice {
            get {
                return ResourceManager.GetString("TransferOrderToIssuedInvoice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Received.
        /// </summary>
        public static string TransferToAdvanceInvoiceTaxDocumenToPaymentReceived {
            get {
                return ResourceManager.GetString("TransferToAdvanceInvoiceTaxDocumenToPaymentReceived", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer to Invoice.
        /// </summary>
        public static string TransferToInvoice {
            get {
                return ResourceManager.GetString("TransferToInvoice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tranfer to invoice.
        /// </summary>
        public static string TransferToInvoiceCorrectiveTaxDocument {
            get {
                return ResourceManager.GetString("TransferToInvoiceCorrectiveTaxDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer to issued offer.
        /// </summary>
        public static string TransferToIssuedOffer {
            get {
                return ResourceManager.GetString("TransferToIssuedOffer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer to issue slip.
        /// </summary>
        public static string TransferToIssueSlip {
            get {
                return ResourceManager.GetString("TransferToIssueSlip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer to received order.
        /// </summary>
        public static string TransferToReceivedOrder {
            get {
                return ResourceManager.GetString("TransferToReceivedOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer to sale voucher.
        /// </summary>
        public static string TransferToSaleVoucher {
            get {
                return ResourceManager.GetString("TransferToSaleVoucher", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Travel service.
        /// </summary>
        public static string TravelService {
            get {
                return ResourceManager.GetString("TravelService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TOTAL AMOUNT OF TRAVEL SERVICE.
        /// </summary>
        public static string TravelServiceTotalAmount {
            get {
                return ResourceManager.GetString("TravelServiceTotalAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Two factor authentication enabled, login required.
        /// </summary>
        public static string TwoFactorAuthenticationEnabledLoginRequired {
            get {
                return ResourceManager.GetString("TwoFactorAuthenticationEnabledLoginRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to create document due to incorrect number series setting..
        /// </summary>
        public static string UnableToCreateDocumentDueToIncorrectNumberSeriesSetting {
            get {
                return ResourceManager.GetString("UnableToCreateDocumentDueToIncorrectNumberSeriesSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to insert new record..
        /// </summary>
        public static string UnableToInsertNewRecord {
            get {
                return ResourceManager.GetString("UnableToInsertNewRecord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to issued offer list of pending orders.
        /// </summary>
        public static string UnableToIssuedOfferListOfPendingOrders {
            get {
                return ResourceManager.GetString("UnableToIssuedOfferListOfPendingOrders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account does not have verified email..
        /// </summary>
        public static string UnableToLoginAccountDoesNotHaveVerifiedEmail {
            get {
                return ResourceManager.GetString("UnableToLoginAccountDoesNotHaveVerifiedEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to retrieve list of issue slips.
        /// </summary>
        public static string UnableToRetrieveListOfIssueSlips {
            get {
                return ResourceManager.GetString("UnableToRetrieveListOfIssueSlips", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to retrieve list of pending orders.
        /// </summary>
        public static string UnableToRetrieveListOfPendingOrders {
            get {
                return ResourceManager.GetString("UnableToRetrieveListOfPendingOrders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to save PDF..
        /// </summary>
        public static string UnableToSavePDF {
            get {
                return ResourceManager.GetString("UnableToSavePDF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to verify version of record..
        /// </summary>
        public static string UnableToVerifyVersionOfRecord {
            get {
                return ResourceManager.GetString("UnableToVerifyVersionOfRecord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to work with bluetooth printer because app has not been granted necessary permissions..
        /// </summary>
        public static string UnableToWorkWithBluetoothPrinterBecauseAppHasNotBeenGrantedNecessaryPermissions {
            get {
                return ResourceManager.GetString("UnableToWorkWithBluetoothPrinterBecauseAppHasNotBeenGrantedNecessaryPermissions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unblocked stocks: {0}.
        /// </summary>
        public static string UnblockedStocks {
            get {
                return ResourceManager.GetString("UnblockedStocks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unblocking EKASA with zero document.
        /// </summary>
        public static string UnblockingEkasaWithZeroDocument {
            get {
                return ResourceManager.GetString("UnblockingEkasaWithZeroDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unblocking was successful. Please check status of your EET before sending another EET..
        /// </summary>
        public static string UnblockingWasSuccessful {
            get {
                return ResourceManager.GetString("UnblockingWasSuccessful", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An unexpected error occurred during the login process..
        /// </summary>
        public static string UnexpectedErrorOccurredDuringLogin {
            get {
                return ResourceManager.GetString("UnexpectedErrorOccurredDuringLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An unexpected error has occured while saving entity..
        /// </summary>
        public static string UnexpectedErrorWhenSavingEntity {
            get {
                return ResourceManager.GetString("UnexpectedErrorWhenSavingEntity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlock failed..
        /// </summary>
        public static string UnlockFailed {
            get {
                return ResourceManager.GetString("UnlockFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The last time you used the application, your session ended unexpectedly. Would you like to recover unsaved data?.
        /// </summary>
        public static string UnsavedDataRecoveryConfirmation {
            get {
                return ResourceManager.GetString("UnsavedDataRecoveryConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unspecified error..
        /// </summary>
        public static string UnspecifiedError {
            get {
                return ResourceManager.GetString("UnspecifiedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unsupported action.
        /// </summary>
        public static string UnsupportedAction {
            get {
                return ResourceManager.GetString("UnsupportedAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This action is not supported..
        /// </summary>
        public static string UnsupportedActionText {
            get {
                return ResourceManager.GetString("UnsupportedActionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unsupported DB version..
        /// </summary>
        public static string UnsupportedDbVersion {
            get {
                return ResourceManager.GetString("UnsupportedDbVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update error: cash transaction without connection..
        /// </summary>
        public static string UpdateCashTransactionNoConnection {
            get {
                return ResourceManager.GetString("UpdateCashTransactionNoConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Up to 30 days before.
        /// </summary>
        public static string UpTo30DaysBefore {
            get {
                return ResourceManager.GetString("UpTo30DaysBefore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Url record count limit exceeded.
        /// </summary>
        public static string UrlRecordCountLimitExceeded {
            get {
                return ResourceManager.GetString("UrlRecordCountLimitExceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use.
        /// </summary>
        public static string Use {
            get {
                return ResourceManager.GetString("Use", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use custom api url.
        /// </summary>
        public static string UseCustomApiUrl {
            get {
                return ResourceManager.GetString("UseCustomApiUrl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Used goods basic VAT rate.
        /// </summary>
        public static string UsedGoodsBasicVatRate {
            get {
                return ResourceManager.GetString("UsedGoodsBasicVatRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Used goods first reduced VAT rate.
        /// </summary>
        public static string UsedGoodsFirstReducedVatRate {
            get {
                return ResourceManager.GetString("UsedGoodsFirstReducedVatRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TOTAL AMOUNT OF USED GOODS SALE WITH BASIC VAT RATE.
        /// </summary>
        public static string UsedGoodsSaleWithBasicVatRateTotalAmount {
            get {
                return ResourceManager.GetString("UsedGoodsSaleWithBasicVatRateTotalAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TOTAL AMOUNT OF USED GOODS SALE WITH FIRST REDUCED VAT RATE.
        /// </summary>
        public static string UsedGoodsSaleWithFirstReducedVatRateTotalAmount {
            get {
                return ResourceManager.GetString("UsedGoodsSaleWithFirstReducedVatRateTotalAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TOTAL AMOUNT OF USED GOODS SALE WITH SECOND REDUCED VAT RATE.
        /// </summary>
        public static string UsedGoodsSaleWithSecondReducedVatRateTotalAmount {
            get {
                return ResourceManager.GetString("UsedGoodsSaleWithSecondReducedVatRateTotalAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Used goods second reduced VAT rate.
        /// </summary>
        public static string UsedGoodsSecondReducedVatRate {
            get {
                return ResourceManager.GetString("UsedGoodsSecondReducedVatRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use the &quot;Send one time feature suggestion&quot; form to send a feature suggestion to customer support..
        /// </summary>
        public static string UseFormToSendFeatureSuggestionToCustomerSupport {
            get {
                return ResourceManager.GetString("UseFormToSendFeatureSuggestionToCustomerSupport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use the &quot;Send one time question&quot; form to send a question to customer support..
        /// </summary>
        public static string UseFormToSendQuestionToCustomerSupport {
            get {
                return ResourceManager.GetString("UseFormToSendQuestionToCustomerSupport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use payment terminal.
        /// </summary>
        public static string UsePaymentTerminal {
            get {
                return ResourceManager.GetString("UsePaymentTerminal", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Soon users will be able to delete their profile right away by pressing on &quot;Delete my profile&quot; button. For now please use &quot;Send one time question&quot; form to request profile deletion..
        /// </summary>
        public static string UserAccountDeleteInfoText {
            get {
                return ResourceManager.GetString("UserAccountDeleteInfoText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User already logged in..
        /// </summary>
        public static string UserAlreadyLoggedInApiMessage {
            get {
                return ResourceManager.GetString("UserAlreadyLoggedInApiMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User does not have a company..
        /// </summary>
        public static string UserHasNoCompany {
            get {
                return ResourceManager.GetString("UserHasNoCompany", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User not found..
        /// </summary>
        public static string UserNotFound {
            get {
                return ResourceManager.GetString("UserNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User or company was not properly downloaded, do sync.
        /// </summary>
        public static string UserOrCompanyWasNotProperlyDownloadedDoSync {
            get {
                return ResourceManager.GetString("UserOrCompanyWasNotProperlyDownloadedDoSync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User profile deletion.
        /// </summary>
        public static string UserProfileDeleteSectionTitle {
            get {
                return ResourceManager.GetString("UserProfileDeleteSectionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job title.
        /// </summary>
        public static string UserProfileJobTitle {
            get {
                return ResourceManager.GetString("UserProfileJobTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings of visible items in the menu.
        /// </summary>
        public static string UserProfileMenuItemsSettingsButton {
            get {
                return ResourceManager.GetString("UserProfileMenuItemsSettingsButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Menu items.
        /// </summary>
        public static string UserProfileMenuItemsSettingsTitle {
            get {
                return ResourceManager.GetString("UserProfileMenuItemsSettingsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile.
        /// </summary>
        public static string UserProfileSectionTitle {
            get {
                return ResourceManager.GetString("UserProfileSectionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User who printed document on EKASA.
        /// </summary>
        public static string UserWhoPrintedDocumentOnEkase {
            get {
                return ResourceManager.GetString("UserWhoPrintedDocumentOnEkase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User will be automatically logged off..
        /// </summary>
        public static string UserWillBeAutomaticallyLoggedOff {
            get {
                return ResourceManager.GetString("UserWillBeAutomaticallyLoggedOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use terminal.
        /// </summary>
        public static string UseTerminal {
            get {
                return ResourceManager.GetString("UseTerminal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid email address..
        /// </summary>
        public static string ValidationInvalidEmail {
            get {
                return ResourceManager.GetString("ValidationInvalidEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid IC..
        /// </summary>
        public static string ValidationInvalidIc {
            get {
                return ResourceManager.GetString("ValidationInvalidIc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number required..
        /// </summary>
        public static string ValidationInvalidNumber {
            get {
                return ResourceManager.GetString("ValidationInvalidNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid ZIP code..
        /// </summary>
        public static string ValidationInvalidZip {
            get {
                return ResourceManager.GetString("ValidationInvalidZip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Must be greater than zero..
        /// </summary>
        public static string ValidationNotZero {
            get {
                return ResourceManager.GetString("ValidationNotZero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validation of QR code on invoice.
        /// </summary>
        public static string ValidationOfQrCodeOnInvoice {
            get {
                return ResourceManager.GetString("ValidationOfQrCodeOnInvoice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VS.
        /// </summary>
        public static string VariableSymbolLabelText {
            get {
                return ResourceManager.GetString("VariableSymbolLabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VS.
        /// </summary>
        public static string VariableSymbolShortcut {
            get {
                return ResourceManager.GetString("VariableSymbolShortcut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VAT payer - no.
        /// </summary>
        public static string VatPayerNo {
            get {
                return ResourceManager.GetString("VatPayerNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VAT payer - yes.
        /// </summary>
        public static string VatPayerYes {
            get {
                return ResourceManager.GetString("VatPayerYes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VAT rate has been changed, check document items..
        /// </summary>
        public static string VatRateHasBeenChangedCheckDocumentItems {
            get {
                return ResourceManager.GetString("VatRateHasBeenChangedCheckDocumentItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VAT type.
        /// </summary>
        public static string VatRoundingTypeText {
            get {
                return ResourceManager.GetString("VatRoundingTypeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VAT type.
        /// </summary>
        public static string VatType {
            get {
                return ResourceManager.GetString("VatType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default VAT type for issued documents.
        /// </summary>
        public static string VatTypeForIssuedDocuments {
            get {
                return ResourceManager.GetString("VatTypeForIssuedDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default VAT type for received documents.
        /// </summary>
        public static string VatTypeForReceivedDocuments {
            get {
                return ResourceManager.GetString("VatTypeForReceivedDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verification subject in extern system.
        /// </summary>
        public static string VerificationSubjectInExternSystem {
            get {
                return ResourceManager.GetString("VerificationSubjectInExternSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verify license.
        /// </summary>
        public static string VerifyLicense {
            get {
                return ResourceManager.GetString("VerifyLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Permission to use device camera is required to make Pohoda work properly..
        /// </summary>
        public static string VideoCallPemissionRequestRationale {
            get {
                return ResourceManager.GetString("VideoCallPemissionRequestRationale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warehouse.
        /// </summary>
        public static string Warehouse {
            get {
                return ResourceManager.GetString("Warehouse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no warehouses.
        /// </summary>
        public static string WarehouseGridIsEmptyText {
            get {
                return ResourceManager.GetString("WarehouseGridIsEmptyText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warehouses.
        /// </summary>
        public static string Warehouses {
            get {
                return ResourceManager.GetString("Warehouses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning: bluetooth printer service is running..
        /// </summary>
        public static string WarningBpIsRunning {
            get {
                return ResourceManager.GetString("WarningBpIsRunning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning: data loss!.
        /// </summary>
        public static string WarningDataLost {
            get {
                return ResourceManager.GetString("WarningDataLost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warranty.
        /// </summary>
        public static string Warranty {
            get {
                return ResourceManager.GetString("Warranty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warranty length.
        /// </summary>
        public static string WarrantyLength {
            get {
                return ResourceManager.GetString("WarrantyLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warranty unit.
        /// </summary>
        public static string WarrantyUnit {
            get {
                return ResourceManager.GetString("WarrantyUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Website address.
        /// </summary>
        public static string WebAddress {
            get {
                return ResourceManager.GetString("WebAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Website address - http:// or https://.
        /// </summary>
        public static string WebAddressWithHttp {
            get {
                return ResourceManager.GetString("WebAddressWithHttp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weighted purchase price.
        /// </summary>
        public static string WeightedPurchasePrice {
            get {
                return ResourceManager.GetString("WeightedPurchasePrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When using the payment terminal function, you must be a Premium subscriber, have the Use payment terminal option activated in the settings, and have the payment terminal options fully set in the settings..
        /// </summary>
        public static string WhenUsingPaymentTerminalIsEnabledYouHaveToSetParameters {
            get {
                return ResourceManager.GetString("WhenUsingPaymentTerminalIsEnabledYouHaveToSetParameters", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Withdrawal or deposit documents can only have amount.
        /// </summary>
        public static string WithdrawalOrDepositDocumentItemsValidationError {
            get {
                return ResourceManager.GetString("WithdrawalOrDepositDocumentItemsValidationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to With expiration date.
        /// </summary>
        public static string WithExpirationDate {
            get {
                return ResourceManager.GetString("WithExpirationDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Without expiration date.
        /// </summary>
        public static string WithoutExpirationDate {
            get {
                return ResourceManager.GetString("WithoutExpirationDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Without limits.
        /// </summary>
        public static string WithoutLimits {
            get {
                return ResourceManager.GetString("WithoutLimits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wrong IP address format..
        /// </summary>
        public static string WrongIpAddressFormat {
            get {
                return ResourceManager.GetString("WrongIpAddressFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wrong port number format..
        /// </summary>
        public static string WrongPortFormat {
            get {
                return ResourceManager.GetString("WrongPortFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yesterday.
        /// </summary>
        public static string Yesterday {
            get {
                return ResourceManager.GetString("Yesterday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot edit document item with a reminder..
        /// </summary>
        public static string YouCannotEditDocumentItemThatHasReminder {
            get {
                return ResourceManager.GetString("YouCannotEditDocumentItemThatHasReminder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot edit retail payment that has already been synced to Pohoda..
        /// </summary>
        public static string YouCannotEditRetailPaymentThatHasAlreadyBeenSyncedToPohoda {
            get {
                return ResourceManager.GetString("YouCannotEditRetailPaymentThatHasAlreadyBeenSyncedToPohoda", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You have adjusted your invoice payments. To have those changes reflected in the remaining amount to be paid, please check the issued reminders..
        /// </summary>
        public static string YouHaveAdjustedYourInvoicePaymentsToChangeRemainingAmountToBePaidPleaseCheckRemindersIssued {
            get {
                return ResourceManager.GetString("YouHaveAdjustedYourInvoicePaymentsToChangeRemainingAmountToBePaidPleaseCheckRemindersI" +
                        "ssued", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must synchronize the sale voucher to the server before printing..
        /// </summary>
        public static string YouMustSynchronizeTheSaleVoucherToTheServerBeforePrinting {
            get {
                return ResourceManager.GetString("YouMustSynchronizeTheSaleVoucherToTheServerBeforePrinting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zero {0}.
        /// </summary>
        public static string ZeroValueWithPercentAndMark {
            get {
                return ResourceManager.GetString("ZeroValueWithPercentAndMark", resourceCulture);
            }
        }
    }
}
