namespace Velsara.Common.Constants.Enums
{
    /// <summary>
    /// What an advance invoice tax document item has been transferred to; None (0) is not
    /// transferred.
    /// </summary>
    public enum AdvanceInvoiceTaxDocumentItemTransferTypeEnum
    {
        None = 0,
        Issued = 1,
        LiquidationToInvoice = 2
    }
}
