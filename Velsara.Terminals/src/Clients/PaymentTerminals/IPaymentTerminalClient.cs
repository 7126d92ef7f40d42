/*
 * Defines the high-level terminal operations: payment, reversal and a connection test, each with
 * its own result type. It also declares Init, which configures the client from settings, and a
 * logger callback.
 */
using System;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Interfaces.Log;
using Velsara.Terminals.Models.Results;
using System.Threading.Tasks;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
    internal interface IPaymentTerminalClient
    {
        Task<PaymentTerminalResult> ProcessPayment(IPurchaseTerminalData purchaseTerminalData);

        Task<ReversalTerminalResult> ProcessReversal(IReversalTerminalData reversalTerminalData);

        Task<TestTerminalResult> TestConnection();

        void Init(ITerminalSettings terminalSettings);
        
         Action<IPaymentTerminalLogData> ClientLogger { set; get; }
    }
}
