/*
 * An ECR transaction request for card swipe. Its data comes from CardSwipeRequestData, and the
 * base class adds the header and framing.
 */
using Velsara.Terminals.Enums.Ecr;
using Velsara.Terminals.Models.Datas.EcrProtocol.Request;

namespace Velsara.Terminals.Models.Requests.Ecr
{
    internal class EcrCardSwipeTerminalRequest : EcrTerminalRequestBase<CardSwipeRequestData>
    {

        protected override EcrMessageTypeEnum EcrMessageType => EcrMessageTypeEnum.TransactionRequest;

        protected override EcrTransactionIdentifierEnum EcrTransactionIdentifier => EcrTransactionIdentifierEnum.CardSwipe;
    }
}
