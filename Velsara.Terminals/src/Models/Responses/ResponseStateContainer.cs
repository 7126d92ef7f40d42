/*
 * State for a UDP exchange: it passes the UdpClient to StateContainer and adds a BProtocol
 * response slot and a timeout flag.
 */
using System.Net.Sockets;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.Responses
{
    internal class ResponseStateContainer : StateContainer
    {
        internal BProtocol.BProtocolTerminalResponse Response { set; get; }
        internal bool Timeouted { set; get; }

        internal ResponseStateContainer(UdpClient client)
            : base(client)
        {
        }
    }
}
