namespace Velsara.Common.Constants.Enums
{
    /// <summary>
    /// How a sale voucher takes part in a refund. Stored in the database as a number; None (0)
    /// is a voucher with no refund relation.
    /// </summary>
    public enum RefundDocumentTypeEnum
    {
        None = 0,
        RefundingDocument = 1,
        RefundingDocumentWithBinding = 2,
        RefundingDocumentWithoutBinding = 3,
        RefundedDocument = 4,
        PartiallyRefundedDocument = 5,
        RefundedByRefundDocument = 6,
        RefundedByCreditNote = 7,
        FirstPartOfTwoPartRefund = 8,
        SecondPartOfTwoPartRefund = 9,
        FullRefund = 10,
        NoReceipt = 11,
        RefundComplaint = 12,
        RefundGoodwill = 13,
        RefundCashHandling = 14,
        RefundFullyDelivered = 15,
        CompleteUseVoucher = 16,
        PartialUseVoucher = 17,
        ReturningOfOveritem = 18,
        CashRefund = 19,
        OpenItems = 20,
        Reservation = 21,
        SaleVoucher = 22,
        ProformaInvoice = 23,
        IssuedInvoice = 24,
        SettlementOfProFormaInvoice = 25,
        AdvanceInvoiceSettlement = 26,
        Payment = 27,
        Dpp = 28
    }
}
