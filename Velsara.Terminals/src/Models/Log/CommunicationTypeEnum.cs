namespace Velsara.Terminals.Models.Log
{
    /// <summary>
    /// Type of communication
    /// </summary>
    public enum CommunicationTypeEnum
    {
        /// <summary>
        /// Message exchanged through a UDP client.
        /// </summary>
        UdpClient,
        /// <summary>
        /// Message exchanged through a TCP client.
        /// </summary>
        TcpClient,
        /// <summary>
        /// Message exchanged through an HTTP client.
        /// </summary>
        HttpClient,
        /// <summary>
        /// Message exchanged through an Android intent.
        /// </summary>
        AndroidIntentClient
    }
}
