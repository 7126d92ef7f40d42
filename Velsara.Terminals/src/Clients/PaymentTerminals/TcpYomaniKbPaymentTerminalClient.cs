/*
 * Plain YomaniKb variant of the KB TCP client; it only supplies a standard purchase request built
 * on NormalPurchaseData.
 */
using Velsara.Terminals.Enums;
using Velsara.Terminals.Models.Datas.BProtocol;
using Velsara.Terminals.Models.Requests.BProtocol;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
    internal class TcpYomaniKbPaymentTerminalClient : TcpKbPaymentTerminalClientBase<NormalPurchaseData>
    {
        protected override PaymentTerminalTypeEnum PaymentTerminalType => PaymentTerminalTypeEnum.YomaniKb;

        /// <summary>
        /// Returns a fresh, uninitialized request on each call; the base class initializes it
        /// before sending.
        /// </summary>
        protected override NormalPurchaseBProtocolRequest<NormalPurchaseData> GetNormalPurchaseRequest()
        {
            return new NormalPurchaseBProtocolRequest<NormalPurchaseData>();
        }
    }
}
