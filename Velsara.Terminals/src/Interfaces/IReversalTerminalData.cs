namespace Velsara.Terminals.Interfaces
{
    /// <summary>
    /// For more information look at EPTPaymentData
    /// </summary>
    public interface IReversalTerminalData
    {
        /// <summary>
        /// Approval code of the payment being reversed.
        /// </summary>
        string ApprovalCode { get; set; }
        /// <summary>
        /// Sequence identifier of the payment being reversed.
        /// </summary>
        string SequenceId { get; set; }
        /// <summary>
        /// Authorization data kept from the original payment.
        /// </summary>
        string PaymentAuthorizationData { get; set; }
        /// <summary>
        /// Amount of the payment being reversed.
        /// </summary>
        decimal TotalAmount { get; set; }
    }
}
