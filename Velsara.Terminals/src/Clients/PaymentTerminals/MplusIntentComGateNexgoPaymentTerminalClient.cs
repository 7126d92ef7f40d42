/*
 * Selects the ComGate Nexgo terminal type; all behaviour comes from
 * MplusIntentPaymentTerminalClientBase.
 */
using Velsara.Terminals.Enums;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
    internal class MplusIntentComGateNexgoPaymentTerminalClient : MplusIntentPaymentTerminalClientBase
    {
        protected override PaymentTerminalTypeEnum PaymentTerminalType => PaymentTerminalTypeEnum.NexgoComGate;
    }
}
