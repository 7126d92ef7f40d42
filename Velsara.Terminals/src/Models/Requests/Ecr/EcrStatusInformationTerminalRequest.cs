/*
 * An ECR transaction request for status information. Its data comes from
 * StatusInformationRequestData, and the base class adds the header and framing.
 */
using Velsara.Terminals.Enums.Ecr;
using Velsara.Terminals.Models.Datas.EcrProtocol.Request;

namespace Velsara.Terminals.Models.Requests.Ecr
{
    internal class EcrStatusInformationTerminalRequest : EcrTerminalRequestBase<StatusInformationRequestData>
    {

        protected override EcrMessageTypeEnum EcrMessageType => EcrMessageTypeEnum.TransactionRequest;

        protected override EcrTransactionIdentifierEnum EcrTransactionIdentifier => EcrTransactionIdentifierEnum.StatusInformation;

    }
}
