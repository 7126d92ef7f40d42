/*
 * A reversal B-protocol request whose data part is a GpeReversalData object.
 */
using Velsara.Terminals.Models.Datas.BProtocol.Gpe;

namespace Velsara.Terminals.Models.Requests.BProtocol.Gpe
{
    internal class GpeReversalBProtocolRequest : ReversalBProtocolRequest<GpeReversalData>
    {
    }
}
