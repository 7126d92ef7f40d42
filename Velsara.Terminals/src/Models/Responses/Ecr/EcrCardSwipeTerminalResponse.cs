/*
 * ECR response typed as a card-swipe transaction response; mapping it onto a result changes
 * nothing.
 */
using Velsara.Terminals.Enums.Ecr;
using Velsara.Terminals.Models.Results;

namespace Velsara.Terminals.Models.Responses.Ecr
{
	internal class EcrCardSwipeTerminalResponse : EcrTerminalResponseBase
	{
		protected override EcrMessageTypeEnum EcrMessageType => EcrMessageTypeEnum.TransactionResponse;
		protected override EcrTransactionIdentifierEnum EcrTransactionIdentifier => EcrTransactionIdentifierEnum.CardSwipe;

		public override void SetResponseToResult(TerminalResult terminalResult)
		{
		}
	}
}
