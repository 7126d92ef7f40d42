namespace Velsara.Terminals.Models.Log
{
    /// <summary>
    /// Type of communication direction
    /// </summary>
    public enum CommunicationDirectionEnum
    {
        /// <summary>
        /// Message sent to the terminal.
        /// </summary>
        Sent,
        /// <summary>
        /// Message received from the terminal.
        /// </summary>
        Received
    }
}
