// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintResponses.FiskalPro
{
    /// <summary>
    /// FiskalPro Printer response.
    /// </summary>
    internal enum FiskalProReturnCode
    {
        /// <summary>
        /// No type
        /// </summary>
        None = 0,

        /// <summary>
        /// Printer paper out
        /// </summary>
        PaperOut = 1,

        /// <summary>
        /// Printer paper error
        /// </summary>
        PaperError = 2,

        /// <summary>
        /// Function cannot be performed (error)
        /// </summary>
        FunctionCannotBePerformed = 3,

        /// <summary>
        /// Communication error
        /// </summary>
        CommunicationError = 4,

        /// <summary>
        /// Canceled last document (cancellation forbidden - fiscal print)
        /// </summary>
        CancellationLastDocument = 5,

        /// <summary>
        /// Ok
        /// </summary>
        Ok = 6,

        /// <summary>
        /// Needed daily report and Z reset (error - function call FTQUERY)
        /// </summary>
        NeedToDozReport = 7,

        /// <summary>
        /// Need to open a new fiscal day (error - failed I/O to card reader, function call FTOPEN)
        /// </summary>
        NeedToOpenFiscalDay = 8,

        /// <summary>
        /// Error during setting, quantity or serial numbers.
        /// Do not leave uninitialized fields!
        /// If the cash register is sold to a non-vat entity, it is generally recommended to initialize the VAT rate fields with empty values
        /// </summary>
        ErrorDuringSetDayTime = 10,

        /// <summary>
        /// Time was set
        /// </summary>
        TimeWasSet = 11,

        /// <summary>
        /// Command is forbidden
        /// </summary>
        CommandIsForbidden = 12,

        /// <summary>
        /// Command MasterReset was not confirmed after 5 seconds from the start (after sending the command is repeated
        /// </summary>
        CommandMasterResetError = 13,

        /// <summary>
        /// Today's Z-report printed
        /// </summary>
        TodayZreportPrinted = 14,

        /// <summary>
        /// Error - total price of document item does not match the total price of the document 
        /// (See rounding when calculating VAT) Sum of the components of the parts.
        /// If VAT paid is included than the price including VAT in it
        /// </summary>
        ItemsTotalPriceNotEqualDocumentTotalPrice = 15,

        /// <summary>
        /// Payment is in progress by the card terminal
        /// </summary>
        CardPaymentIsProgress = 16,

        /// <summary>
        /// Accepted payment by card
        /// </summary>
        CardPaymentAccepted = 17,

        /// <summary>
        /// Refused payment by card
        /// </summary>
        CardPaymentDenied = 18,

        /// <summary>
        /// Printing canceled by operator (E3 - cannot cancel printing)
        /// </summary>
        FiscalizationError = 20,

        /// <summary>
        /// Invalid index VAT rate (0 to 4) or VAT registered for TID see. Documentation Company
        /// </summary>
        InvalidVatRateIndex = 27,

        /// <summary>
        /// Impossible document attribute leads to conflict VAT (see Class doc. D)
        /// </summary>
        VatConflict = 28,

        /// <summary>
        /// Test mode can not make a financial report.
        /// </summary>
        CannotMakeReportInTestMode = 29,

        /// <summary>
        /// Invalid or missing amount of documents in functions FTCLOSE and / or FTOPEN (can not close / open the document containing the document)
        /// </summary>
        InvalidOrMissingDocumentAmount = 36,

        /// <summary>
        /// Printer is now blocked by a damaged document, must add eKasa or cancel Jen, because of malfunction is damaged
        /// </summary>
        PrinterIsBlockedByDamagedDocument = 37,

        /// <summary>
        /// Typing the text in the printer is jammed by a damaged invoice.
        /// </summary>
        PrinterIsBlockedByOtherDamagedDocument = 42,

        /// <summary>
        /// Invalid ID of the buyer
        /// </summary>
        InvalidCustomerId = 43,

        /// <summary>
        /// Invalid ID of the original sales receipt
        /// </summary>
        InvalidReturnedId = 44,

        /// <summary>
        /// Invalid items identifier
        /// </summary>
        InvalidArtiklName = 45,

        /// <summary>
        /// Invalid reference number
        /// </summary>
        InvalidReferenceNumber = 46,

        /// <summary>
        /// Invalid parameter for Paragoni
        /// </summary>
        InvalidParagonParameter = 47,

        /// <summary>
        /// Printer is busy
        /// </summary>
        PrinterIsBusy = 176,

        /// <summary>
        /// Unexpected printer error
        /// </summary>
        UnexpectedPrinterError = 177,

        /// <summary>
        /// Stopping sending offline queue
        /// </summary>
        StoppingSendingOfflineQueue = 178,

        /// <summary>
        /// Sales voucher contains too many items
        /// </summary>
        SaleVoucherHasTooManyItems = 179,

        /// <summary>
        /// Exchange voucher cannot be redeemed
        /// </summary>
        ExchangeVoucherCannotBeRedeemed = 180,

        /// <summary>
        /// Never produced from a reply character, since 999 does not fit in one byte;
        /// GetFiskalProReturnCodeFromResponse throws instead.
        /// </summary>
        UnknownReturnCode = 999,
    }
}
