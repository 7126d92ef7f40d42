/*
 * Extends StateContainer, passing the given UdpClient to the base constructor, and adds a slot for
 * the TerminalResponse that this class never fills itself.
 */
using System.Net.Sockets;
using Velsara.Terminals.Models.Responses;

namespace Velsara.Terminals.Utils
{
    class ResponseStateContainer : StateContainer
    {
        internal ResponseStateContainer(UdpClient client) : base(client)
        {
        }

        internal TerminalResponse Response { get; set; }
    }
}
