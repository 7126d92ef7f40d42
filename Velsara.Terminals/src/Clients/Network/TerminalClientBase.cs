/*
 * Holds the connection settings and logging shared by the terminal clients. InitializeClient
 * parses the address and port from the settings and builds an endpoint, which subclasses read
 * through the protected members. Request and response logging share one private path. That path
 * stamps each entry with the subclass's CommunicationType and then hands it to
 * NetworkClientLogger. The owner must assign NetworkClientLogger before any log call.
 */
using System.Net;
using System.Net.Sockets;
using Velsara.Terminals.Enums;
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Interfaces.Log;
using Velsara.Terminals.Models.Log;
using Velsara.Terminals.Models.Requests;
using Velsara.Terminals.Models.Responses;

namespace Velsara.Terminals.Clients.Network
{
    internal abstract class TerminalClientBase<TTerminalRequest, TTerminalResponse, TResponseContainer> : ITerminalClient<TTerminalRequest, TTerminalResponse, TResponseContainer>
        where TTerminalRequest : IRequest
        where TTerminalResponse : ITerminalResponse
        where TResponseContainer : IResponseContainer<TTerminalResponse>
    {
        protected IPAddress IpAddress { get; private set; }

        protected int Port { get; private set; }

        protected string ErcIdentification { get; private set; }

        /// <summary>
        /// Built from IpAddress and Port, so it changes only when InitializeClient runs again.
        /// </summary>
        protected IPEndPoint IpEndPoint;

        public PaymentTerminalTypeEnum PaymentTerminalType { get; set; }
        
        protected abstract CommunicationTypeEnum CommunicationType { get; }

        public virtual void InitializeClient(ITerminalSettings terminalSettings)
        {
            // IPAddress.Parse throws on a null or malformed address, so Port and the later values
            // keep their previous state.
            IpAddress = IPAddress.Parse(terminalSettings.IpAddress);
            Port = terminalSettings.Port;
            ErcIdentification = terminalSettings.ErcIdentification;

            IpEndPoint = new IPEndPoint(IpAddress, Port);
        }

        public System.Action<IPaymentTerminalLogData> NetworkClientLogger { get; set; }

        protected void LogRequest(ILoggableRequest loggableRequest)
        {
            var logData = loggableRequest.CreateLogData();
            LogData(logData);
        }

        protected void LogResponse(ILoggableResponse loggableResponse)
        {
            var logData = loggableResponse.CreateLogData();
            LogData(logData);
        }

        private void LogData(IPaymentTerminalLogData logData)
        {
            // Overwrites any type already set on the log data, so every entry names this client's
            // transport.
            logData.CommunicationType = CommunicationType;
            // With no logger assigned, this call throws NullReferenceException.
            NetworkClientLogger.Invoke(logData);
        }
    }
}
