/*
 * A B-protocol request whose frame carries only the header and an empty data part.
 */
namespace Velsara.Terminals.Models.Requests.BProtocol
{
    internal class ConfirmBProtocolRequest : BProtocolRequestBase
    {
        protected override byte[] GetData()
        {
            return new byte[0];
        }
    }
}
