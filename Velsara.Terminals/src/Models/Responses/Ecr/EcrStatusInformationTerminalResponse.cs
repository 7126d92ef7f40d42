/*
 * ECR status-information response whose constructor supplies a StatusInformationResponseData for
 * the base parser to fill.
 */
using Velsara.Terminals.Enums.Ecr;
using Velsara.Terminals.Models.Datas.EcrProtocol.Response;
using Velsara.Terminals.Models.Results;
using Velsara.Terminals.Resources;

namespace Velsara.Terminals.Models.Responses.Ecr
{
	internal class EcrStatusInformationTerminalResponse : EcrTerminalResponseBase
	{
		protected override EcrMessageTypeEnum EcrMessageType => EcrMessageTypeEnum.TransactionResponse;
		protected override EcrTransactionIdentifierEnum EcrTransactionIdentifier => EcrTransactionIdentifierEnum.StatusInformation;

		public EcrStatusInformationTerminalResponse()
		{
			ResponseData = new StatusInformationResponseData();
		}

		/// <summary>
		/// Only a terminal-state result paired with status data receives the terminal state; any
		/// other combination marks the result failed with the health-check message.
		/// </summary>
		public override void SetResponseToResult(TerminalResult terminalResult)
		{
			if (terminalResult is TerminalStateResult terminalStateResult &&
				ResponseData is StatusInformationResponseData statusInformationResponseData)
			{
				terminalStateResult.EcrTerminalState = statusInformationResponseData.EcrTerminalState;
			}
			else
			{
				terminalResult.Success = false;
				terminalResult.ResponseMessage = Strings.FailedToProcessTerminalHealthCheckResponse;
			}
		}
	}
}
