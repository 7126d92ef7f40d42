/*
 * A B-protocol request whose data part comes from a GetAppInfoData object.
 */
using Velsara.Terminals.Models.Datas.BProtocol;

namespace Velsara.Terminals.Models.Requests.BProtocol
{
    internal class GetAppInfoBProtocolRequest : BProtocolDataRequestBase<GetAppInfoData>
    {
    }
}
