/*
 * Selects the Pax terminal type for the Csob B-protocol UDP client; everything else is inherited.
 */
using Velsara.Terminals.Enums;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
    class BProtocolUdpCsobPaxPaymentTerminalClient : BProtocolUdpCsobPaymentTerminalClientBase
    {
        protected override PaymentTerminalTypeEnum PaymentTerminalType => PaymentTerminalTypeEnum.PaxCsob;
    }
}
