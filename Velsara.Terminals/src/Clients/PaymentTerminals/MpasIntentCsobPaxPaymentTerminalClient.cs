/*
 * Binds the MPAS intent client behaviour inherited from its base class to the PaxCsob terminal
 * type, adding nothing else.
 */
namespace Velsara.Terminals.Clients.PaymentTerminals
{
    using Velsara.Terminals.Enums;

    internal class MpasIntentCsobPaxPaymentTerminalClient : MpasIntentPaymentTerminalClientBase
    {
        protected override PaymentTerminalTypeEnum PaymentTerminalType => PaymentTerminalTypeEnum.PaxCsob;

        public MpasIntentCsobPaxPaymentTerminalClient()
        {
        }
    }
}
