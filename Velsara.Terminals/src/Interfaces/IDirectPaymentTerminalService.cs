using System.Threading.Tasks;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Util;

namespace Velsara.Terminals.Interfaces
{
    /// <summary>
    /// Allows you to directly send data on/to payment terminal with custom request (based on app contracts)
    /// </summary>
    public interface IDirectPaymentTerminalService
    {
        /// <summary>
        /// Sends the data directly to payment terminal
        /// </summary>
        /// <param name="dataToSend">The data to send</param>
        /// <param name="directPaymentTerminalDataProtocol">The direct payment terminal data protocol</param>
        /// <returns>Result of communication response</returns>
        Task<CommonOperationResult<string>> SendDataDirectlyToPaymentTerminal(string dataToSend, DirectPaymentTerminalDataProtocolEnum directPaymentTerminalDataProtocol);
    }
}
