/*
 * Fills a payment result from a terminal response for the clients of this protocol. After a
 * successful purchase, SetSuccessTerminalResult copies these values out of the response's data
 * fields: the variable symbol, approval code, card number, sequence id and partial-approval data.
 * It then marks the result successful. Each value is found by taking the first data field of the
 * matching class, and a missing field leaves its result property untouched. Subclasses can replace
 * how the variable symbol is built.
 */
using Velsara.Terminals.Clients.Network;
using Velsara.Terminals.Exceptions;
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Models.DataFields.BProtocol;
using Velsara.Terminals.Models.Requests.BProtocol;
using Velsara.Terminals.Models.Results;
using Velsara.Terminals.Models.Responses.BProtocol;
using System;
using System.Linq;
using Velsara.Terminals.VariableSymbol;
using Velsara.Common.Extensions;
using Velsara.Terminals.Constants;
using Velsara.Terminals.Models.DataFields.BProtocol.Subfields;
using Velsara.Terminals.Models.Datas.BProtocol;
using Velsara.Terminals.Models.Datas.BProtocol.Gpe;
using Velsara.Terminals.Models.Headers.BProtocol;
using Velsara.Terminals.Models.Requests.BProtocol.Gpe;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
	internal abstract class BProtocolPaymentTerminalClientBase<TTerminalNetworkClient> : PaymentTerminalClientBase<TTerminalNetworkClient, IBProtocolRequest, BProtocolTerminalResponse, BProtocolResponseContainer>
		where TTerminalNetworkClient : class, ITerminalClient<IBProtocolRequest, BProtocolTerminalResponse, BProtocolResponseContainer>, new()
	{
		#region Protected Methods

		protected void SetSuccessTerminalResult(PaymentTerminalResult terminalResult, BProtocolResponseContainer responseContainer, IPurchaseBProtocolRequest purchaseRequest)
		{
			// Every step below reads responseContainer.Response.Data.DataFields directly, so
			// callers must pass a container whose response and data are present. Only the terminal
			// id lookup tolerates a missing header.
			this.SetVariableSymbol(terminalResult, responseContainer, purchaseRequest, this.TerminalSettings.ErcIdentification);
			this.SetApprovalCode(terminalResult, responseContainer);
			this.SetPrimaryAccountNumber(terminalResult, responseContainer);
			this.SetSequenceId(terminalResult, responseContainer);
			this.SetPartialApprovement(terminalResult, responseContainer);

			// Success is set last, after all values are copied. The cast picks the single-argument
			// overload, which only sets the flag.
			this.SetSuccessTerminalResult((TerminalResult)terminalResult);
		}

		protected virtual void SetVariableSymbol(PaymentTerminalResult terminalResult, BProtocolResponseContainer responseContainer, IPurchaseBProtocolRequest purchaseRequest, string ecrIdentification)
		{
			// Prefers the terminal id from the response header with whitespace removed. When the
			// response or its header is absent, the identification passed in is used instead.
			string bprotocolTerminalIdentification = responseContainer.Response?.Header?.TerminalId.RemoveWhiteSpaces() ?? ecrIdentification;

			// The symbol is built from three inputs: that id, the transaction time from the
			// request header and the last four characters of the card number. How they are
			// combined is left to BProtocolVariableSymbolService.
			var variableSymbolData = new BProtocolVariableSymbolData()
			{
				ErcIdentification = bprotocolTerminalIdentification,
				TransactionDate = purchaseRequest.Header.TransactionTime,
				LastFourCharactersOfCardNumber = this.GetLastFourCharactersOfCardNumber(responseContainer)
			};

			terminalResult.VariableSymbol = new BProtocolVariableSymbolService().CreateVariableSymbol(variableSymbolData);
		}

		protected void SetTerminalResultResponseCodeAndMessage(TerminalResult terminalResult, BProtocolTerminalResponse terminalResponse)
		{
			// Copies the authorization data and response code, takes the message from
			// GetTerminalResponseMessage, then lets the result derive its user-facing message.
			terminalResult.PaymentAuthorizationData = terminalResponse.PaymentAuthorizationData;

			terminalResult.ResponseCode = terminalResponse.ResponseCode;
			terminalResult.ResponseMessage = this.GetTerminalResponseMessage(terminalResponse);
			terminalResult.SetResponseMessageForUserIfMessageFromTerminalExists();
		}

		protected void SetSuccessTerminalResult(TerminalResult terminalResult)
		{
			terminalResult.Success = true;
		}

		#endregion

		#region Private Methods

		private void SetApprovalCode(PaymentTerminalResult terminalResult, BProtocolResponseContainer responseContainer)
		{
			var approvalCodeField = responseContainer.Response.Data.DataFields.FirstOrDefault(df => df is ApprovalCodeField) as ApprovalCodeField;

			// An empty approval code counts as missing, so a blank value never overwrites the
			// result.
			if (string.IsNullOrEmpty(approvalCodeField?.ApprovalCode))
			{
				return;
			}

			terminalResult.ApprovalCode = approvalCodeField.ApprovalCode;
		}

		private void SetPrimaryAccountNumber(PaymentTerminalResult terminalResult, BProtocolResponseContainer responseContainer)
		{
			var primaryAccountNumberField = responseContainer.Response.Data.DataFields.FirstOrDefault(df => df is PrimaryAccountNumberField) as PrimaryAccountNumberField;

			// Unlike the approval code, an empty account number is still copied; only an absent
			// field is skipped.
			if (primaryAccountNumberField == null)
			{
				return;
			}

			terminalResult.PrimaryAccountNumber = primaryAccountNumberField.PrimaryAccountNumber;
		}

		private void SetSequenceId(PaymentTerminalResult terminalResult, BProtocolResponseContainer responseContainer)
		{
			var sequenceIdField = responseContainer.Response.Data.DataFields.FirstOrDefault(df => df is SequenceIdField) as SequenceIdField;

			if (sequenceIdField == null)
			{
				return;
			}

			terminalResult.SequenceId = sequenceIdField.FieldData;
		}

		private void SetPartialApprovement(PaymentTerminalResult terminalResult, BProtocolResponseContainer responseContainer)
		{
			// Without the partial-approval flag on the response, neither the flag nor the amount
			// on the result is touched.
			if (responseContainer.Response.IsPartialApprovement == false)
			{
				return;
			}

			terminalResult.IsPartialApprovement = true;

			// The approved amount comes from the first Amount1Field. If that field is missing, the
			// result is flagged partial but keeps its previous amount.
			Amount1Field amount1Field = responseContainer.Response.Data.DataFields.FirstOrDefault(df => df is Amount1Field) as Amount1Field;

			if (amount1Field == null)
			{
				return;
			}

			terminalResult.PartialApprovementAmount = amount1Field.TotalAmount;
		}

		private string GetLastFourCharactersOfCardNumber(BProtocolResponseContainer responseContainer)
		{
			string lastFourCharactersOfCardNumber = string.Empty;

			var primaryAccountNumberField = responseContainer.Response.Data.DataFields.FirstOrDefault(i => i is PrimaryAccountNumberField) as PrimaryAccountNumberField;

			if (string.IsNullOrEmpty(primaryAccountNumberField?.PrimaryAccountNumber) == false)
			{
				string primaryAccountNumber = primaryAccountNumberField.PrimaryAccountNumber;

				// Math.Max guards short values. For 1234567890123456 the start is 12 and the
				// result is 3456. For 12 the start would be -2, so it is clamped to 0 and 12 is
				// returned whole. A missing or empty number yields an empty string.
				lastFourCharactersOfCardNumber = primaryAccountNumber.Substring(Math.Max(0, primaryAccountNumber.Length - 4));
			}

			return lastFourCharactersOfCardNumber;
		}

		#endregion
	}
}
