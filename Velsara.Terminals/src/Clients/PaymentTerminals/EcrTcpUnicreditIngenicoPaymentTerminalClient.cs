using Velsara.Terminals.Enums;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
    /// <summary>
    /// Provide possibility to communicate with Ingenico (Unicredit) terminal by control it.
    /// </summary>
    internal class EcrTcpUnicreditIngenicoPaymentTerminalClient : EcrTcpPaymentTerminalClientBase
    {
        /// <summary>
        /// All protocol handling is inherited; only the terminal type sent with each request
        /// differs.
        /// </summary>
        protected override PaymentTerminalTypeEnum PaymentTerminalType => PaymentTerminalTypeEnum.IngenicoUnicredit;
    }
}
