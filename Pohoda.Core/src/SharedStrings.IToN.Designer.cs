namespace Pohoda.Core {
    public partial class SharedStrings {
        
        public static string IssueSlip {
            get {
                return ResourceManager.GetString("IssueSlip", resourceCulture);
            }
        }
        
        public static string IssueSlipDeleteErrorDueToInvoiceRelation {
            get {
                return ResourceManager.GetString("IssueSlipDeleteErrorDueToInvoiceRelation", resourceCulture);
            }
        }
        
        public static string IssueSlipDeleteText {
            get {
                return ResourceManager.GetString("IssueSlipDeleteText", resourceCulture);
            }
        }
        
        public static string IssueSlipListTitle {
            get {
                return ResourceManager.GetString("IssueSlipListTitle", resourceCulture);
            }
        }
        
        public static string IssueSlipNumberOf {
            get {
                return ResourceManager.GetString("IssueSlipNumberOf", resourceCulture);
            }
        }
        
        public static string IssueSlipProcessingIsInProgress {
            get {
                return ResourceManager.GetString("IssueSlipProcessingIsInProgress", resourceCulture);
            }
        }
        
        public static string IssueSlipStatus {
            get {
                return ResourceManager.GetString("IssueSlipStatus", resourceCulture);
            }
        }
        
        public static string IssueSlipTitle {
            get {
                return ResourceManager.GetString("IssueSlipTitle", resourceCulture);
            }
        }
        
        public static string IssueSlipTransferredQuantity {
            get {
                return ResourceManager.GetString("IssueSlipTransferredQuantity", resourceCulture);
            }
        }
        
        public static string ITAdditionalText {
            get {
                return ResourceManager.GetString("ITAdditionalText", resourceCulture);
            }
        }
        
        public static string ITCode {
            get {
                return ResourceManager.GetString("ITCode", resourceCulture);
            }
        }
        
        public static string ITDetail {
            get {
                return ResourceManager.GetString("ITDetail", resourceCulture);
            }
        }
        
        public static string ITDiscount {
            get {
                return ResourceManager.GetString("ITDiscount", resourceCulture);
            }
        }
        
        public static string ITEAN {
            get {
                return ResourceManager.GetString("ITEAN", resourceCulture);
            }
        }
        
        public static string ItemAlreadySelectedQuantityIncremented {
            get {
                return ResourceManager.GetString("ItemAlreadySelectedQuantityIncremented", resourceCulture);
            }
        }
        
        public static string ItemAlreadySelectedQuantityIncrementedWithName {
            get {
                return ResourceManager.GetString("ItemAlreadySelectedQuantityIncrementedWithName", resourceCulture);
            }
        }
        
        public static string ItemAlreadySelectedQuantityWithoutIncremented {
            get {
                return ResourceManager.GetString("ItemAlreadySelectedQuantityWithoutIncremented", resourceCulture);
            }
        }
        
        public static string ItemAlreadySelectedQuantityWithoutIncrementedWithName {
            get {
                return ResourceManager.GetString("ItemAlreadySelectedQuantityWithoutIncrementedWithName", resourceCulture);
            }
        }
        
        public static string ItemAutomaticallySelected {
            get {
                return ResourceManager.GetString("ItemAutomaticallySelected", resourceCulture);
            }
        }
        
        public static string ItemListSellingPriceValidDateFromTo {
            get {
                return ResourceManager.GetString("ItemListSellingPriceValidDateFromTo", resourceCulture);
            }
        }
        
        public static string ItemsThatYouDoNotHaveAccessToOrNoLongerExistHaveNotBeenAddedToTheDocument {
            get {
                return ResourceManager.GetString("ItemsThatYouDoNotHaveAccessToOrNoLongerExistHaveNotBeenAddedToTheDocument" +
                        "", resourceCulture);
            }
        }
        
        public static string ItemsWithNegativeQuantity {
            get {
                return ResourceManager.GetString("ItemsWithNegativeQuantity", resourceCulture);
            }
        }
        
        public static string ItemsWithZeroQuantity {
            get {
                return ResourceManager.GetString("ItemsWithZeroQuantity", resourceCulture);
            }
        }
        
        public static string ItemTemplateActivityTitle {
            get {
                return ResourceManager.GetString("ItemTemplateActivityTitle", resourceCulture);
            }
        }
        
        public static string ItemTemplateAutomaticallySelectedWithName {
            get {
                return ResourceManager.GetString("ItemTemplateAutomaticallySelectedWithName", resourceCulture);
            }
        }
        
        public static string ItemTemplateBasicInfo {
            get {
                return ResourceManager.GetString("ItemTemplateBasicInfo", resourceCulture);
            }
        }
        
        public static string ItemTemplateChildItems {
            get {
                return ResourceManager.GetString("ItemTemplateChildItems", resourceCulture);
            }
        }
        
        public static string ItemTemplateFound {
            get {
                return ResourceManager.GetString("ItemTemplateFound", resourceCulture);
            }
        }
        
        public static string ItemTemplateListTitle {
            get {
                return ResourceManager.GetString("ItemTemplateListTitle", resourceCulture);
            }
        }
        
        public static string ItemTemplateNotFound {
            get {
                return ResourceManager.GetString("ItemTemplateNotFound", resourceCulture);
            }
        }
        
        public static string ItemTemplatePhReservedQuantity {
            get {
                return ResourceManager.GetString("ItemTemplatePhReservedQuantity", resourceCulture);
            }
        }
        
        public static string ItemTemplatePickerCount {
            get {
                return ResourceManager.GetString("ItemTemplatePickerCount", resourceCulture);
            }
        }
        
        public static string ItemTemplatePickerTitle {
            get {
                return ResourceManager.GetString("ItemTemplatePickerTitle", resourceCulture);
            }
        }
        
        public static string ItemTemplatePurchasePrice {
            get {
                return ResourceManager.GetString("ItemTemplatePurchasePrice", resourceCulture);
            }
        }
        
        public static string ItemTemplateQuantity {
            get {
                return ResourceManager.GetString("ItemTemplateQuantity", resourceCulture);
            }
        }
        
        public static string ItemTemplateQuantityAndState {
            get {
                return ResourceManager.GetString("ItemTemplateQuantityAndState", resourceCulture);
            }
        }
        
        public static string ItemTemplateQuantityOnDevice {
            get {
                return ResourceManager.GetString("ItemTemplateQuantityOnDevice", resourceCulture);
            }
        }
        
        public static string ItemTemplateQuantityOnDeviceForUse {
            get {
                return ResourceManager.GetString("ItemTemplateQuantityOnDeviceForUse", resourceCulture);
            }
        }
        
        public static string ItemTemplateReceivedOrderQuantity {
            get {
                return ResourceManager.GetString("ItemTemplateReceivedOrderQuantity", resourceCulture);
            }
        }
        
        public static string ItemTemplateRegistrationNumbers {
            get {
                return ResourceManager.GetString("ItemTemplateRegistrationNumbers", resourceCulture);
            }
        }
        
        public static string ItemTemplateSalePrice {
            get {
                return ResourceManager.GetString("ItemTemplateSalePrice", resourceCulture);
            }
        }
        
        public static string ItemTemplateSellingPriceAmount {
            get {
                return ResourceManager.GetString("ItemTemplateSellingPriceAmount", resourceCulture);
            }
        }
        
        public static string ItemTemplateSellingPriceName {
            get {
                return ResourceManager.GetString("ItemTemplateSellingPriceName", resourceCulture);
            }
        }
        
        public static string ItemTemplateTextDelete {
            get {
                return ResourceManager.GetString("ItemTemplateTextDelete", resourceCulture);
            }
        }
        
        public static string ItemTemplateTransferCannotBeCompletedDueToInsufficientStockQuantity {
            get {
                return ResourceManager.GetString("ItemTemplateTransferCannotBeCompletedDueToInsufficientStockQuantity", resourceCulture);
            }
        }
        
        public static string ItemTemplateTransferInsufficientStockQuantity {
            get {
                return ResourceManager.GetString("ItemTemplateTransferInsufficientStockQuantity", resourceCulture);
            }
        }
        
        public static string ItemTemplateTransferInsufficientStockQuantityWithName {
            get {
                return ResourceManager.GetString("ItemTemplateTransferInsufficientStockQuantityWithName", resourceCulture);
            }
        }
        
        public static string ItemTemplateType {
            get {
                return ResourceManager.GetString("ItemTemplateType", resourceCulture);
            }
        }
        
        public static string ItemTemplateVatRateValidationMessage {
            get {
                return ResourceManager.GetString("ItemTemplateVatRateValidationMessage", resourceCulture);
            }
        }
        
        public static string ItemTemplateWithMovement {
            get {
                return ResourceManager.GetString("ItemTemplateWithMovement", resourceCulture);
            }
        }
        
        public static string ItemTemplateWithoutMovement {
            get {
                return ResourceManager.GetString("ItemTemplateWithoutMovement", resourceCulture);
            }
        }
        
        public static string ItIsNotPossibleToAccessExternalStorage {
            get {
                return ResourceManager.GetString("ItIsNotPossibleToAccessExternalStorage", resourceCulture);
            }
        }
        
        public static string ITIsSales {
            get {
                return ResourceManager.GetString("ITIsSales", resourceCulture);
            }
        }
        
        public static string ITName {
            get {
                return ResourceManager.GetString("ITName", resourceCulture);
            }
        }
        
        public static string ITPLU {
            get {
                return ResourceManager.GetString("ITPLU", resourceCulture);
            }
        }
        
        public static string ITPrice {
            get {
                return ResourceManager.GetString("ITPrice", resourceCulture);
            }
        }
        
        public static string ITPriceGroup {
            get {
                return ResourceManager.GetString("ITPriceGroup", resourceCulture);
            }
        }
        
        public static string ITQuantity {
            get {
                return ResourceManager.GetString("ITQuantity", resourceCulture);
            }
        }
        
        public static string ITRateVat {
            get {
                return ResourceManager.GetString("ITRateVat", resourceCulture);
            }
        }
        
        public static string ITSellingPrice {
            get {
                return ResourceManager.GetString("ITSellingPrice", resourceCulture);
            }
        }
        
        public static string ITSellingPrices {
            get {
                return ResourceManager.GetString("ITSellingPrices", resourceCulture);
            }
        }
        
        public static string ITTotalPrice {
            get {
                return ResourceManager.GetString("ITTotalPrice", resourceCulture);
            }
        }
        
        public static string ITType {
            get {
                return ResourceManager.GetString("ITType", resourceCulture);
            }
        }
        
        public static string ITTypeCard {
            get {
                return ResourceManager.GetString("ITTypeCard", resourceCulture);
            }
        }
        
        public static string ITTypeComplet {
            get {
                return ResourceManager.GetString("ITTypeComplet", resourceCulture);
            }
        }
        
        public static string ITTypeProduct {
            get {
                return ResourceManager.GetString("ITTypeProduct", resourceCulture);
            }
        }
        
        public static string ITTypeService {
            get {
                return ResourceManager.GetString("ITTypeService", resourceCulture);
            }
        }
        
        public static string ITTypeSuite {
            get {
                return ResourceManager.GetString("ITTypeSuite", resourceCulture);
            }
        }
        
        public static string ITTypeText {
            get {
                return ResourceManager.GetString("ITTypeText", resourceCulture);
            }
        }
        
        public static string ITUnit {
            get {
                return ResourceManager.GetString("ITUnit", resourceCulture);
            }
        }
        
        public static string ITUnitPrice {
            get {
                return ResourceManager.GetString("ITUnitPrice", resourceCulture);
            }
        }
        
        public static string ITVat {
            get {
                return ResourceManager.GetString("ITVat", resourceCulture);
            }
        }
        
        public static string ITVatType {
            get {
                return ResourceManager.GetString("ITVatType", resourceCulture);
            }
        }
        
        public static string January {
            get {
                return ResourceManager.GetString("January", resourceCulture);
            }
        }
        
        public static string July {
            get {
                return ResourceManager.GetString("July", resourceCulture);
            }
        }
        
        public static string June {
            get {
                return ResourceManager.GetString("June", resourceCulture);
            }
        }
        
        public static string Keys {
            get {
                return ResourceManager.GetString("Keys", resourceCulture);
            }
        }
        
        public static string Last30Days {
            get {
                return ResourceManager.GetString("Last30Days", resourceCulture);
            }
        }
        
        public static string LastMonth {
            get {
                return ResourceManager.GetString("LastMonth", resourceCulture);
            }
        }
        
        public static string LastThirtyDays {
            get {
                return ResourceManager.GetString("LastThirtyDays", resourceCulture);
            }
        }
        
        public static string LastWeek {
            get {
                return ResourceManager.GetString("LastWeek", resourceCulture);
            }
        }
        
        public static string LastYear {
            get {
                return ResourceManager.GetString("LastYear", resourceCulture);
            }
        }
        
        public static string LessThan30DaysAgo {
            get {
                return ResourceManager.GetString("LessThan30DaysAgo", resourceCulture);
            }
        }
        
        public static string LicenceExpiredAndApplicationWillSwitchToStartVersionSoon {
            get {
                return ResourceManager.GetString("LicenceExpiredAndApplicationWillSwitchToStartVersionSoon", resourceCulture);
            }
        }
        
        public static string LicenceVariant {
            get {
                return ResourceManager.GetString("LicenceVariant", resourceCulture);
            }
        }
        
        public static string LicenseVerificationFailed {
            get {
                return ResourceManager.GetString("LicenseVerificationFailed", resourceCulture);
            }
        }
        
        public static string LicenseVerificationInProgress {
            get {
                return ResourceManager.GetString("LicenseVerificationInProgress", resourceCulture);
            }
        }
        
        public static string LinkedAdvanceInvoiceSynchronizationFailedRunSynchronization {
            get {
                return ResourceManager.GetString("LinkedAdvanceInvoiceSynchronizationFailedRunSynchronization", resourceCulture);
            }
        }
        
        public static string LinkedIssuedOfferAllovedSynchronizationToPohoda {
            get {
                return ResourceManager.GetString("LinkedIssuedOfferAllovedSynchronizationToPohoda", resourceCulture);
            }
        }
        
        public static string LiqDate {
            get {
                return ResourceManager.GetString("LiqDate", resourceCulture);
            }
        }
        
        public static string LiqNote {
            get {
                return ResourceManager.GetString("LiqNote", resourceCulture);
            }
        }
        
        public static string LiquidatedAmountInCurrency {
            get {
                return ResourceManager.GetString("LiquidatedAmountInCurrency", resourceCulture);
            }
        }
        
        public static string LiquidationDateMustBeBiggerThenDocumentDateValidationMessage {
            get {
                return ResourceManager.GetString("LiquidationDateMustBeBiggerThenDocumentDateValidationMessage", resourceCulture);
            }
        }
        
        public static string LiquidationDeleteDialog {
            get {
                return ResourceManager.GetString("LiquidationDeleteDialog", resourceCulture);
            }
        }
        
        public static string LiquidationShowInvoice {
            get {
                return ResourceManager.GetString("LiquidationShowInvoice", resourceCulture);
            }
        }
        
        public static string LiquidationShowLiq {
            get {
                return ResourceManager.GetString("LiquidationShowLiq", resourceCulture);
            }
        }
        
        public static string LiquidationShowTitle {
            get {
                return ResourceManager.GetString("LiquidationShowTitle", resourceCulture);
            }
        }
        
        public static string LiquidationTotalAmountChanged {
            get {
                return ResourceManager.GetString("LiquidationTotalAmountChanged", resourceCulture);
            }
        }
        
        public static string LiquidationTypeIsNotSupported {
            get {
                return ResourceManager.GetString("LiquidationTypeIsNotSupported", resourceCulture);
            }
        }
        
        public static string LiquidationTypeStandalone {
            get {
                return ResourceManager.GetString("LiquidationTypeStandalone", resourceCulture);
            }
        }
        
        public static string LiquidationTypeWithCashTransaction {
            get {
                return ResourceManager.GetString("LiquidationTypeWithCashTransaction", resourceCulture);
            }
        }
        
        public static string ListActionSearch {
            get {
                return ResourceManager.GetString("ListActionSearch", resourceCulture);
            }
        }
        
        public static string ListItemActionCall {
            get {
                return ResourceManager.GetString("ListItemActionCall", resourceCulture);
            }
        }
        
        public static string ListItemActionCancel {
            get {
                return ResourceManager.GetString("ListItemActionCancel", resourceCulture);
            }
        }
        
        public static string ListItemActionCopy {
            get {
                return ResourceManager.GetString("ListItemActionCopy", resourceCulture);
            }
        }
        
        public static string ListItemActionCreateAdvanceInvoiceTaxDocument {
            get {
                return ResourceManager.GetString("ListItemActionCreateAdvanceInvoiceTaxDocument", resourceCulture);
            }
        }
        
        public static string ListItemActionCreateDocument {
            get {
                return ResourceManager.GetString("ListItemActionCreateDocument", resourceCulture);
            }
        }
        
        public static string ListItemActionDelete {
            get {
                return ResourceManager.GetString("ListItemActionDelete", resourceCulture);
            }
        }
        
        public static string ListItemActionMail {
            get {
                return ResourceManager.GetString("ListItemActionMail", resourceCulture);
            }
        }
        
        public static string ListItemActionPay {
            get {
                return ResourceManager.GetString("ListItemActionPay", resourceCulture);
            }
        }
        
        public static string ListItemActionPreview {
            get {
                return ResourceManager.GetString("ListItemActionPreview", resourceCulture);
            }
        }
        
        public static string ListItemActionPrintReceipt {
            get {
                return ResourceManager.GetString("ListItemActionPrintReceipt", resourceCulture);
            }
        }
        
        public static string ListItemActionRefund {
            get {
                return ResourceManager.GetString("ListItemActionRefund", resourceCulture);
            }
        }
        
        public static string ListItemActionSendByEmail {
            get {
                return ResourceManager.GetString("ListItemActionSendByEmail", resourceCulture);
            }
        }
        
        public static string ListItemActionShare {
            get {
                return ResourceManager.GetString("ListItemActionShare", resourceCulture);
            }
        }
        
        public static string ListItemActionShowAdvanceInvoiceTaxDocument {
            get {
                return ResourceManager.GetString("ListItemActionShowAdvanceInvoiceTaxDocument", resourceCulture);
            }
        }
        
        public static string ListItemActionShowCashTransaction {
            get {
                return ResourceManager.GetString("ListItemActionShowCashTransaction", resourceCulture);
            }
        }
        
        public static string ListItemActionSyncDetails {
            get {
                return ResourceManager.GetString("ListItemActionSyncDetails", resourceCulture);
            }
        }
        
        public static string ListItemActionVyuctovatZF {
            get {
                return ResourceManager.GetString("ListItemActionVyuctovatZF", resourceCulture);
            }
        }
        
        public static string ListItemActionZobrazitFV {
            get {
                return ResourceManager.GetString("ListItemActionZobrazitFV", resourceCulture);
            }
        }
        
        public static string ListNoItems {
            get {
                return ResourceManager.GetString("ListNoItems", resourceCulture);
            }
        }
        
        public static string LoadingCompanyList {
            get {
                return ResourceManager.GetString("LoadingCompanyList", resourceCulture);
            }
        }
        
        public static string LoadingCreateDocument {
            get {
                return ResourceManager.GetString("LoadingCreateDocument", resourceCulture);
            }
        }
        
        public static string LoadingCreateDocumentPreview {
            get {
                return ResourceManager.GetString("LoadingCreateDocumentPreview", resourceCulture);
            }
        }
        
        public static string LoadingDataText {
            get {
                return ResourceManager.GetString("LoadingDataText", resourceCulture);
            }
        }
        
        public static string LoadingDeductionDocuments {
            get {
                return ResourceManager.GetString("LoadingDeductionDocuments", resourceCulture);
            }
        }
        
        public static string LoadingDeletingCashTransaction {
            get {
                return ResourceManager.GetString("LoadingDeletingCashTransaction", resourceCulture);
            }
        }
        
        public static string LoadingInProgress {
            get {
                return ResourceManager.GetString("LoadingInProgress", resourceCulture);
            }
        }
        
        public static string LoadingIssuedOffersToTransfer {
            get {
                return ResourceManager.GetString("LoadingIssuedOffersToTransfer", resourceCulture);
            }
        }
        
        public static string LoadingIssueSlipToTransfer {
            get {
                return ResourceManager.GetString("LoadingIssueSlipToTransfer", resourceCulture);
            }
        }
        
        public static string LoadingOrdersToTransfer {
            get {
                return ResourceManager.GetString("LoadingOrdersToTransfer", resourceCulture);
            }
        }
        
        public static string LoadingPayDocuments {
            get {
                return ResourceManager.GetString("LoadingPayDocuments", resourceCulture);
            }
        }
        
        public static string LoggingInProgress {
            get {
                return ResourceManager.GetString("LoggingInProgress", resourceCulture);
            }
        }
        
        public static string LoggingOut {
            get {
                return ResourceManager.GetString("LoggingOut", resourceCulture);
            }
        }
        
        public static string LoginButton {
            get {
                return ResourceManager.GetString("LoginButton", resourceCulture);
            }
        }
        
        public static string LoginButtonCode {
            get {
                return ResourceManager.GetString("LoginButtonCode", resourceCulture);
            }
        }
        
        public static string LoginButtonCompany {
            get {
                return ResourceManager.GetString("LoginButtonCompany", resourceCulture);
            }
        }
        
        public static string LoginButtonIos {
            get {
                return ResourceManager.GetString("LoginButtonIos", resourceCulture);
            }
        }
        
        public static string LoginCode {
            get {
                return ResourceManager.GetString("LoginCode", resourceCulture);
            }
        }
        
        public static string LoginCodeHeader {
            get {
                return ResourceManager.GetString("LoginCodeHeader", resourceCulture);
            }
        }
        
        public static string LoginCompany {
            get {
                return ResourceManager.GetString("LoginCompany", resourceCulture);
            }
        }
        
        public static string LoginEmail {
            get {
                return ResourceManager.GetString("LoginEmail", resourceCulture);
            }
        }
        
        public static string LoginHasExpiredOnTheServerSignInAgain {
            get {
                return ResourceManager.GetString("LoginHasExpiredOnTheServerSignInAgain", resourceCulture);
            }
        }
        
        public static string LoginHeader {
            get {
                return ResourceManager.GetString("LoginHeader", resourceCulture);
            }
        }
        
        public static string LoginHeaderMphAccount {
            get {
                return ResourceManager.GetString("LoginHeaderMphAccount", resourceCulture);
            }
        }
        
        public static string LoginHeaderLorbeVik {
            get {
                return ResourceManager.GetString("LoginHeaderLorbeVik", resourceCulture);
            }
        }
        
        public static string LoginPassword {
            get {
                return ResourceManager.GetString("LoginPassword", resourceCulture);
            }
        }
        
        public static string LoginRegister {
            get {
                return ResourceManager.GetString("LoginRegister", resourceCulture);
            }
        }
        
        public static string LoginReloadCompanies {
            get {
                return ResourceManager.GetString("LoginReloadCompanies", resourceCulture);
            }
        }
        
        public static string LoginSelectCompanyHeader {
            get {
                return ResourceManager.GetString("LoginSelectCompanyHeader", resourceCulture);
            }
        }
        
        public static string Logout {
            get {
                return ResourceManager.GetString("Logout", resourceCulture);
            }
        }
        
        public static string LogoutMessage {
            get {
                return ResourceManager.GetString("LogoutMessage", resourceCulture);
            }
        }
        
        public static string LQAmount {
            get {
                return ResourceManager.GetString("LQAmount", resourceCulture);
            }
        }
        
        public static string ManualResolutionSelection {
            get {
                return ResourceManager.GetString("ManualResolutionSelection", resourceCulture);
            }
        }
        
        public static string March {
            get {
                return ResourceManager.GetString("March", resourceCulture);
            }
        }
        
        public static string May {
            get {
                return ResourceManager.GetString("May", resourceCulture);
            }
        }
        
        public static string MenuItemsSettingsForIssuedDocumentsTitle {
            get {
                return ResourceManager.GetString("MenuItemsSettingsForIssuedDocumentsTitle", resourceCulture);
            }
        }
        
        public static string MenuItemsSettingsForReceivedDocumentsTitle {
            get {
                return ResourceManager.GetString("MenuItemsSettingsForReceivedDocumentsTitle", resourceCulture);
            }
        }
        
        public static string Message {
            get {
                return ResourceManager.GetString("Message", resourceCulture);
            }
        }
        
        public static string MessageForRecipientTitle {
            get {
                return ResourceManager.GetString("MessageForRecipientTitle", resourceCulture);
            }
        }
        
        public static string MessageWasSuccessfullySentToCustomerSupport {
            get {
                return ResourceManager.GetString("MessageWasSuccessfullySentToCustomerSupport", resourceCulture);
            }
        }
        
        public static string MessageWasSuccessfullySentToServiceBox {
            get {
                return ResourceManager.GetString("MessageWasSuccessfullySentToServiceBox", resourceCulture);
            }
        }
        
        public static string MissingIbanInfo {
            get {
                return ResourceManager.GetString("MissingIbanInfo", resourceCulture);
            }
        }
        
        public static string MobileApplicationMPOHODA {
            get {
                return ResourceManager.GetString("MobileApplicationMPOHODA", resourceCulture);
            }
        }
        
        public static string MoreItemTemplatesFound {
            get {
                return ResourceManager.GetString("MoreItemTemplatesFound", resourceCulture);
            }
        }
        
        public static string MoreThan360DaysAgo {
            get {
                return ResourceManager.GetString("MoreThan360DaysAgo", resourceCulture);
            }
        }
        
        public static string MphDocumentRoundingNotInToleratedBounds {
            get {
                return ResourceManager.GetString("MphDocumentRoundingNotInToleratedBounds", resourceCulture);
            }
        }
        
        public static string MultipleCreditCardPaymentsCannotBeUsed {
            get {
                return ResourceManager.GetString("MultipleCreditCardPaymentsCannotBeUsed", resourceCulture);
            }
        }
        
        public static string NetPrinter {
            get {
                return ResourceManager.GetString("NetPrinter", resourceCulture);
            }
        }
        
        public static string NewExchangeRateEqualsOriginalExchangeRate {
            get {
                return ResourceManager.GetString("NewExchangeRateEqualsOriginalExchangeRate", resourceCulture);
            }
        }
        
        public static string News {
            get {
                return ResourceManager.GetString("News", resourceCulture);
            }
        }
        
        public static string NewUserRegistration {
            get {
                return ResourceManager.GetString("NewUserRegistration", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string NoExchangeRateSetAvailable {
            get {
                return ResourceManager.GetString("NoExchangeRateSetAvailable", resourceCulture);
            }
        }
        
        public static string NoItemTemplateItemsFound {
            get {
                return ResourceManager.GetString("NoItemTemplateItemsFound", resourceCulture);
            }
        }
        
        public static string NonTaxAdvanceInvoiceDeductionPrice {
            get {
                return ResourceManager.GetString("NonTaxAdvanceInvoiceDeductionPrice", resourceCulture);
            }
        }
        
        public static string NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency {
            get {
                return ResourceManager.GetString("NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency", resourceCulture);
            }
        }
        
        public static string Note {
            get {
                return ResourceManager.GetString("Note", resourceCulture);
            }
        }
        
        public static string NoteMpohoda {
            get {
                return ResourceManager.GetString("NoteMpohoda", resourceCulture);
            }
        }
        
        public static string NoTerminalPortSpecified {
            get {
                return ResourceManager.GetString("NoTerminalPortSpecified", resourceCulture);
            }
        }
        
        public static string NoTerminalTypeSelected {
            get {
                return ResourceManager.GetString("NoTerminalTypeSelected", resourceCulture);
            }
        }
        
        public static string Notice {
            get {
                return ResourceManager.GetString("Notice", resourceCulture);
            }
        }
        
        public static string NotOffer {
            get {
                return ResourceManager.GetString("NotOffer", resourceCulture);
            }
        }
        
        public static string NotSelected {
            get {
                return ResourceManager.GetString("NotSelected", resourceCulture);
            }
        }
        
        public static string NotSupportedVersionInfoMessage {
            get {
                return ResourceManager.GetString("NotSupportedVersionInfoMessage", resourceCulture);
            }
        }
        
        public static string NotSynchronized {
            get {
                return ResourceManager.GetString("NotSynchronized", resourceCulture);
            }
        }
        
        public static string NotYetSynchronizedToApi {
            get {
                return ResourceManager.GetString("NotYetSynchronizedToApi", resourceCulture);
            }
        }
        
        public static string NoValidCashRegister {
            get {
                return ResourceManager.GetString("NoValidCashRegister", resourceCulture);
            }
        }
        
        public static string November {
            get {
                return ResourceManager.GetString("November", resourceCulture);
            }
        }
        
        public static string NsOnliceCantCopyDocument {
            get {
                return ResourceManager.GetString("NsOnliceCantCopyDocument", resourceCulture);
            }
        }
        
        public static string Number {
            get {
                return ResourceManager.GetString("Number", resourceCulture);
            }
        }
        
        public static string NumberOfDaysUntilEndOfLicense {
            get {
                return ResourceManager.GetString("NumberOfDaysUntilEndOfLicense", resourceCulture);
            }
        }
        
        public static string NumberOfSelectedRegistrationNumbers {
            get {
                return ResourceManager.GetString("NumberOfSelectedRegistrationNumbers", resourceCulture);
            }
        }
        
        public static string NumericalSeries {
            get {
                return ResourceManager.GetString("NumericalSeries", resourceCulture);
            }
        }
        
        public static string NumericalSeriesAdministration {
            get {
                return ResourceManager.GetString("NumericalSeriesAdministration", resourceCulture);
            }
        }
        
        public static string NumericalSeriesAdministrationCancellationConfirmation {
            get {
                return ResourceManager.GetString("NumericalSeriesAdministrationCancellationConfirmation", resourceCulture);
            }
        }
        
        public static string NumericalSeriesAdministrationConfirm {
            get {
                return ResourceManager.GetString("NumericalSeriesAdministrationConfirm", resourceCulture);
            }
        }
        
        public static string NumericalSeriesAdministrationConfirmationCheckText {
            get {
                return ResourceManager.GetString("NumericalSeriesAdministrationConfirmationCheckText", resourceCulture);
            }
        }
        
        public static string NumericalSeriesAdministrationDeviceListInfoText {
            get {
                return ResourceManager.GetString("NumericalSeriesAdministrationDeviceListInfoText", resourceCulture);
            }
        }
        
        public static string NumericalSeriesAdministrationGenerateNewConfirmationQuestion {
            get {
                return ResourceManager.GetString("NumericalSeriesAdministrationGenerateNewConfirmationQuestion", resourceCulture);
            }
        }
        
        public static string NumericalSeriesAdministrationGenerateNewInfo {
            get {
                return ResourceManager.GetString("NumericalSeriesAdministrationGenerateNewInfo", resourceCulture);
            }
        }
        
        public static string NumericalSeriesAdministrationShowDeviceNumericalSeries {
            get {
                return ResourceManager.GetString("NumericalSeriesAdministrationShowDeviceNumericalSeries", resourceCulture);
            }
        }
        
        public static string NumericalSeriesAdministrationSourceDeviceOs {
            get {
                return ResourceManager.GetString("NumericalSeriesAdministrationSourceDeviceOs", resourceCulture);
            }
        }
        
        public static string NumericalSeriesAdministrationTransferConfirmationQuestion {
            get {
                return ResourceManager.GetString("NumericalSeriesAdministrationTransferConfirmationQuestion", resourceCulture);
            }
        }
        
        public static string NumericalSeriesAdministrationTransferFromDeviceInfo {
            get {
                return ResourceManager.GetString("NumericalSeriesAdministrationTransferFromDeviceInfo", resourceCulture);
            }
        }
        
        public static string NumericalSeriesCheck {
            get {
                return ResourceManager.GetString("NumericalSeriesCheck", resourceCulture);
            }
        }
        
        public static string NumericalSeriesCreateNewOrTransferDecisionInfo {
            get {
                return ResourceManager.GetString("NumericalSeriesCreateNewOrTransferDecisionInfo", resourceCulture);
            }
        }
        
        public static string NumericalSeriesCreateNewOrTransferDecisionQuestionInfo {
            get {
                return ResourceManager.GetString("NumericalSeriesCreateNewOrTransferDecisionQuestionInfo", resourceCulture);
            }
        }
        
        public static string NumericalSeriesGenerateNew {
            get {
                return ResourceManager.GetString("NumericalSeriesGenerateNew", resourceCulture);
            }
        }
        
        public static string NumericalSeriesInfoLoadingError {
            get {
                return ResourceManager.GetString("NumericalSeriesInfoLoadingError", resourceCulture);
            }
        }
        
        public static string NumericalSeriesTransfer {
            get {
                return ResourceManager.GetString("NumericalSeriesTransfer", resourceCulture);
            }
        }
    }
}
