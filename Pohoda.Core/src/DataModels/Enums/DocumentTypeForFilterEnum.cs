/*
 * Bit flags selecting document types for a filter; each member is a distinct power of two, so they
 * combine, e.g. Invoice | SaleVoucher gives 9.
 */
using System;

namespace Pohoda.Core.DataModels.Enums
{
    [Flags]
    public enum DocumentTypeForFilterEnum
    {
        Invoice = 1,
        AdvanceInvoice = 2,
        ReceiptCashTransaction = 4,
        SaleVoucher = 8,
        ReceivedOrder = 16,
        IssueSlip = 32,
        IssuedOffer = 64,
        ExpenseCashTransaction = 128,
        AdvanceInvoiceTaxDocument  = 256,
        ReceivedInvoice = 512
    }
}
