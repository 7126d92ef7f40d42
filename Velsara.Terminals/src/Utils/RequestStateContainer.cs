using System.Net.Sockets;

namespace Velsara.Terminals.Utils
{
    /// <summary>
    /// Represent state of a single send/receive operation.
    /// </summary>
    internal class RequestStateContainer : StateContainer
    {
        /// <summary>
        /// Bytes the UDP send reported for this operation.
        /// </summary>
        internal int BytesSent { get; set; }

        public RequestStateContainer(UdpClient client)
            : base(client)
        { }
    }
}
