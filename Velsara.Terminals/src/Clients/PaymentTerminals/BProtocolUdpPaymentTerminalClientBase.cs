/*
 * Binds B-protocol payment clients to the UDP network client type, adding no members.
 */
using Velsara.Terminals.Clients.Network;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
    abstract class BProtocolUdpPaymentTerminalClientBase : BProtocolPaymentTerminalClientBase<BProtocolUdpTerminalClient>
    {
    }
}
