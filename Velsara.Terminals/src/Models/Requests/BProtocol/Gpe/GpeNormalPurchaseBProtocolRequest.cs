/*
 * A normal purchase B-protocol request that uses GpeNormalPurchaseData and gets the purchase
 * base's response matching.
 */
using Velsara.Terminals.Models.Datas.BProtocol.Gpe;
using Velsara.Terminals.Models.Requests.BProtocol;

namespace Velsara.Terminals.Models.Requests.BProtocol.Gpe
{
    internal class GpeNormalPurchaseBProtocolRequest : NormalPurchaseBProtocolRequest<GpeNormalPurchaseData>
    {
    }
}
