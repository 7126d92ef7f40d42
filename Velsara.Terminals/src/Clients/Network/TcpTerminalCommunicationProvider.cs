/*
 * Sends the byte-framed terminal requests over TCP and turns each read into a ResponseContainer.
 * The shared fields fix the order of calls. ProcessClientJob sets client, and the job calls
 * Connect and then ProcessNetworkStream, which sets networkStream. SendRequest and ReceiveResponse
 * work only inside that stream job. Leaving either using disposes its object, so each job gets a
 * new connection and nothing from it outlives the job.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using Velsara.Terminals.Models.Requests;
using Velsara.Terminals.Models.Responses;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Clients.Network
{
	/// <summary>
	/// TCP transport for the framed requests: a fresh TcpClient per job; Connect and the stream
	/// methods run inside ProcessClientJob and ProcessNetworkStream.
	/// </summary>
	internal class TcpTerminalCommunicationProvider : TerminalNetworkClientBase<BProtocolTerminalRequestBase>
	{
		/// <summary>
		/// All three values are milliseconds: 5000 gives five seconds for the connect wait, for one
		/// write and for one read.
		/// </summary>
		private const int DefaultConnectTimeout = 5000;
		private const int DefaultSendRequestTimeout = 5000;
		private const int DefaultReceiveResponseTimeout = 5000;

		/// <summary>
		/// Each job overwrites both fields, so one instance must not run two jobs at once.
		/// </summary>
		private TcpClient client;
		private NetworkStream networkStream;

		public override async Task ProcessClientJob(Func<Task> clientJob)
		{
			using (client = new TcpClient())
			{
				await clientJob().ConfigureAwait(false);
			}
		}

		internal async Task ProcessNetworkStream(Func<Task> streamJob)
		{
			using (networkStream = client.GetStream())
			{
				await streamJob().ConfigureAwait(false);
			}
		}

		public override void Connect()
		{
			// Wait blocks the calling thread for up to five seconds. A connect that fails reaches
			// the caller as the task's exception, which Wait wraps in an AggregateException.
			if (!client.ConnectAsync(IpAddress, Port).Wait(DefaultConnectTimeout))
			{
				throw new TimeoutException(Resources.Strings.SendRequestFailed);
			}
		}

		public override void CloseConnection()
		{
			client.Close();
		}

		public override Task<bool> SendRequest(BProtocolTerminalRequestBase request, int timeout)
		{
			var message = request.GetMessage();

			// The timeout bounds this synchronous Write. The method never returns false, so a
			// failed write reaches the caller as an exception, not as a result.
			networkStream.WriteTimeout = timeout;
			networkStream.Write(message, 0, message.Length);

			return Task.FromResult(true);
		}

		public override Task<bool> SendRequest(BProtocolTerminalRequestBase request)
		{
			return SendRequest(request, DefaultSendRequestTimeout);
		}

		public override Task<ResponseContainer> ReceiveResponse(int timeout)
		{
			// One Read fills this buffer, sized to the socket's receive buffer, with whatever
			// bytes have arrived by then, up to its length.
			var readBuffer = new byte[client.ReceiveBufferSize];
			networkStream.ReadTimeout = timeout;

			int numberOfBytes;
			try
			{
				numberOfBytes = networkStream.Read(readBuffer, 0, readBuffer.Length);
			}
			catch (System.IO.IOException ex) when ((ex.InnerException as SocketException)?.SocketErrorCode is SocketError.TimedOut or SocketError.WouldBlock)
			{
				// Only a socket timeout (TimedOut or WouldBlock inside the IOException) becomes
				// Timeouted. Any other IOException reaches the caller.
				return Task.FromResult(new ResponseContainer { Timeouted = true });
			}

			// Zero bytes means the peer closed the stream: a timeout with no response.
			if (numberOfBytes == 0)
			{
				return Task.FromResult(new ResponseContainer { Timeouted = true });
			}

			// Only the bytes read are kept. For example, with 37 bytes read into a larger buffer,
			// Take copies those 37 into the response's array.
			return Task.FromResult(new ResponseContainer
			{
				Response = new TerminalResponse(readBuffer.Take(numberOfBytes).ToArray())
			});
		}

		public override Task<ResponseContainer> ReceiveResponse()
		{
			return ReceiveResponse(DefaultReceiveResponseTimeout);
		}
	}
}
