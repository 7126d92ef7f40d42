/*
 * Shared base for network clients. It turns terminal settings into an address, a port, an
 * identification string and an endpoint that subclasses read, and it leaves connecting, sending,
 * receiving and job handling abstract. InitializeClient has to run before a subclass uses
 * IpEndPoint, since nothing else here assigns it.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models.Requests;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Clients.Network
{
	internal abstract class TerminalNetworkClientBase<TTerminalRequest> : ITerminalNetworkClient<TTerminalRequest>
		where TTerminalRequest : ITerminalRequest
	{
		protected IPEndPoint IpEndPoint;
		protected IPAddress IpAddress { get; private set; }

		protected int Port { get; private set; }

		protected string ErcIdentification { get; private set; }

		public void InitializeClient(ITerminalSettings terminalSettings)
		{
			// IPAddress.Parse throws for a null or malformed address string, so a bad setting
			// fails here before any endpoint is built.
			IpAddress = IPAddress.Parse(terminalSettings.IpAddress);
			Port = terminalSettings.Port;
			ErcIdentification = terminalSettings.ErcIdentification;
			IpEndPoint = new IPEndPoint(IpAddress, Port);
		}

		public abstract Task ProcessClientJob(Func<Task> clientJob);

		public abstract Task<bool> SendRequest(TTerminalRequest request, int timeout);

		public abstract Task<bool> SendRequest(TTerminalRequest request);

		public abstract Task<ResponseContainer> ReceiveResponse(int timeout);

		public abstract Task<ResponseContainer> ReceiveResponse();

		public abstract void Connect();

		public abstract void CloseConnection();
	}
}
