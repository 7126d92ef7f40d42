namespace Velsara.Terminals.Enums.Gsa
{
    /// <summary>
    /// Gsa transaction states
    /// </summary>
    /// <remarks>
    /// This enum value should be returned also by propper terminal adapter method!
    /// </remarks>
    internal enum GsaTransactionStatusEnum
    {
        /// <summary>
        /// Unknown transaction status
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Card is not used yet
        /// </summary>
        WaitForCard = 1,
        /// <summary>
        /// Pin was not entered yet
        /// </summary>
        WaitForPin = 2,
        /// <summary>
        /// Preparing to connect
        /// </summary>
        Connecting = 3,
        /// <summary>
        /// Successfully connected
        /// </summary>
        Connected = 4,
        /// <summary>
        /// Diconnected, before process end
        /// </summary>
        Disconnected = 5,
        /// <summary>
        /// Sending data to acept
        /// </summary>
        Sending = 6,
        /// <summary>
        /// Receiveing data from acquirer
        /// </summary>
        Receiving = 7,
        /// <summary>
        /// Transaction over
        /// </summary>
        Finished = 8,
        /// <summary>
        /// Wrong transaction id (in function TransactionState)
        /// </summary>
        UnknownTransactionId = 99
    }
}
