/*
 * Selects the Ingenico terminal type for the Csob B-protocol UDP client; everything else is
 * inherited.
 */
using Velsara.Terminals.Enums;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
    class BProtocolUdpCsobIngenicoPaymentTerminalClient : BProtocolUdpCsobPaymentTerminalClientBase
    {
        protected override PaymentTerminalTypeEnum PaymentTerminalType => PaymentTerminalTypeEnum.IngenicoCsob;
    }
}
