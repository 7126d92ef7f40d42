/*
 * Numbers every kind of agenda document starting at 1, so the default value 0 names no member.
 */
namespace Velsara.Common.Constants.Enums
{
    /// <summary>
    /// Kind of a document (agenda record). Values are stored in the database, so new kinds are
    /// appended.
    /// </summary>
    public enum DocumentTypeEnum
    {
        /// <summary>
        /// The kinds run in blocks: issued invoices 1 to 4, advances 5 and 6, received invoices 7
        /// to 11, cash transactions 12 to 15, and sale vouchers 16 to 21.
        /// </summary>
        IssuedInvoice = 1,
        /// <summary>
        /// These numbers differ from InvoiceTypeEnum, where IssuedInvoiceCreditNote is also 2 but
        /// IssuedInvoiceCorrectiveTaxDocument is 1, so converting between the two by number
        /// mismatches kinds.
        /// </summary>
        IssuedInvoiceCreditNote = 2,
        IssuedInvoiceDebitNote = 3,
        IssuedInvoiceCorrectiveTaxDocument = 4,
        AdvanceInvoice = 5,
        AdvanceInvoiceTaxDocument = 6,
        ReceivedInvoice = 7,
        ReceivedInvoiceCreditNote = 8,
        ReceivedInvoiceDebitNote = 9,
        ReceivedInvoiceAdvance = 10,
        ReceivedInvoicePaymentOrder = 11,
        ReceiptCashTransaction = 12,
        ExpenseCashTransaction = 13,
        MoneyCompensationCashTransaction = 14,
        MoneyCompensationExpenseCashTransaction = 15,
        SaleVoucher = 16,
        SaleVoucherDeposit = 17,
        SaleVoucherWithdrawal = 18,
        SaleVoucherRefundCashHandling = 19,
        SaleVoucherRefundComplaint = 20,
        SaleVoucherRefundGoodwill = 21,
        ReceivedOrder = 22,
        IssueSlip = 23,
        IssuedOffer = 24,
        ReceivedOffer = 25,
        ContractInvoice = 26,
        ProformaInvoice = 27,
        CashRegisterDocument = 28,
        CashRegisterDocumentFromCashRegisterModule = 29,
        IssuedStandardDeliveryNote = 30,
        ReceivedStandardInvoice = 31,
        IssuedCashBillOfSale = 32,
        IssuedCashBillReturn = 33,
        IssuedOrder = 34
    }
}
