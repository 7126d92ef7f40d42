/*
 * Binds the generic normal purchase request to KB Smart Pay purchase data and adds no behaviour of
 * its own.
 */
using Velsara.Terminals.Models.Datas.BProtocol.Yomani;

namespace Velsara.Terminals.Models.Requests.BProtocol.YomaniKbSmartPay
{
    internal class YomaniKbSmartPayNormalPurchaseBProtocolRequest : NormalPurchaseBProtocolRequest<YomaniKbSmartPayNormalPurchaseData>
    {
    }
}
