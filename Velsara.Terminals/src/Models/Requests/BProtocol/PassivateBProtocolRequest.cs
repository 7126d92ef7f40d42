/*
 * A B-protocol request whose data part comes from a PassivateData object.
 */
using Velsara.Terminals.Models.Datas.BProtocol;

namespace Velsara.Terminals.Models.Requests.BProtocol
{
    internal class PassivateBProtocolRequest : BProtocolDataRequestBase<PassivateData>
    {
    }
}
