/*
 * An ECR transaction request for card service. Its data comes from CardServiceRequestData, and the
 * base class adds the header and framing.
 */
using Velsara.Terminals.Enums.Ecr;
using Velsara.Terminals.Models.Datas.EcrProtocol.Request;

namespace Velsara.Terminals.Models.Requests.Ecr
{
    internal class EcrCardServiceTerminalRequest : EcrTerminalRequestBase<CardServiceRequestData>
    {

        protected override EcrMessageTypeEnum EcrMessageType => EcrMessageTypeEnum.TransactionRequest;

        protected override EcrTransactionIdentifierEnum EcrTransactionIdentifier => EcrTransactionIdentifierEnum.CardService;
    }
}
