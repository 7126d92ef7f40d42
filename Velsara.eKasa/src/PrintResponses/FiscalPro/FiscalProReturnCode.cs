namespace Velsara.eKasa.PrintResponses.FiscalPro
{
    /// <summary>
    /// Numbers of the printer's return codes; Ok is 6, not 0, and there are gaps, so the numbers
    /// must not be renumbered.
    /// </summary>
    internal enum FiscalProReturnCode
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// Paper out
        /// </summary>
        PaperOut = 1,

        /// <summary>
        /// Paper error
        /// </summary>
        PaperError = 2,

        /// <summary>
        /// Function cannot be performed
        /// </summary>
        FunctionCannotBePerformed = 3,

        /// <summary>
        /// Communication error
        /// </summary>
        CommunicationError = 4,

        /// <summary>
        /// Cancellation of last document
        /// </summary>
        CancellationLastDocument = 5,

        /// <summary>
        /// Ok.
        /// </summary>
        Ok = 6,

        /// <summary>
        /// Need to doz report
        /// </summary>
        NeedToDozReport = 7,

        /// <summary>
        /// Need to open fiscal day
        /// </summary>
        NeedToOpenFiscalDay = 8,

        /// <summary>
        /// Error during set date/time
        /// </summary>
        ErrorDuringSetDayTime = 10,

        /// <summary>
        /// Time printer date/time was set.
        /// </summary>
        TimeWasSet = 11,

        /// <summary>
        /// Command is forbidden
        /// </summary>
        CommandIsForbidden = 12,

        /// <summary>
        /// Command master reset error
        /// </summary>
        CommandMasterResetError = 13,

        /// <summary>
        /// Today Z report was printed
        /// </summary>
        TodayZreportPrinted = 14,

        /// <summary>
        /// Items total price is not equal to document total price.
        /// </summary>
        ItemsTotalPriceNotEqualDocumentTotalPrice = 15,

        /// <summary>
        /// Card payment is progress
        /// </summary>
        CardPaymentIsProgress = 16,

        /// <summary>
        /// Card payment accepted
        /// </summary>
        CardPaymentAccepted = 17,

        /// <summary>
        /// Card payment denied
        /// </summary>
        CardPaymentDenied = 18,

        /// <summary>
        /// Fiscalization error
        /// </summary>
        FiscalizationError = 20,

        /// <summary>
        /// Unblock failed. Printer is still blocked.
        /// </summary>
        UnblockFailed = 25,

        /// <summary>
        /// Invalid VAT rate index.
        /// </summary>
        InvalidVatRateIndex = 27,

        /// <summary>
        /// VAT conflict
        /// </summary>
        VatConflict = 28,

        /// <summary>
        /// Cannot make report in test mode
        /// </summary>
        CannotMakeReportInTestMode = 29,

        /// <summary>
        /// Invalid or missing document amount
        /// </summary>
        InvalidOrMissingDocumentAmount = 36,

        /// <summary>
        /// Printer is blocked by damaged document
        /// </summary>
        PrinterIsBlockedByDamagedDocument = 37,

        /// <summary>
        /// Printer is blocked by other damaged document
        /// </summary>
        PrinterIsBlockedByOtherDamagedDocument = 42,

        /// <summary>
        /// Invalid customer id
        /// </summary>
        InvalidCustomerId = 43,

        /// <summary>
        /// Invalid returned id
        /// </summary>
        InvalidReturnedId = 44,

        /// <summary>
        /// Invalid artikl name
        /// </summary>
        InvalidArtiklName = 45,

        /// <summary>
        /// Invalid reference number
        /// </summary>
        InvalidReferenceNumber = 46,

        /// <summary>
        /// Invalid paragon parameter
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
        /// Stopping sending of offline queue.
        /// </summary>
        StoppingSendingOfflineQueue = 178,

        /// <summary>
        /// Sale voucher has too many items
        /// </summary>
        SaleVoucherHasTooManyItems = 179,

        /// <summary>
        /// Exchange voucher cannot be redeemed
        /// </summary>
        ExchangeVoucherCannotBeRedeemed = 180,

        /// <summary>
        /// Unknown return code
        /// </summary>
        UnknownReturnCode = 999
    }
}
