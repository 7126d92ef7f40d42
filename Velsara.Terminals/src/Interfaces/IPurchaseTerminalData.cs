namespace Velsara.Terminals.Interfaces
{
    /// <summary>
    /// For more information look at EPTPaymentData
    /// </summary>
    public interface IPurchaseTerminalData : ITerminalData
    {
        /// <summary>
        /// Amount to charge for the purchase.
        /// </summary>
        decimal TotalAmount { get; set; }
        /// <summary>
        /// Document number the purchase is tied to.
        /// </summary>
        string DocumentNumber { get; set; }
        /// <summary>
        /// Whether the terminal may approve only part of the amount.
        /// </summary>
        bool IsPartialApprovementEnabled { get; set; }
    }
}
