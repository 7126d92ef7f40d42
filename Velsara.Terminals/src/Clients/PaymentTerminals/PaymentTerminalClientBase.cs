/*
 * Base class for payment terminal clients. It owns one lazily created network client of the
 * generic type and keeps the settings passed to Init. It also forwards network log entries,
 * stamped with this client's terminal type, to the optional ClientLogger. Derived classes
 * implement the three operations and supply PaymentTerminalType and the response message
 * extraction.
 */
using System;
using System.Threading.Tasks;
using Velsara.Terminals.Clients.Network;
using Velsara.Terminals.Enums;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Interfaces.Log;
using Velsara.Terminals.Models.Requests;
using Velsara.Terminals.Models.Responses;
using Velsara.Terminals.Models.Results;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
    internal abstract class PaymentTerminalClientBase<TTerminalNetworkClient, TTerminalRequest, TTerminalResponse, TResponseContainer> : IPaymentTerminalClient 
        where TTerminalNetworkClient : class, ITerminalClient<TTerminalRequest, TTerminalResponse, TResponseContainer>, new()
        where TTerminalRequest : IRequest
        where TTerminalResponse : ITerminalResponse
        where TResponseContainer : IResponseContainer<TTerminalResponse>
    {
        private TTerminalNetworkClient terminalNetworkClient;

        public abstract Task<PaymentTerminalResult> ProcessPayment(IPurchaseTerminalData purchaseTerminalData);
        public abstract Task<ReversalTerminalResult> ProcessReversal(IReversalTerminalData reversalTerminalData);
        public abstract Task<TestTerminalResult> TestConnection();
        protected abstract PaymentTerminalTypeEnum PaymentTerminalType { get; }
        protected abstract string GetTerminalResponseMessage(TTerminalResponse terminalResponse);
        
        /// <summary>
        /// Settings are stored before the network client is touched. Reading TerminalNetworkClient
        /// here creates the client if needed and then initializes it with the same settings.
        /// </summary>
        public void Init(ITerminalSettings terminalSettings)
        {
            TerminalSettings = terminalSettings;

            TerminalNetworkClient.InitializeClient(terminalSettings);
        }

        public Action<IPaymentTerminalLogData> ClientLogger { get; set; }
        
        protected ITerminalSettings TerminalSettings { get; set; }

        protected TTerminalNetworkClient TerminalNetworkClient
        {
            get
            {
                // Created on first access with LogMessage as its logger and the derived class's
                // PaymentTerminalType, which is read only at creation.
                return terminalNetworkClient ?? (terminalNetworkClient = new TTerminalNetworkClient
                {
                    NetworkClientLogger = LogMessage,
                    PaymentTerminalType = PaymentTerminalType
                 });
            }
        }

        /// <summary>
        /// Overwrites PaymentTerminalType on every entry, and the entry is dropped when
        /// ClientLogger is null.
        /// </summary>
        private void LogMessage(IPaymentTerminalLogData logData)
        {
            logData.PaymentTerminalType = PaymentTerminalType;
            
            ClientLogger?.Invoke(logData);
        }
    }
}
