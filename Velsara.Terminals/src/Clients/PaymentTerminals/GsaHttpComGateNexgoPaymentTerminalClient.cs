/*
 * Configures the GSA HTTP payment terminal client base for the NexgoComGate terminal type.
 */
using Velsara.Terminals.Enums;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
    internal class GsaHttpComGateNexgoPaymentTerminalClient : GsaHttpPaymentTerminalClientBase
    {
        protected override PaymentTerminalTypeEnum PaymentTerminalType => PaymentTerminalTypeEnum.NexgoComGate;
    }
}
