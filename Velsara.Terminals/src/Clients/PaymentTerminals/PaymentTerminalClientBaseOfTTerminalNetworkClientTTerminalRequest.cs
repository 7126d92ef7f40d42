/*
 * Base for payment terminal clients that pairs the settings with a lazily created network client
 * and gives subclasses helpers for filling results. Init stores the settings and initializes that
 * client, and it must come first because the helpers and subclasses read TerminalSettings.
 * Subclasses implement payment, reversal, the connection test and the response-message lookup. On
 * success a payment result also gets a variable symbol built from the request time, the
 * ErcIdentification setting and the card number in the response.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Velsara.Terminals.Clients.Network;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Interfaces.Log;
using Velsara.Terminals.Models.DataFields;
using Velsara.Terminals.Models.Requests;
using Velsara.Terminals.Models.Results;
using Velsara.Terminals.Models.Responses;
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
	internal abstract class PaymentTerminalClientBase<TTerminalNetworkClient, TTerminalRequest> : IPaymentTerminalClient
		where TTerminalNetworkClient : ITerminalNetworkClient<TTerminalRequest>, new()
		where TTerminalRequest : ITerminalRequest
	{
		private TTerminalNetworkClient terminalNetworkClient;

		protected ITerminalSettings TerminalSettings { get; set; }

		/// <summary>
		/// The client is created through the new() constraint on first access, so one instance
		/// serves every later call on this object.
		/// </summary>
		protected TTerminalNetworkClient TerminalNetworkClient
		{
			get
			{
				if (terminalNetworkClient == null)
				{
					terminalNetworkClient = new TTerminalNetworkClient();
				}

				return terminalNetworkClient;
			}
		}

		public void Init(ITerminalSettings terminalSettings)
		{
			TerminalSettings = terminalSettings;
			TerminalNetworkClient.InitializeClient(terminalSettings);
		}

		public Action<IPaymentTerminalLogData> ClientLogger { get; set; }

		public abstract Task<PaymentTerminalResult> ProcessPayment(IPurchaseTerminalData purchaseTerminalData);

		public abstract Task<ReversalTerminalResult> ProcessReversal(IReversalTerminalData reversalTerminalData);

		public abstract Task<TestTerminalResult> TestConnection();

		/// <summary>
		/// Fills the variable symbol from the response and request, then marks the result
		/// successful.
		/// </summary>
		protected void SetSuccessTerminalResult(PaymentTerminalResult terminalResult, ResponseContainer responseContainer,
			NormalPurchaseRequest normalPurchaseRequest)
		{
			terminalResult.VariableSymbol =
				GetVariableSymbol(responseContainer, normalPurchaseRequest, TerminalSettings.ErcIdentification);
			SetSuccessTerminalResult(terminalResult);
		}

		protected void SetSuccessTerminalResult(TerminalResult terminalResult)
		{
			terminalResult.Success = true;
		}

		protected void SetTerminalResultResponseCodeAndMessage(TerminalResult terminalResult, TerminalResponse terminalResponse)
		{
			terminalResult.ResponseCode = terminalResponse.ResponseCode;
			terminalResult.ResponseMessage = GetTerminalResponseMessage(terminalResponse);
		}

		protected abstract string GetTerminalResponseMessage(TerminalResponse terminalResponse);
		
		/// <summary>
		/// Returns the transaction time as yyyyMMdd, then the identification, then at most the last
		/// four characters of the account number field in the response. For a number 123456 the
		/// suffix is 3456. For 12, Math.Max keeps index 0 and the suffix is 12. With no such field,
		/// or an empty number, there is no suffix.
		/// </summary>
		private string GetVariableSymbol(ResponseContainer responseContainer, NormalPurchaseRequest normalPurchaseRequest, string ercIdentification)
		{
			string cardLastConsecutiveNumbers = string.Empty;
			var primaryAccountNumberField =
				responseContainer.Response.Data.DataFields.FirstOrDefault(i => i is PrimaryAccountNumberField) as
					PrimaryAccountNumberField;
			if (!string.IsNullOrEmpty(primaryAccountNumberField?.PrimaryAccountNumber))
			{
				var tmpPrimaryAccountNumber = primaryAccountNumberField.PrimaryAccountNumber;
				cardLastConsecutiveNumbers =
					tmpPrimaryAccountNumber.Substring(Math.Max(0, tmpPrimaryAccountNumber.Length - 4));
			}

			return normalPurchaseRequest.Header.TransactionTime.ToString("yyyyMMdd") + ercIdentification +
			       cardLastConsecutiveNumbers;
		}
	}
}
