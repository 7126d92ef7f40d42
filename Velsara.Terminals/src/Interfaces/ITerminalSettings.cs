using Velsara.Terminals.Enums;

namespace Velsara.Terminals.Interfaces
{
    /// <summary>
    /// Common terminal settings interface
    /// </summary>
    public interface ITerminalSettings
    {
        /// <summary>
        /// Gets or sets the ip address.
        /// </summary>
        /// <value>
        /// The ip address.
        /// </value>
        string IpAddress { get; set; }
        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        /// <value>
        /// The port.
        /// </value>
        int Port { get; set; }
        /// <summary>
        /// Gets or sets the erc identification.
        /// </summary>
        /// <value>
        /// The erc identification.
        /// </value>
        string ErcIdentification { get; set; }
        /// <summary>
        /// Gets or sets the type of the payment terminal.
        /// </summary>
        /// <value>
        /// The type of the payment terminal.
        /// </value>
        PaymentTerminalTypeEnum PaymentTerminalType { get; set; }
        /// <summary>
        /// Gets or sets the password to payment terminal.
        /// </summary>
        /// <value>
        /// The password to payment terminal.
        /// </value>
        string PasswordToPaymentTerminal { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is terminal integrated in device.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is terminal integrated in device; otherwise, <c>false</c>.
        /// </value>
        bool IsTerminalIntegratedInDevice { get; set; }
        /// <summary>
        /// Gets or sets the direct payment terminal service
        /// </summary>
        /// <value>
        /// The direct payment terminal service.
        /// </value>
        IDirectPaymentTerminalService DirectPaymentTerminalService { get; set; }
    }
}
