/*
 * Payment terminal client that talks to the terminal through TcpTerminalCommunicationProvider,
 * using requests derived from BProtocolTerminalRequestBase. Each operation runs inside
 * ProcessClientJob: it connects, performs its exchange inside ProcessNetworkStream and then closes
 * the connection. A payment sends a purchase request and, depending on the first reply, may wait
 * for a final reply and confirm it. The connection test sends an application-info request.
 * Reversal is not supported.
 */
using System.Threading.Tasks;
using Velsara.Terminals.Clients.Network;
using Velsara.Terminals.Exceptions;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models.Headers;
using Velsara.Terminals.Models.Requests;
using Velsara.Terminals.Models.Results;
using Velsara.Terminals.Models.Responses;
using Velsara.Terminals.Resources;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
	internal class TcpKbPaymentTerminalClient : PaymentTerminalClientBase<TcpTerminalCommunicationProvider, BProtocolTerminalRequestBase>
	{
		/// <summary>
		/// Builds a new settings object on every read, with message number '0', format "X" and the
		/// configured identification, so Init must have set TerminalSettings first.
		/// </summary>
		private TransactionHeaderSettings TransactionHeaderSettings
		{
			get
			{
				return new TransactionHeaderSettings
				{
					MessageNumber = '0',
					ErcIdentification = TerminalSettings.ErcIdentification,
					StringFormat = "X"
				};
			}
		}

		public override async Task<PaymentTerminalResult> ProcessPayment(IPurchaseTerminalData terminalData)
		{
			var terminalResult = new PaymentTerminalResult();
			await TerminalNetworkClient.ProcessClientJob(async () =>
			{
				var paymentRequestAccepted = true;

				TerminalNetworkClient.Connect();
				await TerminalNetworkClient.ProcessNetworkStream(async () =>
				{
					var normalPurchaseRequest = new NormalPurchaseRequest(terminalData, TransactionHeaderSettings);
					if (!await TerminalNetworkClient.SendRequest(normalPurchaseRequest).ConfigureAwait(false))
					{
						throw new TerminalException(Strings.SendRequestFailed);
					}

					ResponseContainer responseContainer =
						await TerminalNetworkClient.ReceiveResponse().ConfigureAwait(false);
					// A reply without a header is treated like a failed send and aborts the job
					// with a TerminalException.
					if (responseContainer.Response.Header == null)
					{
						throw new TerminalException(Strings.SendRequestFailed);
					}

					// A first reply carrying both a header and data is taken as the final answer.
					// The second wait and the confirmation are then skipped, and its code and
					// message are used directly.
					if (responseContainer.Response.Header != null && responseContainer.Response.Data != null)
					{
						paymentRequestAccepted = false;
					}

					var notPaymentRequestTimeout = 60000;
					// A header-only first reply leads here. The client waits with the 60000
					// timeout for the final reply and marks success only when Success is exactly
					// true. It then sends a ConfirmRequest whatever the outcome and does not check
					// the result of that send.
					if (paymentRequestAccepted)
					{
						responseContainer = await TerminalNetworkClient.ReceiveResponse(notPaymentRequestTimeout)
							.ConfigureAwait(false);
						if(responseContainer.Response.Success == true)
						{
							SetSuccessTerminalResult(terminalResult, responseContainer, normalPurchaseRequest);
						}
						await TerminalNetworkClient.SendRequest(new ConfirmRequest(TransactionHeaderSettings))
							.ConfigureAwait(false);
					}

					// The code and message come from whichever reply was read last, for failures
					// as well as successes.
					SetTerminalResultResponseCodeAndMessage(terminalResult, responseContainer.Response);
				}).ConfigureAwait(false);

				TerminalNetworkClient.CloseConnection();
			}).ConfigureAwait(false);

			return terminalResult;
		}

		protected override string GetTerminalResponseMessage(TerminalResponse terminalResponse)
		{
			// Known codes map to YomaniKbErrors resource strings. Any other code, including null,
			// gives an empty message.
			switch (terminalResponse.ResponseCode)
			{
				case "050":
					return YomaniKbErrors.Err050;
				case "051":
					return YomaniKbErrors.Err051;
				case "053":
					return YomaniKbErrors.Err053;
				case "055":
					return YomaniKbErrors.Err055;
				case "056":
					return YomaniKbErrors.Err056;
				case "060":
					return YomaniKbErrors.Err060;
				case "061":
					return YomaniKbErrors.Err061;
				case "062":
					return YomaniKbErrors.Err062;
				case "063":
					return YomaniKbErrors.Err063;
				case "070":
					return YomaniKbErrors.Err070;
				case "071":
					return YomaniKbErrors.Err071;
				case "100":
					return YomaniKbErrors.Err100;
				case "101":
					return YomaniKbErrors.Err101;
				case "103":
					return YomaniKbErrors.Err103;
				case "106":
					return YomaniKbErrors.Err106;
				case "107":
					return YomaniKbErrors.Err107;
				case "108":
					return YomaniKbErrors.Err108;
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// The requests of this client include no reversal.
		/// </summary>
		public override Task<ReversalTerminalResult> ProcessReversal(IReversalTerminalData reversalTerminalData)
		{
			throw new System.NotSupportedException();
		}

		public override async Task<TestTerminalResult> TestConnection()
		{
			// Starts as failed, so an incomplete reply leaves Success false.
			var terminalResult = new TestTerminalResult
			{
				Success = false
			};

			await TerminalNetworkClient.ProcessClientJob(async () =>
			{
				TerminalNetworkClient.Connect();
				await TerminalNetworkClient.ProcessNetworkStream(async () =>
				{
					if (!await TerminalNetworkClient
						.SendRequest(new GetAppInfoRequest(TransactionHeaderSettings)).ConfigureAwait(false))
					{
						throw new TerminalException(Strings.SendRequestFailed);
					}

					ResponseContainer responseContainer = await TerminalNetworkClient.ReceiveResponse().ConfigureAwait(false);
					// Success requires a reply with both data and a header. The timeout flag is
					// copied from the container whatever the reply held.
					if ( responseContainer.Response?.Data != null && responseContainer.Response?.Header != null)
					{
						SetSuccessTerminalResult(terminalResult);
					}
					terminalResult.Timeouted = responseContainer.Timeouted;

				}).ConfigureAwait(false);

				TerminalNetworkClient.CloseConnection();
			}).ConfigureAwait(false);
			
			return terminalResult;
		}
	}
}
