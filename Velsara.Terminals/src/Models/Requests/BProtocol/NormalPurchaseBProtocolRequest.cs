/*
 * A purchase request that adds nothing to the purchase base class and works for any purchase data
 * type.
 */
using Velsara.Terminals.Models.Datas.BProtocol;

namespace Velsara.Terminals.Models.Requests.BProtocol
{
    internal class NormalPurchaseBProtocolRequest<TData> : PurchaseBProtocolRequestBase<TData>
        where TData : PurchaseDataBase, new()
    {
    }
}
