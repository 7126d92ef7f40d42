namespace Pohoda.Core {
    public partial class SharedStrings {

        /// <summary>
        ///   Looks up a localized string similar to Device info.
        /// </summary>
        public static string NumericalSeriesTransferDeviceInfoSectionTitle {
            get {
                return ResourceManager.GetString("NumericalSeriesTransferDeviceInfoSectionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Numbering series of the current device.
        /// </summary>
        public static string NumericalSeriesTransferDeviceNumericalSeries {
            get {
                return ResourceManager.GetString("NumericalSeriesTransferDeviceNumericalSeries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device&apos;s numbering series.
        /// </summary>
        public static string NumericalSeriesTransferDeviceNumericalSeriesSectionTitle {
            get {
                return ResourceManager.GetString("NumericalSeriesTransferDeviceNumericalSeriesSectionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while transferring Pohoda data..
        /// </summary>
        public static string NumericalSeriesTransferError {
            get {
                return ResourceManager.GetString("NumericalSeriesTransferError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pohoda data transfer successful.
        /// </summary>
        public static string NumericalSeriesTransferFinished {
            get {
                return ResourceManager.GetString("NumericalSeriesTransferFinished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to will be assigned.
        /// </summary>
        public static string NumericalSeriesTransferFromDevice {
            get {
                return ResourceManager.GetString("NumericalSeriesTransferFromDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preparing the transfer of Pohoda data..
        /// </summary>
        public static string NumericalSeriesTransferInProgress {
            get {
                return ResourceManager.GetString("NumericalSeriesTransferInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No source device was selected..
        /// </summary>
        public static string NumericalSeriesTransferNoSourceDevice {
            get {
                return ResourceManager.GetString("NumericalSeriesTransferNoSourceDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operating system.
        /// </summary>
        public static string NumericalSeriesTransferOperatingSystem {
            get {
                return ResourceManager.GetString("NumericalSeriesTransferOperatingSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source device (from which the numeric series will be taken).
        /// </summary>
        public static string NumericalSeriesTransferSourceDevice {
            get {
                return ResourceManager.GetString("NumericalSeriesTransferSourceDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to October.
        /// </summary>
        public static string October {
            get {
                return ResourceManager.GetString("October", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Issued offer.
        /// </summary>
        public static string Offer {
            get {
                return ResourceManager.GetString("Offer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End date.
        /// </summary>
        public static string OfferDateTo {
            get {
                return ResourceManager.GetString("OfferDateTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The end date cannot be earlier than the specified date from.
        /// </summary>
        public static string OfferDateToCannotBeBeforeDate {
            get {
                return ResourceManager.GetString("OfferDateToCannotBeBeforeDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offer status.
        /// </summary>
        public static string OfferStatus {
            get {
                return ResourceManager.GetString("OfferStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rejected.
        /// </summary>
        public static string OfferStatusRejected {
            get {
                return ResourceManager.GetString("OfferStatusRejected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sent for approval.
        /// </summary>
        public static string OfferStatusSentForApproval {
            get {
                return ResourceManager.GetString("OfferStatusSentForApproval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unfinished after end date.
        /// </summary>
        public static string OfferStatusUnfinishedAfterEndDate {
            get {
                return ResourceManager.GetString("OfferStatusUnfinishedAfterEndDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only item templates in stock.
        /// </summary>
        public static string OnlyItemTemplatesInStock {
            get {
                return ResourceManager.GetString("OnlyItemTemplatesInStock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show only records with stock registration number.
        /// </summary>
        public static string OnlyStockRegistrationNumbers {
            get {
                return ResourceManager.GetString("OnlyStockRegistrationNumbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opening company ....
        /// </summary>
        public static string OpeningCompany {
            get {
                return ResourceManager.GetString("OpeningCompany", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The operation cannot be performed due to the current status of payment terminal..
        /// </summary>
        public static string OperationFailedDueToPaymentTerminalStatus {
            get {
                return ResourceManager.GetString("OperationFailedDueToPaymentTerminalStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order acknowledgement.
        /// </summary>
        public static string OrderConfirmation {
            get {
                return ResourceManager.GetString("OrderConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date from.
        /// </summary>
        public static string OrderDateFrom {
            get {
                return ResourceManager.GetString("OrderDateFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The date from cannot be earlier than the specified date to.
        /// </summary>
        public static string OrderDateFromCannotBeBeforeDate {
            get {
                return ResourceManager.GetString("OrderDateFromCannotBeBeforeDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date from / to.
        /// </summary>
        public static string OrderDateFromTo {
            get {
                return ResourceManager.GetString("OrderDateFromTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date to.
        /// </summary>
        public static string OrderDateTo {
            get {
                return ResourceManager.GetString("OrderDateTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The &apos;Date to&apos; cannot be earlier than the specified &apos;Date of preparation&apos;.
        /// </summary>
        public static string OrderDateToCannotBeBeforeDate {
            get {
                return ResourceManager.GetString("OrderDateToCannotBeBeforeDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The end date cannot be earlier than the specified date from.
        /// </summary>
        public static string OrderDateToCannotBeBeforeDateFrom {
            get {
                return ResourceManager.GetString("OrderDateToCannotBeBeforeDateFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivered quantity.
        /// </summary>
        public static string OrderDeliveredQuantity {
            get {
                return ResourceManager.GetString("OrderDeliveredQuantity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The end date for the sale in Slovak.
        /// </summary>
        public static string OrderDeliverEndDate {
            get {
                return ResourceManager.GetString("OrderDeliverEndDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The start date for the sale in Slovak.
        /// </summary>
        public static string OrderDeliverStartDate {
            get {
                return ResourceManager.GetString("OrderDeliverStartDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order form.
        /// </summary>
        public static string OrderDocument {
            get {
                return ResourceManager.GetString("OrderDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to We ordered.
        /// </summary>
        public static string Ordered {
            get {
                return ResourceManager.GetString("Ordered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I am posting the order and reserving Item.
        /// </summary>
        public static string OrderIReserved {
            get {
                return ResourceManager.GetString("OrderIReserved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stock has been reserved for the order.
        /// </summary>
        public static string OrderIsReserved {
            get {
                return ResourceManager.GetString("OrderIsReserved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to It is not possible to edit the order until the printing process has been completed.
        /// </summary>
        public static string OrderProcessingIsInProgress {
            get {
                return ResourceManager.GetString("OrderProcessingIsInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order status.
        /// </summary>
        public static string OrderStatus {
            get {
                return ResourceManager.GetString("OrderStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Completed.
        /// </summary>
        public static string OrderStatusFinished {
            get {
                return ResourceManager.GetString("OrderStatusFinished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Partially completed.
        /// </summary>
        public static string OrderStatusPartiallyFinished {
            get {
                return ResourceManager.GetString("OrderStatusPartiallyFinished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Permanent order.
        /// </summary>
        public static string OrderStatusPermanentOrder {
            get {
                return ResourceManager.GetString("OrderStatusPermanentOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unfinished.
        /// </summary>
        public static string OrderStatusUnfinished {
            get {
                return ResourceManager.GetString("OrderStatusUnfinished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unfinished after end date.
        /// </summary>
        public static string OrderStatusUnfinishedAfterEndDate {
            get {
                return ResourceManager.GetString("OrderStatusUnfinishedAfterEndDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unfinished a.e.d.
        /// </summary>
        public static string OrderStatusUnfinishedAfterEndDateShort {
            get {
                return ResourceManager.GetString("OrderStatusUnfinishedAfterEndDateShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invoice for an order.
        /// </summary>
        public static string OrderToInvoice {
            get {
                return ResourceManager.GetString("OrderToInvoice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order transfer.
        /// </summary>
        public static string OrderTransfer {
            get {
                return ResourceManager.GetString("OrderTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Android.
        /// </summary>
        public static string OsAndroid {
            get {
                return ResourceManager.GetString("OsAndroid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to iOS.
        /// </summary>
        public static string OsIos {
            get {
                return ResourceManager.GetString("OsIos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other options.
        /// </summary>
        public static string OtherOptions {
            get {
                return ResourceManager.GetString("OtherOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Due in.
        /// </summary>
        public static string OverdueIn {
            get {
                return ResourceManager.GetString("OverdueIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paid invoices in POHODA cannot be synchronized with PDA (received invoice cannot be reversed through API, so synchronization is not possible)..
        /// </summary>
        public static string PaidInvoiceCanNotBeSynchronized {
            get {
                return ResourceManager.GetString("PaidInvoiceCanNotBeSynchronized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing to paragon is not supported for issued offer..
        /// </summary>
        public static string ParagonPrintingIsNotSupportedForIssuedOffer {
            get {
                return ResourceManager.GetString("ParagonPrintingIsNotSupportedForIssuedOffer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing to paragon is not supported for the expense cash transaction.
        /// </summary>
        public static string ParagonPrintingIsNotSupportedForTheExpenseCashTransaction {
            get {
                return ResourceManager.GetString("ParagonPrintingIsNotSupportedForTheExpenseCashTransaction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing the paragon for the received invoice is not supported..
        /// </summary>
        public static string ParagonPrintingIsNotSupportedForTheReceivedInvoice {
            get {
                return ResourceManager.GetString("ParagonPrintingIsNotSupportedForTheReceivedInvoice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing to paragon is not supported for the specified sale voucher type..
        /// </summary>
        public static string ParagonPrintingIsNotSupportedForTheSpecifiedSaleVoucherType {
            get {
                return ResourceManager.GetString("ParagonPrintingIsNotSupportedForTheSpecifiedSaleVoucherType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paid in part.
        /// </summary>
        public static string PartiallyPaid {
            get {
                return ResourceManager.GetString("PartiallyPaid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paused.
        /// </summary>
        public static string Paused {
            get {
                return ResourceManager.GetString("Paused", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The cash transaction for the receipt is being uploaded..
        /// </summary>
        public static string PayDocumentCashTransactionLoading {
            get {
                return ResourceManager.GetString("PayDocumentCashTransactionLoading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating the payment..
        /// </summary>
        public static string PayDocumentLoading {
            get {
                return ResourceManager.GetString("PayDocumentLoading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error processing the card payment..
        /// </summary>
        public static string PaymentCardPaymentProcessingWasNotSuccessful {
            get {
                return ResourceManager.GetString("PaymentCardPaymentProcessingWasNotSuccessful", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The date of Supply.
        /// </summary>
        public static string PaymentDate {
            get {
                return ResourceManager.GetString("PaymentDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date of issue.
        /// </summary>
        public static string PaymentDocDate {
            get {
                return ResourceManager.GetString("PaymentDocDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Due date.
        /// </summary>
        public static string PaymentDocDue {
            get {
                return ResourceManager.GetString("PaymentDocDue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment information.
        /// </summary>
        public static string PaymentInformation {
            get {
                return ResourceManager.GetString("PaymentInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uploading the payment information..
        /// </summary>
        public static string PaymentLoading {
            get {
                return ResourceManager.GetString("PaymentLoading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Internet connection for downloading the payment information..
        /// </summary>
        public static string PaymentNoInternet {
            get {
                return ResourceManager.GetString("PaymentNoInternet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment status.
        /// </summary>
        public static string PaymentStatus {
            get {
                return ResourceManager.GetString("PaymentStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment terminal.
        /// </summary>
        public static string PaymentTerminal {
            get {
                return ResourceManager.GetString("PaymentTerminal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment terminal ID.
        /// </summary>
        public static string PaymentTerminalId {
            get {
                return ResourceManager.GetString("PaymentTerminalId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Terminal ID.
        /// </summary>
        public static string PaymentTerminalIdShort {
            get {
                return ResourceManager.GetString("PaymentTerminalIdShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A new transaction cannot be initiated at this POS terminal until the pending payments are processed..
        /// </summary>
        public static string PaymentTerminalQuestionWhenHasSomeUnsentPayment {
            get {
                return ResourceManager.GetString("PaymentTerminalQuestionWhenHasSomeUnsentPayment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment terminal status.
        /// </summary>
        public static string PaymentTerminalStatus {
            get {
                return ResourceManager.GetString("PaymentTerminalStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete the terminal?.
        /// </summary>
        public static string PaymentTerminalStatusDeleteDialog {
            get {
                return ResourceManager.GetString("PaymentTerminalStatusDeleteDialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to change the status?.
        /// </summary>
        public static string PaymentTerminalStatusEditDialog {
            get {
                return ResourceManager.GetString("PaymentTerminalStatusEditDialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change it, anyway?.
        /// </summary>
        public static string PaymentTerminalStatusSuccessByUserDialog {
            get {
                return ResourceManager.GetString("PaymentTerminalStatusSuccessByUserDialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment terminal.
        /// </summary>
        public static string PaymentTerminalTitle {
            get {
                return ResourceManager.GetString("PaymentTerminalTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment terminal type.
        /// </summary>
        public static string PaymentTerminalType {
            get {
                return ResourceManager.GetString("PaymentTerminalType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Method of payment.
        /// </summary>
        public static string PaymentTypeActivityTitle {
            get {
                return ResourceManager.GetString("PaymentTypeActivityTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        public static string PaymentTypeDefault {
            get {
                return ResourceManager.GetString("PaymentTypeDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Method of payment description.
        /// </summary>
        public static string PaymentTypeDesc {
            get {
                return ResourceManager.GetString("PaymentTypeDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General method of payment (no fiscal, value of benefit, advance payment).
        /// </summary>
        public static string PaymentTypeGeneralPaymentType {
            get {
                return ResourceManager.GetString("PaymentTypeGeneralPaymentType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        public static string PaymentTypeIsDefault {
            get {
                return ResourceManager.GetString("PaymentTypeIsDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default method of payment.
        /// </summary>
        public static string PaymentTypeIsDefaultForSaleVoucher {
            get {
                return ResourceManager.GetString("PaymentTypeIsDefaultForSaleVoucher", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The method of payment is used also in another agendas and can not be removed..
        /// </summary>
        public static string PaymentTypeIsUsedInOtherAgendas {
            get {
                return ResourceManager.GetString("PaymentTypeIsUsedInOtherAgendas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The payment method is used in sales tickets and can not be deleted..
        /// </summary>
        public static string PaymentTypeIsUsedInSaleVoucher {
            get {
                return ResourceManager.GetString("PaymentTypeIsUsedInSaleVoucher", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offer type of payment.
        /// </summary>
        public static string PaymentTypeOffer {
            get {
                return ResourceManager.GetString("PaymentTypeOffer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value for work or contribution.
        /// </summary>
        public static string PaymentTypeTicketValue {
            get {
                return ResourceManager.GetString("PaymentTypeTicketValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment types.
        /// </summary>
        public static string PaymentTypeTitle {
            get {
                return ResourceManager.GetString("PaymentTypeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invoices.
        /// </summary>
        public static string PaymentTypeUsageInvoices {
            get {
                return ResourceManager.GetString("PaymentTypeUsageInvoices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tickets.
        /// </summary>
        public static string PaymentTypeUsageSaleVouchers {
            get {
                return ResourceManager.GetString("PaymentTypeUsageSaleVouchers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to It is not possible to payment with this cash register in this state with no Internet connection. Cancel the current operation and try again when the device has a stable Internet connection..
        /// </summary>
        public static string PayWithCashTransactionNoInternetConnection {
            get {
                return ResourceManager.GetString("PayWithCashTransactionNoInternetConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to It is not possible to pay with a cash transaction. No valid cash register is selected.
        /// </summary>
        public static string PayWithCashTransactionNoValidCashRegister {
            get {
                return ResourceManager.GetString("PayWithCashTransactionNoValidCashRegister", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PDF file display failed..
        /// </summary>
        public static string PdfDisplayingFailed {
            get {
                return ResourceManager.GetString("PdfDisplayingFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email including PDF file failed to send..
        /// </summary>
        public static string PdfSendingByMailFailed {
            get {
                return ResourceManager.GetString("PdfSendingByMailFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PDF file sharing failed..
        /// </summary>
        public static string PdfSharingFailed {
            get {
                return ResourceManager.GetString("PdfSharingFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PDF viewer not installed on device..
        /// </summary>
        public static string PdfViewerNotInstalled {
            get {
                return ResourceManager.GetString("PdfViewerNotInstalled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete batch.
        /// </summary>
        public static string PdItemsDeleteBatch {
            get {
                return ResourceManager.GetString("PdItemsDeleteBatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to pdp.
        /// </summary>
        public static string Pdp {
            get {
                return ResourceManager.GetString("Pdp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Record with this PDP has already been downloaded to the device..
        /// </summary>
        public static string PDPhAlreadySync {
            get {
                return ResourceManager.GetString("PDPhAlreadySync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving data..
        /// </summary>
        public static string PDSaveSyncProgress {
            get {
                return ResourceManager.GetString("PDSaveSyncProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Issued offers waiting to be sent.
        /// </summary>
        public static string PendingIssuedOffers {
            get {
                return ResourceManager.GetString("PendingIssuedOffers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Issue slips waiting to be sent.
        /// </summary>
        public static string PendingIssueSlips {
            get {
                return ResourceManager.GetString("PendingIssueSlips", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of orders waiting to be sent.
        /// </summary>
        public static string PendingOrders {
            get {
                return ResourceManager.GetString("PendingOrders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Permission to access the camera is required..
        /// </summary>
        public static string PermissionRequestRationaleTitle {
            get {
                return ResourceManager.GetString("PermissionRequestRationaleTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Record could not be deleted because the PDP has already been downloaded..
        /// </summary>
        public static string PhSyncDeleteLocked {
            get {
                return ResourceManager.GetString("PhSyncDeleteLocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select at least one advance invoice payment filter..
        /// </summary>
        public static string PleaseSelectAtLeastOneAdvancePayment {
            get {
                return ResourceManager.GetString("PleaseSelectAtLeastOneAdvancePayment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select at least one document type filter..
        /// </summary>
        public static string PleaseSelectAtLeastOneDocumentType {
            get {
                return ResourceManager.GetString("PleaseSelectAtLeastOneDocumentType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select at least one status to be shown..
        /// </summary>
        public static string PleaseSelectAtLeastOneEkasaStatus {
            get {
                return ResourceManager.GetString("PleaseSelectAtLeastOneEkasaStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select at least one value for the filter.
        /// </summary>
        public static string PleaseSelectAtLeastOneLiquidationType {
            get {
                return ResourceManager.GetString("PleaseSelectAtLeastOneLiquidationType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select at least one status to be shown..
        /// </summary>
        public static string PleaseSelectAtLeastOneOfferStatus {
            get {
                return ResourceManager.GetString("PleaseSelectAtLeastOneOfferStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select at least one status to be shown..
        /// </summary>
        public static string PleaseSelectAtLeastOneOrderStatus {
            get {
                return ResourceManager.GetString("PleaseSelectAtLeastOneOrderStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select at least one status to be shown..
        /// </summary>
        public static string PleaseSelectAtLeastOnePaymentStatus {
            get {
                return ResourceManager.GetString("PleaseSelectAtLeastOnePaymentStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select at least one &apos;invoiced&apos; filter.
        /// </summary>
        public static string PleaseSelectAtLeastOneSalesStatus {
            get {
                return ResourceManager.GetString("PleaseSelectAtLeastOneSalesStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select at least one tax document status to be shown..
        /// </summary>
        public static string PleaseSelectAtLeastOneTaxDocumentState {
            get {
                return ResourceManager.GetString("PleaseSelectAtLeastOneTaxDocumentState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address type select at least one..
        /// </summary>
        public static string PleaseSelectAtLeastOneTypeOfAddress {
            get {
                return ResourceManager.GetString("PleaseSelectAtLeastOneTypeOfAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select at least one value for the filter.
        /// </summary>
        public static string PleaseSelectAtLeastOneValue {
            get {
                return ResourceManager.GetString("PleaseSelectAtLeastOneValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port.
        /// </summary>
        public static string Port {
            get {
                return ResourceManager.GetString("Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port field can only contain numbers!.
        /// </summary>
        public static string PortFieldCanOnlyContainNumbers {
            get {
                return ResourceManager.GetString("PortFieldCanOnlyContainNumbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port of payment terminal.
        /// </summary>
        public static string PortOfPaymentTerminal {
            get {
                return ResourceManager.GetString("PortOfPaymentTerminal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Price.
        /// </summary>
        public static string Price {
            get {
                return ResourceManager.GetString("Price", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prices.
        /// </summary>
        public static string Prices {
            get {
                return ResourceManager.GetString("Prices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summary of the prices.
        /// </summary>
        public static string PriceSummaryCaption {
            get {
                return ResourceManager.GetString("PriceSummaryCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unit price without VAT.
        /// </summary>
        public static string PriceTypeNoDPH {
            get {
                return ResourceManager.GetString("PriceTypeNoDPH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Price.
        /// </summary>
        public static string PriceTypeTransferred {
            get {
                return ResourceManager.GetString("PriceTypeTransferred", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to With VAT Unit Price.
        /// </summary>
        public static string PriceTypeWithDPH {
            get {
                return ResourceManager.GetString("PriceTypeWithDPH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Price with vat.
        /// </summary>
        public static string PriceVat {
            get {
                return ResourceManager.GetString("PriceVat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print an invoice to an advance payment (in English).
        /// </summary>
        public static string PrintAdvanceInvoiceInEnglish {
            get {
                return ResourceManager.GetString("PrintAdvanceInvoiceInEnglish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print a tax document for an advance payment invoice (in English).
        /// </summary>
        public static string PrintAdvanceInvoiceTaxDocumentInEnglish {
            get {
                return ResourceManager.GetString("PrintAdvanceInvoiceTaxDocumentInEnglish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print the delivery note (in English).
        /// </summary>
        public static string PrintBillOfDeliveryInEnglish {
            get {
                return ResourceManager.GetString("PrintBillOfDeliveryInEnglish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print a copy of the last document.
        /// </summary>
        public static string PrintCopyOfTheLastDocument {
            get {
                return ResourceManager.GetString("PrintCopyOfTheLastDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP-address.
        /// </summary>
        public static string PrinterIpAddress {
            get {
                return ResourceManager.GetString("PrinterIpAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer device is not selected. Printing is not possible..
        /// </summary>
        public static string PrinterNotSelectedCannotPrint {
            get {
                return ResourceManager.GetString("PrinterNotSelectedCannotPrint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial Number.
        /// </summary>
        public static string PrinterSerialNumber {
            get {
                return ResourceManager.GetString("PrinterSerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TCP port.
        /// </summary>
        public static string PrinterTcpPort {
            get {
                return ResourceManager.GetString("PrinterTcpPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The port will take the value of 0 (port no. will be read from printer), or will be set to 4096.
        /// </summary>
        public static string PrinterTcpPortOutOfRange {
            get {
                return ResourceManager.GetString("PrinterTcpPortOutOfRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing Failed.
        /// </summary>
        public static string PrintFailed {
            get {
                return ResourceManager.GetString("PrintFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing did not work properly. Please try again!.
        /// </summary>
        public static string PrintingDidNotWorkProperly {
            get {
                return ResourceManager.GetString("PrintingDidNotWorkProperly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing document..
        /// </summary>
        public static string PrintingDocument {
            get {
                return ResourceManager.GetString("PrintingDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing in progress.
        /// </summary>
        public static string PrintingInProgress {
            get {
                return ResourceManager.GetString("PrintingInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing on Ekasa printer (ZPKPKP01) without loaded record is not supported..
        /// </summary>
        public static string PrintingOnEkasaIsNotSupported {
            get {
                return ResourceManager.GetString("PrintingOnEkasaIsNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing status.
        /// </summary>
        public static string PrintingStatus {
            get {
                return ResourceManager.GetString("PrintingStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing was successful, but the data read from the printer failed to set..
        /// </summary>
        public static string PrintingWasSuccessfullyButFailedToSetDataReadFromPrinter {
            get {
                return ResourceManager.GetString("PrintingWasSuccessfullyButFailedToSetDataReadFromPrinter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print the invoice (in English).
        /// </summary>
        public static string PrintInvoiceInEnglish {
            get {
                return ResourceManager.GetString("PrintInvoiceInEnglish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reverse issued invoice.
        /// </summary>
        public static string PrintIssuedInvoiceCorrectiveTaxDocument {
            get {
                return ResourceManager.GetString("PrintIssuedInvoiceCorrectiveTaxDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reverse issued invoice (in English).
        /// </summary>
        public static string PrintIssuedInvoiceCorrectiveTaxDocumentEnglish {
            get {
                return ResourceManager.GetString("PrintIssuedInvoiceCorrectiveTaxDocumentEnglish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print credit note - issued invoice.
        /// </summary>
        public static string PrintIssuedInvoiceCreditNote {
            get {
                return ResourceManager.GetString("PrintIssuedInvoiceCreditNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print credit note - issued invoice (in English).
        /// </summary>
        public static string PrintIssuedInvoiceCreditNoteEnglish {
            get {
                return ResourceManager.GetString("PrintIssuedInvoiceCreditNoteEnglish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print debit note - issued invoice.
        /// </summary>
        public static string PrintIssuedInvoiceDebitNote {
            get {
                return ResourceManager.GetString("PrintIssuedInvoiceDebitNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print debit note - issued invoice (in English).
        /// </summary>
        public static string PrintIssuedInvoiceDebitNoteEnglish {
            get {
                return ResourceManager.GetString("PrintIssuedInvoiceDebitNoteEnglish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print the quote (in English).
        /// </summary>
        public static string PrintIssuedOfferInEnglish {
            get {
                return ResourceManager.GetString("PrintIssuedOfferInEnglish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print the post-discharge (in English).
        /// </summary>
        public static string PrintIssueSlipInEnglish {
            get {
                return ResourceManager.GetString("PrintIssueSlipInEnglish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print the protocol.
        /// </summary>
        public static string PrintProtocol {
            get {
                return ResourceManager.GetString("PrintProtocol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print received order (in English).
        /// </summary>
        public static string PrintReceivedOrderInEnglish {
            get {
                return ResourceManager.GetString("PrintReceivedOrderInEnglish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print service information.
        /// </summary>
        public static string PrintServiceInformation {
            get {
                return ResourceManager.GetString("PrintServiceInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printed successfully, but failed to load OKP or UID.
        /// </summary>
        public static string PrintSuccessfullButOkpOrUidFailedToLoad {
            get {
                return ResourceManager.GetString("PrintSuccessfullButOkpOrUidFailedToLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy of the paragon to Ekasa printer.
        /// </summary>
        public static string PrintToEkasaPrinter {
            get {
                return ResourceManager.GetString("PrintToEkasaPrinter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The copy of the paragon from Ekasa printer will be reported.
        /// </summary>
        public static string PrintToEkasaPrinterWarning {
            get {
                return ResourceManager.GetString("PrintToEkasaPrinterWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print with diacritics.
        /// </summary>
        public static string PrintWithDiacritics {
            get {
                return ResourceManager.GetString("PrintWithDiacritics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print without diacritics.
        /// </summary>
        public static string PrintWithoutDiacritics {
            get {
                return ResourceManager.GetString("PrintWithoutDiacritics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to With Pohoda Mobile PRO you can work offline with the numerical series, number each invoice and print it on a printer via bluetooth..
        ///Get the license or contact your vendor for details..
        /// </summary>
        public static string ProFunctionInfo {
            get {
                return ResourceManager.GetString("ProFunctionInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to With Pohoda Mobile PRO you can work offline with the numerical series, number each invoice and print it on a printer via bluetooth..
        ///Get the license or contact your vendor for details..
        /// </summary>
        public static string ProFunctionInfoHtml {
            get {
                return ResourceManager.GetString("ProFunctionInfoHtml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Purchase for.
        /// </summary>
        public static string Purchase {
            get {
                return ResourceManager.GetString("Purchase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Price with VAT.
        /// </summary>
        public static string PurchasePayVat {
            get {
                return ResourceManager.GetString("PurchasePayVat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Purchase price.
        /// </summary>
        public static string PurchasePrice {
            get {
                return ResourceManager.GetString("PurchasePrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VAT.
        /// </summary>
        public static string PurchaseRateVat {
            get {
                return ResourceManager.GetString("PurchaseRateVat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1. roller.
        /// </summary>
        public static string Quarter1 {
            get {
                return ResourceManager.GetString("Quarter1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2. roller.
        /// </summary>
        public static string Quarter2 {
            get {
                return ResourceManager.GetString("Quarter2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3. roller.
        /// </summary>
        public static string Quarter3 {
            get {
                return ResourceManager.GetString("Quarter3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 4. roller.
        /// </summary>
        public static string Quarter4 {
            get {
                return ResourceManager.GetString("Quarter4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advance payment was already confirmed. Do you want edit the advance payment?.
        /// </summary>
        public static string QuestionCanEditPayment {
            get {
                return ResourceManager.GetString("QuestionCanEditPayment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Estimation of the use of the application.
        /// </summary>
        public static string RateApplication {
            get {
                return ResourceManager.GetString("RateApplication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VAT rate.
        /// </summary>
        public static string RateVat {
            get {
                return ResourceManager.GetString("RateVat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New receipt.
        /// </summary>
        public static string Receipt {
            get {
                return ResourceManager.GetString("Receipt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Receipt cash transaction.
        /// </summary>
        public static string ReceiptCashTransaction {
            get {
                return ResourceManager.GetString("ReceiptCashTransaction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;VPD&apos; number.
        /// </summary>
        public static string ReceiptCashTransactionNumberOf {
            get {
                return ResourceManager.GetString("ReceiptCashTransactionNumberOf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reversing a receipt.
        /// </summary>
        public static string ReceiptCashTransactionReversedName {
            get {
                return ResourceManager.GetString("ReceiptCashTransactionReversedName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cash transaction.
        /// </summary>
        public static string ReceiptCashTransactionTitle {
            get {
                return ResourceManager.GetString("ReceiptCashTransactionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing receipt is in the process..
        /// </summary>
        public static string ReceiptPrintingInProgress {
            get {
                return ResourceManager.GetString("ReceiptPrintingInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Received amount.
        /// </summary>
        public static string ReceivedAmount {
            get {
                return ResourceManager.GetString("ReceivedAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to home amount.
        /// </summary>
        public static string ReceivedAmountInHomeCurrency {
            get {
                return ResourceManager.GetString("ReceivedAmountInHomeCurrency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Received invoice.
        /// </summary>
        public static string ReceivedInvoice {
            get {
                return ResourceManager.GetString("ReceivedInvoice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deduction date or supply date.
        /// </summary>
        public static string ReceivedInvoiceFilterDeductionOrDeliveryDate {
            get {
                return ResourceManager.GetString("ReceivedInvoiceFilterDeductionOrDeliveryDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show only this invoice.
        /// </summary>
        public static string ReceivedInvoiceItemShowInvoice {
            get {
                return ResourceManager.GetString("ReceivedInvoiceItemShowInvoice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Received invoice number.
        /// </summary>
        public static string ReceivedInvoiceNumberOf {
            get {
                return ResourceManager.GetString("ReceivedInvoiceNumberOf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reversal of the received invoice.
        /// </summary>
        public static string ReceivedInvoiceReversedName {
            get {
                return ResourceManager.GetString("ReceivedInvoiceReversedName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to delete the invoice?.
        /// </summary>
        public static string ReceivedInvoiceTextDelete {
            get {
                return ResourceManager.GetString("ReceivedInvoiceTextDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Received invoice.
        /// </summary>
        public static string ReceivedInvoiceTitle {
            get {
                return ResourceManager.GetString("ReceivedInvoiceTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Received order.
        /// </summary>
        public static string ReceivedOrder {
            get {
                return ResourceManager.GetString("ReceivedOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to delete the order?.
        /// </summary>
        public static string ReceivedOrderDeleteText {
            get {
                return ResourceManager.GetString("ReceivedOrderDeleteText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order items.
        /// </summary>
        public static string ReceivedOrderItemsHeader {
            get {
                return ResourceManager.GetString("ReceivedOrderItemsHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Received order.
        /// </summary>
        public static string ReceivedOrderListTitle {
            get {
                return ResourceManager.GetString("ReceivedOrderListTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Received order number.
        /// </summary>
        public static string ReceivedOrderNumberOf {
            get {
                return ResourceManager.GetString("ReceivedOrderNumberOf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reversal received order.
        /// </summary>
        public static string ReceivedOrderReversedName {
            get {
                return ResourceManager.GetString("ReceivedOrderReversedName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Received order.
        /// </summary>
        public static string ReceivedOrderTitle {
            get {
                return ResourceManager.GetString("ReceivedOrderTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Record cannot be deleted because synchronization of this record is in progress.
        /// </summary>
        public static string RecordCanNotDeletedDuringSynchronization {
            get {
                return ResourceManager.GetString("RecordCanNotDeletedDuringSynchronization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The download limit for the application has been exceeded. Additional records can not be downloaded. To avoid this, uncheck Download documents on startup and Allow automatic synchronization..
        /// </summary>
        public static string RecordCountLimitExceeded {
            get {
                return ResourceManager.GetString("RecordCountLimitExceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Record has already been deleted on API..
        /// </summary>
        public static string RecordHasAlreadyBeenDeletedOnApi {
            get {
                return ResourceManager.GetString("RecordHasAlreadyBeenDeletedOnApi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Record in POHODA has been deleted. It will be deleted in PDA..
        /// </summary>
        public static string RecordOpenDeleted {
            get {
                return ResourceManager.GetString("RecordOpenDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quantity refunded.
        /// </summary>
        public static string RefundedQuantity {
            get {
                return ResourceManager.GetString("RefundedQuantity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete the refunded invoice?.
        /// </summary>
        public static string RefundedSaleVoucherDialogDeleteText {
            get {
                return ResourceManager.GetString("RefundedSaleVoucherDialogDeleteText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The date of issue of the receipt must be the same date as the date of issue of the refunded sales ticket..
        /// </summary>
        public static string RefundingSaleVoucherInvalidDate {
            get {
                return ResourceManager.GetString("RefundingSaleVoucherInvalidDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to , .
        /// </summary>
        public static string RegionCountrySuffix {
            get {
                return ResourceManager.GetString("RegionCountrySuffix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Registration number.
        /// </summary>
        public static string RegistrationNumber {
            get {
                return ResourceManager.GetString("RegistrationNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RN.
        /// </summary>
        public static string RegistrationNumberBatchTypeShort {
            get {
                return ResourceManager.GetString("RegistrationNumberBatchTypeShort", resourceCulture);
            }
        }
    }
}
