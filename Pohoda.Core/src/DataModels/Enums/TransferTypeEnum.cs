/*
 * Transfer origins whose values share bits, e.g. Rounding 0b11 equals ItemFromAdvanceInvoice |
 * LiquidationFromAdvanceInvoice, and VatCalculatedFromRounding 0b111 contains Rounding.
 */
using System;

namespace Pohoda.Core.DataModels.Enums
{
    [Flags]
    public enum TransferTypeEnum
    {
        None = 0b0,
        ItemFromAdvanceInvoice = 0b1,
        LiquidationFromAdvanceInvoice = 0b10,
        Rounding = 0b11,
        LiquidationFromAdvanceInvoiceTaxDocument = 0b100,

        ItemFromReceivedOrder = 0b101,
        ItemFromIssueSlip = 0b110,

        VatCalculatedFromRounding = 0b111,
        ItemFromIssuedOffer = 0b1000,

        ItemFromIssuedInvoice = 0b1001
    }
}
