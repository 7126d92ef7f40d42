/*
 * Connection and identity settings for a payment terminal. They hold the IP address and port,
 * ErcIdentification, terminal type and password, whether the terminal is integrated in the device,
 * and a direct payment terminal service object.
 */
using Velsara.Terminals.Enums;
using Velsara.Terminals.Interfaces;

namespace Velsara.Terminals.Models
{
    public class TerminalSettings : ITerminalSettings
    {
        public string IpAddress { get; set; }
        public int Port { get; set; }

        public string ErcIdentification { get; set; }
        public PaymentTerminalTypeEnum PaymentTerminalType { get; set; }
        public string PasswordToPaymentTerminal { get; set; }
        public bool IsTerminalIntegratedInDevice { get; set; }

        public IDirectPaymentTerminalService DirectPaymentTerminalService { get; set; }
    }
}
