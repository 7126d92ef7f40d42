/*
 * ECR card-service transaction response: its constructor supplies the CardServiceResponseData that
 * the base parser fills, and SetResponseToResult copies what the caller's result type needs.
 */
using Velsara.Terminals.Enums.Ecr;
using Velsara.Terminals.Models.Datas.EcrProtocol.Response;
using Velsara.Terminals.Models.Results;
using Velsara.Terminals.Resources;

namespace Velsara.Terminals.Models.Responses.Ecr
{
	internal class EcrCardServiceTerminalResponse : EcrTerminalResponseBase
	{
		protected override EcrMessageTypeEnum EcrMessageType => EcrMessageTypeEnum.TransactionResponse;
		protected override EcrTransactionIdentifierEnum EcrTransactionIdentifier => EcrTransactionIdentifierEnum.CardService;

		public EcrCardServiceTerminalResponse()
		{
			ResponseData = new CardServiceResponseData();
		}

		/// <summary>
		/// A payment result gets the variable symbol and the system number as sequence id; a
		/// reversal result is only marked canceled, without reading the data; any other result
		/// becomes a failure with a message.
		/// </summary>
		public override void SetResponseToResult(TerminalResult terminalResult)
		{
			if (terminalResult is PaymentTerminalResult paymentTerminalResult &&
				ResponseData is CardServiceResponseData cardServiceResponseData)
			{
				paymentTerminalResult.VariableSymbol = cardServiceResponseData.VariableSymbol;
				paymentTerminalResult.SequenceId = cardServiceResponseData.SystemNumber;
			}
			else if (terminalResult is ReversalTerminalResult reversalTerminalResult)
			{
				reversalTerminalResult.IsTransactionCanceled = true;
			}
			else
			{
				terminalResult.Success = false;
				terminalResult.ResponseMessage = Strings.FailedToProcessPaymentResponseFromTerminal;
			}
		}
	}
}
