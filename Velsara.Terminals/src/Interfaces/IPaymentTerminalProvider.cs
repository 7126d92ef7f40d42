using System.Collections.Generic;
using Velsara.Terminals.Models;

namespace Velsara.Terminals.Interfaces
{
    /// <summary>
    /// Allows you to get supported payment terminals
    /// </summary>
    public interface IPaymentTerminalProvider
    {
        /// <summary>
        /// Returns the payment terminals this provider supports, as a list.
        /// </summary>
        List<PaymentTerminal> GetSupportedPaymentTerminals();
    }
}
